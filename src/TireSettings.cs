/*
 * Per-tire data read by ChangeAllTires: the wheel collider radius and the rim scale.
 */
using UnityEngine;

public class TireSettings : MonoBehaviour
{

    public MeshRenderer tireMesh;
    public float wheelColliderRadius = 0.35f;
    public Vector3 rimScale = Vector3.one;
}
