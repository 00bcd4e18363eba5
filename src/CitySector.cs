/*
 * A box trigger for a city area, driven by PlayerCar colliders. On entry it shows a screen message
 * with the sector name, records that name as the current location and starts spawning traffic on
 * its waypoint containers. Leaving the trigger stops the spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CitySector : MonoBehaviour
{
    public string sectorName;
    public Color color;
    public List<SAICWaypointsContainer> ways;
    public Coroutine stayCoroutine;
    public float zoneStayTimer;
    public bool animationShowed;

    public void OnTriggerEnter(Collider other)
    {

        if (other.GetComponentInParent<PlayerCar>() != null)
        {
            // Each player collider that enters restarts the coroutine, showing the message again
            // and resetting the spawn count.
            if (stayCoroutine != null)
            {
                StopCoroutine(stayCoroutine);
                stayCoroutine = null;
            }

            // The entering collider's transform is passed on as the reference point for spawning.
            stayCoroutine = StartCoroutine(StayCoroutine(other));
        }
    }

    public IEnumerator StayCoroutine(Collider other)
    {
        // Up to five bots, one every five seconds, so about 25 seconds of spawning after entry.
        int counter = 5;
        ManagerLocator.Get<IDialogManager>().ShowScreenMessage<CityZoneSM>(null, sectorName);
        if (GameManager.ins.CurrentLocationName != sectorName)
        {
            GameManager.ins.CurrentLocationName = sectorName;
        }
        while (counter > 0)
        {
            yield return new WaitForSeconds(5f);
            // With no ways, counter never drops and the loop keeps waiting in five-second steps
            // until the player exits.
            if (ways != null && ways.Count > 0)
            {
                TrafficPool.ins.SpawnBotsOnWay(ways, 1, TrafficCarType.NONE, other.transform);
                counter--;
            }
        }
    }
    public void OnTriggerExit(Collider other)
    {

        if (other.GetComponentInParent<PlayerCar>() != null)
        {
            if (stayCoroutine != null)
            {
                StopCoroutine(stayCoroutine);
                stayCoroutine = null;
            }
         
        }
    }
    public void OnDrawGizmos()
    {
        Gizmos.color = color;
        // The cube is sized by the transform's scale, not by the BoxCollider's size.
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }

}
