/*
 * Defines a Unity component whose Start and Update hooks are empty, so it does nothing.
 */
using UI;
using UnityEngine;

public class GameSettingsDialog : MonoBehaviour {
    
	void Start () {
		
	}
	
	void Update () {
		
	}
}
