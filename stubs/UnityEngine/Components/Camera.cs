// Stand-in for UnityEngine.Camera (Unity engine): a camera that keeps its settings and draws nothing; Camera.main finds the enabled one tagged "MainCamera".
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FarClipPlane = 1000f;

        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }

        /// <summary>The first enabled camera in the scene whose object is tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in FindObjectsOfType<Camera>())
                    if (cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
    }
}
