using UnityEngine;

/// <summary>
/// A temporary object that plays one sound effect and then removes itself (AudioManager creates
/// it).
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour
{
    public AudioSource source { get; private set; }

    private AudioClip _clip;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        source.playOnAwake = false;
    }

    /// <summary>
    /// Loads the clip at the given volume; the caller sets the pitch and starts it.
    /// </summary>
    public void Init(AudioClip clip, float volume)
    {
        _clip = clip;
        source.clip = clip;
        source.volume = volume;
    }

    /// <summary>
    /// Removes the object after the given seconds, usually the clip's length.
    /// </summary>
    public void InvokeDestroy(float delay)
    {
        Invoke("DestroySelf", delay);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Frees the clip's name, so a clip blocked from playing twice at once can play again.
    /// </summary>
    private void OnDestroy()
    {
        if (_clip != null)
        {
            AudioManager.playedSound.Remove(_clip.name);
        }
    }
}
