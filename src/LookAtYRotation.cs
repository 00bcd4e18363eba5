using UnityEngine;

public class LookAtYRotation : MonoBehaviour {

	public Transform target;

	// Update is called once per frame
	void Update () {
		
		
		// Both positions are the target's, so angleY is always 0 and newTarget equals
		// target.position.
		float angleY = Vector3.Dot(target.up,target.position - target.position);
		Vector3 newTarget =	target.position - (target.up * angleY);
		transform.LookAt(newTarget,target.up);
	}
}
