// Stand-in for bl_CameraOrbit (bl camera orbit plugin): orbits the camera around its target from the x/y angles and distance.
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour
{
    public Transform Target;
    public float Distance = 5.0f;
    public float InputLerp = 1.0f; // scales user drag input, which this stand-in does not read

    [HideInInspector] public float x;
    [HideInInspector] public float y;

    // Project additions: input switch, rotation freeze and a reset of the smoothed rotation.
    public bool IsEnabledAllInput = true;
    public bool isDisabledUpdateRotation;

    // How fast the camera catches up with the x/y angles and distance.
    const float FollowSpeed = 7.0f;

    float currentX;
    float currentY;
    float currentDistance;

    void Start()
    {
        SetZeroRotation();
    }

    /// <summary>Drops the smoothing so the camera stands at the x/y angles and distance at once.</summary>
    public void SetZeroRotation()
    {
        currentX = x;
        currentY = y;
        currentDistance = Distance;
    }

    void LateUpdate()
    {
        // A blank placeholder target inside the camera's own hierarchy is not orbited.
        if (Target == null || Target.IsChildOf(transform) || isDisabledUpdateRotation) return;
        float t = FollowSpeed * Time.deltaTime;
        currentX = Mathf.LerpAngle(currentX, x, t);
        currentY = Mathf.LerpAngle(currentY, y, t);
        currentDistance = Mathf.Lerp(currentDistance, Distance, t);
        var rotation = Quaternion.Euler(currentY, currentX, 0.0f);
        transform.rotation = rotation;
        transform.position = Target.position + rotation * new Vector3(0.0f, 0.0f, -currentDistance);
    }
}
