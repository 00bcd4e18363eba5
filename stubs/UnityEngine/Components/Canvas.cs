// Stand-in for UnityEngine.Canvas and CanvasGroup (Unity engine): UI roots and group settings kept as plain values.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        // Not serialized: a blank canvas has no camera.
        Camera m_Camera;

        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }
}
