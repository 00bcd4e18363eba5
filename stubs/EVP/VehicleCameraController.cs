// Stand-in for EVP.VehicleCameraController (Edy's Vehicle Physics): a follow camera that places itself behind its target.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode { AttachTo, SmoothFollow, LookAt }

        public Mode mode = Mode.SmoothFollow;
        public Transform target;

        public float distance = 10.0f;
        public float height = 5.0f;

        void LateUpdate()
        {
            // A blank placeholder target inside the camera's own hierarchy is not followed.
            if (target == null || target.IsChildOf(transform)) return;
            switch (mode)
            {
                case Mode.AttachTo:
                    transform.position = target.position;
                    transform.rotation = target.rotation;
                    break;
                case Mode.SmoothFollow:
                    transform.position = target.position - target.forward * distance + Vector3.up * height;
                    transform.LookAt(target.position);
                    break;
                case Mode.LookAt:
                    transform.LookAt(target.position);
                    break;
            }
        }
    }
}
