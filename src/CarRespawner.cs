/*
 * When a collider on the layer named "Car" enters this trigger, the most recently spawned car is
 * halted and moved to the scene controller's position.
 */
using UnityEngine;

public class CarRespawner : MonoBehaviour {
    public void OnTriggerEnter (Collider col) {
        Debug.Log(col.gameObject.name + "  " + col.gameObject.tag);
        if (col.gameObject.layer == LayerMask.NameToLayer ("Car")) {
            // Velocity is zeroed so the car does not carry its old speed into the respawn point.
            CarManager.ins.lastSpawnedCar.GetComponent<Rigidbody> ().velocity = Vector3.zero;
            CarManager.ins.lastSpawnedCar.transform.position = GameSceneController.ins.transform.position;
        }
    }
}
