// Stand-in for EVP.VehicleController (Edy's Vehicle Physics): keeps the driving inputs; no physics.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        [Range(-1, 1)] public float steerInput = 0.0f;
        [Range(-1, 1)] public float throttleInput = 0.0f;
        [Range(0, 1)] public float brakeInput = 0.0f;
        [Range(0, 1)] public float handbrakeInput = 0.0f;

        // Project addition: holds the handbrake on whatever the handbrake input says.
        public bool isEnabledHandbrake;

        void FixedUpdate()
        {
            steerInput = Mathf.Clamp(steerInput, -1.0f, 1.0f);
            throttleInput = Mathf.Clamp(throttleInput, -1.0f, 1.0f);
            brakeInput = Mathf.Clamp01(brakeInput);
            handbrakeInput = Mathf.Clamp01(handbrakeInput);
        }
    }
}
