// Stand-in for UnityEngine.Light, ReflectionProbe and LensFlare (Unity engine): lighting components that keep their settings and light nothing.
namespace UnityEngine
{
    public enum LightShadows { None = 0, Soft = 2 }

    public sealed class Light : Behaviour
    {
        [SerializeField] LightShadows m_Shadows = LightShadows.None;

        public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
    }

    public sealed class ReflectionProbe : Behaviour
    {
    }

    public sealed class LensFlare : Behaviour
    {
        [SerializeField] float m_Brightness = 1f;

        public float brightness { get { return m_Brightness; } set { m_Brightness = value; } }
    }
}
