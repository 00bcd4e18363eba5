/*
 * Singleton pool that places idle AI traffic cars on waypoint paths near the player. A bot is free
 * when its spawn wait has passed and it is not visible. Spawning picks a waypoint past a random
 * distance from the player and moves the bot there with a random offset. The bot then faces the
 * next waypoint and follows that path. Batches spawn either all in one frame on a single path or
 * one every 0.3 seconds on random paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TrafficPool : MonoBehaviour
{
    public static TrafficPool ins;


    public List<SAICSmartAICar> BotsList;
    public void Awake()
    {
        if (ins == null)
            ins = this;
        else
            Destroy(gameObject);
    }

    public float spawnCarsDistance = 5;
    public float spawnCarDistanceMax = 15;

    public float spawnedCarWaitTime;
    /// <summary>
    /// Waypoint index chosen by the last spawn, shared by all paths. The next spawn moves one index
    /// on if it would pick the same one.
    /// </summary>
    public int lastWaypoint;
    /// <summary>
    /// Returns the first bot, of the given type unless NONE, that has waited spawnedCarWaitTime
    /// since its last spawn and is not visible. Returns null if there is none.
    /// </summary>
    public SAICSmartAICar GetNotBusyBot(TrafficCarType carType = TrafficCarType.NONE)
    {
        if (carType != TrafficCarType.NONE)
        {
            return BotsList.Where(w => w.carType.Equals(carType)).
                Where(s => Time.time >= s.lastSpawnTime + spawnedCarWaitTime).
                Where(f => !f.IsVisible).FirstOrDefault();
        }
        return BotsList.Where(s => Time.time >= s.lastSpawnTime + spawnedCarWaitTime).
       Where(f => !f.IsVisible).FirstOrDefault();

    }

    /// <summary>
    /// Spawns spawnCount bots, each on a path picked at random, waiting waitSpawnPeriod between
    /// spawns. A spawnCount of 0 or less ends at once.
    /// </summary>
    public IEnumerator CreateBotsCoroutine(List<SAICWaypointsContainer> ways, int spawnCount, TrafficCarType carType, Transform playerCarPos, float waitSpawnPeriod)
    {
        int counter = 0;
        while (true)
        {
            if (spawnCount <= counter)
                yield break;
            int randomWay = Random.Range(0, ways.Count);
            SpawnBotOnWay(ways[randomWay], carType,playerCarPos);
            counter++;

            yield return new WaitForSeconds(waitSpawnPeriod);
        }
    }

    public void SpawnBotsOnWay(List<SAICWaypointsContainer> ways, int spawnCount, TrafficCarType carType, Transform playerCarPos)
    {

        StartCoroutine(CreateBotsCoroutine(ways, spawnCount, carType,playerCarPos, 0.3f));

    }

    /// <summary>
    /// Spawns every bot on one path in the same frame. Each bot still picks its own waypoint and
    /// free bot.
    /// </summary>
    public void SpawnBotsOnWay(SAICWaypointsContainer way, int spawnCount, TrafficCarType carType, Transform playerCarPos)
    {
        for (int i = 0; i < spawnCount; i++)
        {
            SpawnBotOnWay(way, carType, playerCarPos);
        }
    }

    public void SpawnBotOnWay(SAICWaypointsContainer way, TrafficCarType carType, Transform playerCarPos)
    {
        
        // The range is in units from the player, e.g. 5..15.
        float distanceToCreate = Random.Range(spawnCarsDistance, spawnCarDistanceMax);
        float 
            currentDistance=0;
        int wayIndex = 0;
        for (int i = 0; i < way.waypoints.Count; i++)
        {

            // The first waypoint farther than the limit is taken (the next one if it was taken last
            // time); with none that far the last index is used.
            currentDistance = (playerCarPos.position - way.waypoints[i].position).magnitude;
            if (currentDistance > distanceToCreate)
            {
                wayIndex = i;
                if (wayIndex == lastWaypoint)
                    wayIndex = (wayIndex + 1) % way.waypoints.Count;
                lastWaypoint = wayIndex;
                break;
            }

            if (i >=way.waypoints.Count-1)
            {
                wayIndex = i;
                lastWaypoint = wayIndex;
            }
        }
  
        SAICSmartAICar bot = GetNotBusyBot(carType);

        // With no free bot nothing is placed, but lastWaypoint has already been updated.
        if (bot != null)
        {
            bot.gameObject.SetActive(true);
            // Integer Random.Range leaves out the maximum, so X falls in -5..4, Z in -2..1, and
            // the bot starts 1 unit up.
            Vector3 ofsetVector = new Vector3(Random.Range(-5, 5), 1, Random.Range(-2,2));
            bot.transform.position = way.waypoints[wayIndex].position + ofsetVector;
            bot.transform.rotation = way.waypoints[wayIndex].rotation;
            bot.lastSpawnTime = Time.time;
            bot.waypointsContainer = way;
            // The path is treated as a loop, so after the last waypoint the bot faces the first.
            int nextWp = wayIndex + 1;
            if (nextWp >= way.waypoints.Count)
                nextWp = 0;

            // The look target keeps the bot's own height, so LookAt turns it only about the
            // vertical axis.
            Vector3 lookPos = new Vector3(way.waypoints[nextWp].transform.position.x, bot.transform.position.y, way.waypoints[nextWp].transform.position.z);
            bot.transform.LookAt(lookPos);
            
            bot.currentWaypoint = wayIndex;
        }
    }
}
