/*
 * Runs a small test screen for picking and playing music. PickASong subscribes to the scene's
 * NativeMusicPicker events and opens the Android chooser. A returned path is handed back to the
 * picker to load. A loaded clip is shown by name and played, and handlers unsubscribe on success
 * or error. PlayPause toggles the AudioSource, shows a toast, and tracks the state in isPlaying
 * instead of asking the source.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Example : MonoBehaviour
{
    public Text AudioName;
    public AudioSource AudioSource;

    /// <summary>
    /// Last audio passed to OnAudioReady; continuePlaying reads its name to restore the label after
    /// an error message.
    /// </summary>
    NativeMusicPicker.Audio mAudio;

    /// <summary>
    /// PlayPause flips this only when a clip is assigned, and OnAudioReady sets it true before
    /// starting playback.
    /// </summary>
    bool isPlaying;

    void Start()
    {
        // Keeps the device screen from dimming while this screen runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void PlayPause()
    {
        if (AudioSource.clip != null)
        {
            if (isPlaying)
            {
                AudioSource.Pause();
                SimpleToast.MakeToast("Pause", SimpleToast.ToastLength.LENGTH_SHORT);
            }
            else
            {
                AudioSource.Play();
                SimpleToast.MakeToast("Play", SimpleToast.ToastLength.LENGTH_SHORT);
            }

            isPlaying = !isPlaying;
        }
    }

    public void PickASong()
    {
        AudioName.text = "Loading audio file...";
        NativeMusicPicker AndroidAudioCollector = FindObjectOfType<NativeMusicPicker>();
        AndroidAudioCollector.AudioReadyEvent += OnAudioReady;
        AndroidAudioCollector.AudioErrorEvent += OnAudioProccessErrorEvent;
        AndroidAudioCollector.AudioPathReadyEvent += OnAudioPathReady;

        AndroidAudioCollector.ChooseAudioFile();
    }

    void unsubscribeFromEvents()
    {
        FindObjectOfType<NativeMusicPicker>().AudioReadyEvent -= OnAudioReady;
        FindObjectOfType<NativeMusicPicker>().AudioErrorEvent -= OnAudioProccessErrorEvent;
        FindObjectOfType<NativeMusicPicker>().AudioPathReadyEvent -= OnAudioPathReady;
    }

    public void OnAudioProccessErrorEvent(string error)
    {
        AudioName.text = error;
        unsubscribeFromEvents();
        // Leaves the error text visible for four seconds, then shows the last loaded file name
        // again.
        Invoke("continuePlaying", 4f);
    }

    void continuePlaying()
    {
        AudioName.text = mAudio.GetFileName();
    }

    public void OnAudioPathReady(string path)
    {
        FindObjectOfType<NativeMusicPicker>().OpenAudioFromPath(path);
    }

    public void OnAudioReady(NativeMusicPicker.Audio audio)
    {
        unsubscribeFromEvents();

        mAudio = audio;
        AudioName.text = audio.GetFileName();
        AudioSource.clip = audio.GetAudioClip();
        isPlaying = true;
        AudioSource.Play();
    }

}
