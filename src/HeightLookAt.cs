/*
 * Each frame, parents itself to the target for a moment to take the target's position. It then
 * returns to its starting parent and sets a fixed local rotation, by default -10 degrees about X.
 */
using UnityEngine;

public class HeightLookAt : MonoBehaviour
{
    public Vector3 offset;
    public Vector3 euler = new Vector3(-10, 0, 0);
    public Transform startedParrent;
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        transform.SetParent(target);
        transform.localPosition = Vector3.zero;

        transform.SetParent(startedParrent);
        transform.localRotation = Quaternion.Euler(euler);
        
    }
}
