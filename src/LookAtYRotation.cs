using UnityEngine;

public class LookAtYRotation : MonoBehaviour {

	public Transform target;

	// Update is called once per frame
	void Update () {
		
		
		// The target's height over this object along target.up is removed, so only Y turns.
		float height = Vector3.Dot(target.up,target.position - transform.position);
		Vector3 newTarget =	target.position - (target.up * height);
		transform.LookAt(newTarget,target.up);
	}
}
