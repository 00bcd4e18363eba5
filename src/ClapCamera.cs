/*
 * Cycles this camera through a list of points, jumping to the next one every interval seconds and
 * wrapping back to the first. Play fills the list from the dance camera path of a location and
 * shows the first point at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClapCamera : MonoBehaviour
{
    public int counter = 0;
    public List<Transform> transforms;
    public float lastChange = 0;
    public float interval;

    internal void ChangePos()
    { 
        counter++;
        // With three points, counter goes 0, 1, 2, then wraps from 3 back to 0.
        if (counter >= transforms.Count) {
            counter = 0;
        }

        transform.position = transforms[counter].position;
        transform.rotation = transforms[counter].rotation;

        lastChange = Time.time;
    }
 
    private void Update()
    {

        // With interval 2 and the last change at 10 seconds, the next jump happens on the first
        // frame at or after 12 seconds.
        if (Time.time - interval >= lastChange)
        {
            ChangePos();
        }
    }

 

    internal void Play(LocationParams locationParams)
    {
        // GetComponentsInChildren includes the root and all nested descendants, so the root is
        // removed on the next line.
        List<Transform> cameraPoints = locationParams.danceCameraPatch.GetComponentsInChildren<Transform>().ToList();
        cameraPoints.Remove(locationParams.danceCameraPatch);
        transforms = cameraPoints;
        // lastChange is set to zero so the first point is applied at once; ChangePos steps the
        // counter from -1 to it.
        lastChange = 0;
        counter = -1;
        ChangePos();
    }
}
