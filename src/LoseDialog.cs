/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class LoseDialog : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
