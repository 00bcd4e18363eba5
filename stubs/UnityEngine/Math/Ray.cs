// Stand-in for UnityEngine.Ray (Unity engine): origin plus normalized direction.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an origin and a direction normalized at construction; only its text form is exposed
    /// here, with none of Unity's origin, direction or GetPoint members.
    /// </summary>
    public struct Ray : IFormattable
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public override string ToString() => ToString(null, null);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F1";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "Origin: " + m_Origin.ToString(format, formatProvider) + ", Dir: " + m_Direction.ToString(format, formatProvider);
        }
    }
}
