/*
 * Plays one-shot sound effects by spawning a temporary GameObject with an AudioObject component
 * for each sound, and starts or stops audio objects through their Animation. A single instance
 * survives scene loads and reads the sfx setting at Start. The playback methods are static, so
 * callers need no reference to the instance. The sfx flag gates only the overload that takes
 * blockMultiplePlaying; the float-volume overload and CreateAndPlayAudioObject play regardless of
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 649

public class AudioManager : MonoBehaviour
{
    public static AudioManager ins;
    public AudioClip sfxButtonClick;
    public AudioClip sfxMoney;
    public AudioClip sfxHydraulicUp;
    public AudioClip sfxHydraulicBack;
    public AudioClip sfxCardFlip;
    public AudioClip sfxLevelUp;

    public static bool isPlayButtonSound = true;
    public static bool isEnabledSfx = true;
    
    [Range(0, 1)]
    public float bumpMetalMinVolume = 0.1f;
    [Range(0, 1)]
    public float bumpMetalMaxVolume = 0.7f;
    public AudioClip sfxJumpMetalNoise;
    public AudioClip sfxJumpMetalBam;

    public static bool isPlayingBackgroundMusic;
    /// <summary>
    /// This list is static: a clip blocked by name is added here when it starts and removed by its
    /// AudioObject when that is destroyed, so it does not play twice at once.
    /// </summary>
    public static List<string> playedSound = new List<string>();
    /// <summary>
    /// Keeps the first instance and destroys later copies, so ins keeps pointing at the survivor
    /// after a scene reload.
    /// </summary>
    public  void Awake ()
    {
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }
    // Use this for initialization
    public void Start () 
    {
        isEnabledSfx = AssistantLocator.Get<ISettingsAssistant>().sfx;
    }
    /// <summary>
    /// With blockMultiplePlaying set, a clip whose name is already in playedSound is skipped, and
    /// the name is recorded only after the object is spawned. The argument order changes here:
    /// soundVolume and pitch go to the float overload as vol, then pitch.
    /// </summary>
    public static void CreatePlayAudioObject (AudioClip aClip, bool blockMultiplePlaying = false, float pitch = 1f, float soundVolume = 1f)
    {
        if (isEnabledSfx)
        {
            if (blockMultiplePlaying)
            {
                // Matching is by clip name, so two different clips that share a name block each
                // other.
                var alreadyPlayed = playedSound.FirstOrDefault(f => f == aClip.name);
                if (string.IsNullOrEmpty(alreadyPlayed))
                {
                    CreatePlayAudioObject(aClip, soundVolume, pitch);
                    playedSound.Add(aClip.name);
                }
            }
            else
            {
                CreatePlayAudioObject(aClip, soundVolume, pitch);
            }
        }
        

    }
    public static void CreatePlayAudioObject(AudioClip aClip, float vol,float pitch = 1f)
    {

        CreateAndPlayAudioObject(aClip, vol, pitch);
    }

    public static void OnChangeSoundVolume(bool val)
    {
        isEnabledSfx = val;
    }
    public static void CreateAndPlayAudioObject (AudioClip aClip, float vol,float pitch)
    {
        // A new GameObject is created per call, so overlapping calls play in parallel unless
        // blocked above.
        var audioObject = new GameObject("AudioPlayObject");
        var audioObjectC = audioObject.AddComponent<AudioObject>();
        
        audioObjectC.Init(aClip, vol);
        audioObjectC.source.pitch = pitch;
        audioObjectC.source.Play();
        // Passes the clip length to InvokeDestroy, which ties the temporary object's lifetime to
        // the clip's duration.
        audioObjectC.InvokeDestroy(aClip.length);
    }
    /// <summary>
    /// Without an Animation, a fadeSpeed of zero or less destroys the object at once, and a
    /// positive one just starts its AudioSource. With an Animation, the clip speed is set to
    /// fadeSpeed. A negative speed starts at the clip's end so it runs backwards, and the object is
    /// destroyed when it finishes. A positive speed starts at time 0 and leaves the object alive.
    /// </summary>
    public static IEnumerator FadeAudioObject (GameObject aObject, float fadeSpeed)
    {
        Animation apAnim = aObject.GetComponent<Animation>();
        AudioSource aSource = aObject.GetComponent<AudioSource>();

        if (apAnim == null)
        {
            if (fadeSpeed <= 0)
            {
                Destroy(aObject);
            }
            if (fadeSpeed > 0 && aSource != null)
            {
                aSource.Play();
            }
            yield return null;
            yield break;
        }
        if (fadeSpeed < 0)
        {
            apAnim[apAnim.clip.name].time = apAnim[apAnim.clip.name].length;
        }
        else
        {
            apAnim[apAnim.clip.name].time = 0f;
        }
        apAnim[apAnim.clip.name].speed = fadeSpeed;
        // This branch reads aSource without a null check, so an object with an Animation is
        // expected to also carry an AudioSource.
        if (!aSource.isPlaying)
        {
            aSource.Play();
        }
        apAnim.Play();
        if (fadeSpeed < 0)
        {
            // Waits frame by frame until the reversed animation stops, then destroys the object.
            while (apAnim.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            Destroy(aObject);
        }
    }
}
