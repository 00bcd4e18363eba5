// Stand-in for SAICWaypointsContainer (SAIC smart AI car traffic plugin): the ordered waypoints of one route.
using System.Collections.Generic;
using UnityEngine;

public class SAICWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}
