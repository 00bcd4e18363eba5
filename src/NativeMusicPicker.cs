/*
 * Bridges Unity to an Android activity method that shows an audio file chooser, and loads the
 * chosen file as an AudioClip. ChooseAudioFile calls the activity on its UI thread. The result
 * comes back through ChooseAudioFileCallback or AudioFileErrorCallback, which are private with no
 * callers in this class, so they are reached by message name. Depending on returnType, a chosen
 * path goes straight to MusicManager or is loaded by the openSelectedAudio coroutine, which plays
 * the clip through MusicManager and keeps it in audioFile. Errors reach subscribers through
 * AudioErrorEvent.
 */
using System.IO;
using UnityEngine;

public class NativeMusicPicker : MonoBehaviour
{
    /// <summary>
    /// Set to the first instance to wake; a later duplicate destroys its own GameObject in Awake.
    /// </summary>
    public static NativeMusicPicker ins;
    /// <summary>
    /// Path sends the chosen path straight to MusicManager; Audio loads the file here first.
    /// </summary>
    public ReturnType returnType;

    public delegate void AudioReadyDelegate(Audio audio);

    public event AudioReadyDelegate AudioReadyEvent;

    public event AudioErrorDelegate AudioErrorEvent;

    public delegate void AudioErrorDelegate(string error);

    public event AudioPathReadyDelegate AudioPathReadyEvent;

    public delegate void AudioPathReadyDelegate(string path);

    public Audio audioFile;

    public enum ReturnType
    {
        Audio,
        Path
    }

    public struct Audio
    {
        private string FileName;
        private AudioClip AudioClip;

        public Audio(string fileName, AudioClip audioClip)
        {
            FileName = fileName;
            AudioClip = audioClip;
        }

        public string GetFileName()
        {
            return FileName;
        }

        public AudioClip GetAudioClip()
        {
            return AudioClip;
        }
    }

    void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ChooseAudioFile()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java method runs on the activity's UI thread because it opens Android UI.
        jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            jo.Call("ChooseAudioFile"); //Open Select File Menu in Android
        }));
    }

    void ChooseAudioFileCallback(string path)
    {
        if (returnType == ReturnType.Path)
        {
            MusicManager.ins.PlayMusicFromPatch(path);
            return;
        }
        StartCoroutine("openSelectedAudio", path);
    }

    void AudioFileErrorCallback(string error)
    {
        if (AudioErrorEvent != null)
        {
            AudioErrorEvent(error);
        }
    }

    public void OpenAudioFromPath(string path)
    {
        StartCoroutine("openSelectedAudio", path);
    }

    System.Collections.IEnumerator openSelectedAudio(string path)
    {
        WWW www = new WWW("file:///" + path);
        // Polls once per frame until the load finishes.
        while (!www.isDone)
        {
            yield return 0;
        }

        // Path.GetFileName keeps only the text after the last separator, so the prefix does not
        // affect the result, for example a.mp3.
        string fileName = Path.GetFileName("file:///" + path);

        // Passing true requests a streamed clip; a null clip is reported as an unsupported format.
        AudioClip audioClip = www.GetAudioClip(true);
        if (audioClip != null)
        {
            Audio audio = new Audio(fileName, audioClip);
            MusicManager.ins.PlayMusic(audio.GetAudioClip());
            audioFile = audio;
            Debug.Log("audio succes loaded : " + audioClip.name);
        }
        else
        {
            if (AudioErrorEvent != null)
            {
                AudioErrorEvent("Audio type not supported.");
            }
        }
        // Runs after both outcomes, so the request is released either way.
        www.Dispose();
    }

}
