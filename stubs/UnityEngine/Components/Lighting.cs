// Stand-in for UnityEngine.Light, ReflectionProbe and LensFlare (Unity engine): lighting components that keep their settings and light nothing.
namespace UnityEngine
{
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public sealed class Light : Behaviour
    {
        [SerializeField] LightShadows m_Shadows = LightShadows.None;
        [SerializeField] float m_Intensity = 1f;
        [SerializeField] Color m_Color = Color.white;

        public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class ReflectionProbe : Behaviour
    {
    }

    public sealed class LensFlare : Behaviour
    {
        [SerializeField] float m_Brightness = 1f;
        [SerializeField] Color m_Color = Color.white;

        public float brightness { get { return m_Brightness; } set { m_Brightness = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
