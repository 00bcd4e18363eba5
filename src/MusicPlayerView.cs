/*
 * On each fixed-timestep tick, copies the music player's position, length, time strings and track
 * name into a slider and texts. Nothing is written back to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicPlayerView : MonoBehaviour {
    public Slider sliderMusic;
    public Text currentTrackTime;
    public Text trackLenght;
    public Text trackName;
    // Use this for initialization
    void Start () {
		
	}
	
	void FixedUpdate () {
		sliderMusic.maxValue = MusicManager.ins.PlayedTrackFloatLenght();
        sliderMusic.value = MusicManager.ins.PlayedTime();
        currentTrackTime.text = MusicManager.ins.TrackCurrentTime();
        trackLenght.text = MusicManager.ins.PlayedTrackLenght();
        trackName.text = MusicManager.ins.CurrentTrackName();
    }
}
