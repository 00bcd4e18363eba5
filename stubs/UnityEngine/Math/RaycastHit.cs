// Stand-in for UnityEngine.RaycastHit (Unity engine): result of a physics raycast (filled by the Physics stand-in).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }
}
