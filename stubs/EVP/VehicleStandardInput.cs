// Stand-in for EVP.VehicleStandardInput (Edy's Vehicle Physics): turns the arrow/WASD keys and Space into the vehicle's inputs.
using UnityEngine;

namespace EVP
{
    /// <summary>The project's copy adds the suspension controllers (typed with the game's classes, see src/VehicleStandardInput.cs).</summary>
    public class VehicleStandardInput<TBack, TFront> : MonoBehaviour
    {
        public TBack[] suspensionControllersBack;
        public TFront[] suspensionControllersFront;

        // The vehicle on the same object (not a serialized field, so no blank placeholder replaces it).
        VehicleController target;

        void OnEnable()
        {
            target = GetComponent<VehicleController>();
        }

        void FixedUpdate()
        {
            if (target == null) return;
            float steer = Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            float forward = Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            target.steerInput = steer;
            target.throttleInput = forward;
            target.brakeInput = 0.0f;
            target.handbrakeInput = Input.GetKey(KeyCode.Space) ? 1.0f : 0.0f;
        }

        static float Axis(KeyCode a, KeyCode b)
        {
            return Input.GetKey(a) || Input.GetKey(b) ? 1.0f : 0.0f;
        }
    }
}
