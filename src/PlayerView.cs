/*
 * In Start, caches the AudioSource found on the MusicPlayerDialog instance's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerView : MonoBehaviour
{
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = MusicPlayerDialog.ins.GetComponent<AudioSource>();
    }
    
    private void Update()
    {
        
    }
}
