using UnityEngine;

public class LookRotation : MonoBehaviour {
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        // Copies the world rotation every frame; position is left alone.
        transform.rotation = target.rotation;
    }
}
