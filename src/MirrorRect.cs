/*
 * Copies another ScrollRect's normalized scroll position onto this object's ScrollRect after every
 * frame's updates, keeping the two in step.
 */
using UnityEngine;
using UnityEngine.UI;


public class MirrorRect : MonoBehaviour {

    public ScrollRect Other;

	void Start () {
		
	}

    private void LateUpdate() {
        GetComponent<ScrollRect>().normalizedPosition = Other.normalizedPosition;
    }
}
