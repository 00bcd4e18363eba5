/*
 * Links one wheel's collider, rim and tire. Rim materials are applied through RimSettings, and the
 * alternate material only when an alternate mesh exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelAxis : MonoBehaviour
{
    public WheelCollider wheelCollider;
    public RimSettings wheel;
    public TireSettings tire;

    public void ApplyMaterialsToWheel(Material rim, Material rimAlt)
    {
        wheel.SetMaterial(wheel.rimMesh, rim);
        // Unity's implicit bool check is false for a missing or destroyed renderer.
        if (wheel.rimAltMesh)
        {
            wheel.SetMaterial(wheel.rimAltMesh, rimAlt);
        }
    }
}
