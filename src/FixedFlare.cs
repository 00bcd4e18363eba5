using UnityEngine;

/// <summary>
/// Scales lens flare brightness by the distance to the main camera.
/// </summary>
public class FixedFlare : MonoBehaviour
{
    private LensFlare flare;
    private Transform cam;
    public float size = 3f;

    private void Start()
    {
        flare = GetComponent<LensFlare>();

        if (Camera.main != null)
        {
            cam = Camera.main.transform;
        }
    }

    private void Update()
    {
        if (cam == null)
        {
            return;
        }

        var distance = Mathf.Sqrt(Vector3.Distance(transform.position, cam.position));
        flare.brightness = size / distance;
    }
}
