// Stand-in for UnityEngine.RaycastHit (Unity engine): result of a physics raycast (filled by the Physics stand-in).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Vector2 textureCoord;
        public int triangleIndex;
        public Collider collider;
    }
}
