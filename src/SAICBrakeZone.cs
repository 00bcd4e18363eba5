/*
 * Component holding one target speed value, which defaults to 50.
 */
using UnityEngine;

public class SAICBrakeZone : MonoBehaviour
{
    public float targetSpeed = 50f;
}
