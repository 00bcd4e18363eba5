/*
 * MonoBehaviour whose Start and Update methods are empty.
 */
using UnityEngine;

public class PlayerGameplayButton : MonoBehaviour {

    
    void Start () {

    }

    // Update is called once per frame
    void Update () {
	
	}
}
