// Stand-in for SAICSmartAICar (SAIC smart AI car traffic plugin): a traffic car that drives from waypoint to waypoint of its route.
using UnityEngine;

/// <summary>The project's copy types carType with the game's enum (see src/SAICSmartAICar.cs).</summary>
public class SAICSmartAICar<TCarType> : MonoBehaviour
{
    public SAICWaypointsContainer waypointsContainer;
    public int currentWaypoint = 0;

    public float cruiseSpeed = 8.0f;
    public float waypointReachDistance = 3.0f;

    // Project additions.
    public TCarType carType;
    public float lastSpawnTime;
    public bool IsVisible;

    void Update()
    {
        if (waypointsContainer == null || waypointsContainer.waypoints.Count == 0) return;
        if (currentWaypoint < 0 || currentWaypoint >= waypointsContainer.waypoints.Count) currentWaypoint = 0;
        var point = waypointsContainer.waypoints[currentWaypoint];
        if (point == null) return;

        // Drives on its own height and turns only around Y; routes loop back to the first waypoint.
        var goal = new Vector3(point.position.x, transform.position.y, point.position.z);
        if ((goal - transform.position).magnitude <= waypointReachDistance)
        {
            currentWaypoint = (currentWaypoint + 1) % waypointsContainer.waypoints.Count;
            return;
        }
        transform.LookAt(goal);
        transform.position = Vector3.MoveTowards(transform.position, goal, cruiseSpeed * Time.deltaTime);
    }
}
