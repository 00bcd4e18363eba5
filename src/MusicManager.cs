/*
 * Runs a single music player over two track lists. One holds the names of clips bundled under
 * Resources "Music"; the other holds user MP3 file paths, either found by a storage scan or read
 * from settings. Next, previous and random choose an index in the list for the current category.
 * Bundled clips load at once from Resources, user files load through WWW coroutines, and
 * AnyChanged is raised so views can refresh. A search opens a loading dialog, lists two levels of
 * directories under /storage/ and /mnt/, and then GetDirs gathers .mp3 files from them, removes
 * repeated file names, chooses the category and saves the paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource source;


    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its GameObject in Awake.
    /// </summary>
    public static MusicManager ins;

    /// <summary>
    /// Index into gameMusicPatches or patchesToAudio, depending on currentCategory.
    /// </summary>
    public int playedTrackIndex;

    public List<string> patchesToAudio;

    public List<string> gameMusicPatches;

    public Action AnyChanged;

    public bool isPaused;

    public MusicPlayerCategory currentCategory;

    private ISettingsAssistant _settingsAssistant;
    /// <summary>
    /// Way to fake disk system path 
    /// </summary>
    public bool IsEnabledFakeDisk;
    private int counter;
    public string patchFakeDisk = @"C:\Music\";

    private void Awake()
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


    // Use this for initialization
    public void Start()
    {
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();

        patchesToAudio = _settingsAssistant.UserMusicPatches;
        GetAllTracks();
        // USER_MUSIC is restored only when settings ask for it and saved paths exist; otherwise
        // currentCategory keeps its serialized value.
        if (_settingsAssistant.MusicPlayerCategory ==(int) MusicPlayerCategory.USER_MUSIC && patchesToAudio.Count>0)  currentCategory = (MusicPlayerCategory) _settingsAssistant.MusicPlayerCategory;
    }

    internal void RestartSong()
    {
        source.Stop();
        source.time = 0;
        source.Play();
    }

    public void PlayMusic(AudioClip clip)
    {
		isPaused = false;
		source.clip = clip;
        source.Play();

        if (AnyChanged != null)
            AnyChanged();
    }

    /// <summary>
    /// Returns 0 when no clip is loaded, so views show zero instead of reading a missing clip.
    /// </summary>
    public float PlayedTime()
    {
        if (source.clip == null) return 0;

        return source.time;
    }

    public float PlayedTrackFloatLenght()
    {
        if (source.clip == null) return 0;

        return source.clip.length;
    }


    public void PlayNext()
    {
		isPaused = false;
		// Wraps to 0 past the end of whichever list the current category uses (the game's while no
		// user tracks were found).
		playedTrackIndex++;
        if (currentCategory == MusicPlayerCategory.GAME_MUSIC || patchesToAudio.Count == 0)
        {
            if (playedTrackIndex >= gameMusicPatches.Count)
            {
                playedTrackIndex = 0;
            }
        }
        else if (currentCategory == MusicPlayerCategory.USER_MUSIC)
        {
            if (playedTrackIndex >= patchesToAudio.Count)
            {
                playedTrackIndex = 0;
            }
        }


        PlayMusic(playedTrackIndex);
    }

    /// <summary>
    /// Wraps below zero to the last index of the active list; with 5 game tracks, going back from 0
    /// plays index 4.
    /// </summary>
    public void PlayPrevious()
    {
        playedTrackIndex--;
		isPaused = false;
        if (playedTrackIndex < 0)
        {
            if (currentCategory == MusicPlayerCategory.GAME_MUSIC || patchesToAudio.Count == 0)
            {
                playedTrackIndex = gameMusicPatches.Count - 1;
            }
            else if (currentCategory == MusicPlayerCategory.USER_MUSIC)
            {
                playedTrackIndex = patchesToAudio.Count - 1;
            }
        }

        PlayMusic(playedTrackIndex);
    }

    public bool IsPlaying()
    {
        return source.isPlaying;
    }

    public void PlayUnpause()
    {
		isPaused = false;
        Debug.Log("Unpause");
        // Resumes in place when a clip is loaded but not playing. With no clip, or while already
        // playing, it loads the track at playedTrackIndex again from its start.
        if (source.clip != null && !source.isPlaying)
        {
            source.UnPause();
        }
        else
        {
            source.UnPause();
            PlayMusic(playedTrackIndex);
        }

        if (AnyChanged != null)
            AnyChanged();

    }

    public void Pause()
    {
		isPaused = true;
        source.Pause();

        if (AnyChanged != null)
            AnyChanged();
    }

    public string CurrentTrackName()
    {
        if (source.clip != null)
        {
            return source.clip.name;
        }

        return string.Empty;
    }

    public string TrackCurrentTime()
    {
        // For 125.7 s: minutes = 2 and seconds = floor(125.7 - 120) = 5, giving "02:05".
        var minutes = Mathf.FloorToInt(PlayedTime() / 60F);
        var seconds = Mathf.FloorToInt(PlayedTime() - minutes * 60);

        return string.Format("{0:D2}:{1:D2}", minutes, seconds);

    }

    public string PlayedTrackLenght()
    {
        var time = TimeSpan.FromSeconds(PlayedTrackFloatLenght());

        // Shows only the Minutes and Seconds parts of the TimeSpan, so a 3700 s track reads
        // "01:40".
        var str = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        return str;
    }

    public void SavePathces()
    {
        _settingsAssistant.UserMusicPatches = patchesToAudio;
    }

    public void PlayMusicFromPatch(string path)
    {
        StartCoroutine(PlayMusicByPatch(path));
    }

    public void PlayMusic(int id)
    {
		isPaused = false;
		playedTrackIndex = id;

        // User tracks load from disk asynchronously, so this runs before the clip changes. Bundled
        // tracks, and the game's while no user tracks were found, switch at once.
        if (currentCategory == MusicPlayerCategory.USER_MUSIC && patchesToAudio.Count > 0)
            StartCoroutine(PlayMusicByIdCoroutine(id));
        else
            PlayMusic(GetAudioClipById(id));



        if (AnyChanged != null)
            AnyChanged();
    }

    public IEnumerator PlayMusicByIdCoroutine(int id)
    {
        // The file URL is loaded and the coroutine waits for it. It is then decoded as a streaming
        // 2D MPEG clip and named after its file.
        var www = currentCategory == MusicPlayerCategory.USER_MUSIC ? new WWW("file://" + patchesToAudio[id]) : new WWW("file://" + gameMusicPatches[id]);

        yield return www;


        var myAudioClip = www.GetAudioClip(false, true, AudioType.MPEG);
        myAudioClip.name = NormalizePatchText(patchesToAudio[id]);

        PlayMusic(myAudioClip);

        yield return null;
    }

    public void PlayRandomTrack()
    {
        // Random.Range on ints leaves out the upper bound, so any index in the list can be chosen.
        // In user mode with no paths, nothing plays.
        if (currentCategory == MusicPlayerCategory.GAME_MUSIC)
        {
            PlayMusic(UnityEngine.Random.Range(0, gameMusicPatches.Count));
        }

        else if (patchesToAudio.Count > 0)
        {
            PlayMusic(UnityEngine.Random.Range(0, patchesToAudio.Count));
        }

    }


    /// <summary>
    /// Missing or unreadable directories are skipped silently. The category is set to game music
    /// and the user paths are cleared before the scan starts, so playback falls back to bundled
    /// tracks while it runs.
    /// </summary>
    public void StartSearchingMusic()
    {

        var dirs1 = new List<string>();
        var dirs2 = new List<string>();
        var dirs3 = new List<string>();
    
        dirs1.Add("/storage/");
        dirs1.Add("/mnt/");

        foreach (var dir in dirs1)
        {
            try
            {
                dirs2.AddRange(Directory.GetDirectories(dir));
            }
            catch
            {

            }
        }

        foreach (var dir in dirs2)
        {
            try
            {
                dirs3.AddRange(Directory.GetDirectories(dir));
            }
            catch
            {
            }
        }

        currentCategory = MusicPlayerCategory.GAME_MUSIC;
        _settingsAssistant.MusicPlayerCategory = (int)currentCategory;
        patchesToAudio.Clear();
        StartCoroutine(GetDirs(dirs3));
    }


    public void SearchMusic()
    {
        ManagerLocator.Get<IDialogManager>().Open<LoadingView>();

        // The method is called by its name string after 0.5 s, so that name must match
        // StartSearchingMusic.
        Invoke("StartSearchingMusic", 0.5f);
    }


    /// <summary>
    /// Takes the last path segment and removes ".mp3": "/storage/emulated/0/Music/song.mp3" gives
    /// "song". In the editor it splits on backslashes.
    /// </summary>
    public string NormalizePatchText(string patch)
    {

        var pathes = patch.Split('/');

        if (Application.isEditor)
        {
            pathes = patch.Split('\\');
        }



        var name = pathes[pathes.Length - 1].Replace(".mp3", string.Empty);


        return name;
    }

    public IEnumerator GetDirs(List<string> dirs)
    {
        // With the fake disk on, the scan waits 5 s before it starts.
        if (IsEnabledFakeDisk)
        {
            yield return new WaitForSeconds(5f);
        }

        {
            patchesToAudio.Clear();
            if (Application.isEditor && IsEnabledFakeDisk)
            {
                patchesToAudio.AddRange(GetAllFiles(patchFakeDisk, "*.mp3"));
            }
            else
            {
                counter = 0;
                // Scans one directory per 0.03 s step and updates the progress text each time, so
                // the frame is not blocked.
                while (counter < dirs.Count)
                {

               
                    try
                    {
                        patchesToAudio.AddRange(GetAllFiles(dirs[counter], "*.mp3"));
                    }
                    catch
                    {

                    }

                    LoadingView.ins.ShowWaitText(" Finded audio files : " + patchesToAudio.Count.ToString());

                    counter++;


                    yield return new WaitForSeconds(0.03f);
                }
            }

            var patchesWithoutEquals = new List<String>();
            patchesWithoutEquals.AddRange(patchesToAudio);
            patchesToAudio.Clear();
            // Keeps the first path for each file name, so /a/x.mp3 and /b/x.mp3 count as one
            // track.
            patchesToAudio.AddRange(patchesWithoutEquals.GroupBy(k => NormalizePatchText(k)).Select(i => { return i.First(); }));
            if (patchesWithoutEquals.Count > 0)
            {
                currentCategory = MusicPlayerCategory.USER_MUSIC;
            }
            else
            {
                currentCategory = MusicPlayerCategory.GAME_MUSIC;
            }

            _settingsAssistant.MusicPlayerCategory = (int)currentCategory;
            ManagerLocator.Get<IDialogManager>().Close<LoadingView>();
            SavePathces();

            if (AnyChanged != null)
                AnyChanged();
        }

        yield return null;
    }


    /// <summary>
    /// Joins this folder's matches with the recursive results from its subfolders; Union also drops
    /// repeated paths. An unreadable folder adds nothing instead of throwing. Subfolders are read
    /// only when the result is enumerated.
    /// </summary>
    public IEnumerable<string> GetAllFiles(string path, string searchPattern)
    {
        try
        {
            return Directory.GetFiles(path, searchPattern).Union(
                Directory.GetDirectories(path).SelectMany(d =>
                {
                    try
                    {
                        return GetAllFiles(d, searchPattern);
                    }
                    catch
                    {
                        return System.Linq.Enumerable.Empty<string>();
                    }
                }));
        }
        catch
        {
            return System.Linq.Enumerable.Empty<string>();
        }
    }




    public IEnumerator PlayMusicByPatch(string patch)
    {
		// Pauses the current track first, so it does not keep playing while the new file loads.
		Pause();
		var www = new WWW("file://" + patch);
        Debug.Log("loaded player path : " + www);
		yield return www;
        var myAudioClip = www.GetAudioClip(false, true, AudioType.MPEG);
        myAudioClip.name = NormalizePatchText(patch);

        PlayMusic(myAudioClip);
        Debug.Log("Music play started" );

        yield return null;
    }


    public AudioClip GetAudioClipById(int id)
    {
        // Unloads the previous Resources clip before loading the next, so only one bundled clip is
        // held here. An index at or above the list count returns null.
        if (lastClip != null)
        {
            Resources.UnloadAsset(lastClip);
        }

        if (id < gameMusicPatches.Count)
        {
            lastClip = Resources.Load<AudioClip>(string.Format("Music/{0}", gameMusicPatches[id]));
            return lastClip;
        }

        return null;

    }

    AudioClip lastClip;

    [ContextMenu("GetAllGamepatches")]
    public void GetAllTracks()
    {
        // Loads every clip under Resources/Music and keeps only their names, which
        // GetAudioClipById later loads one at a time.
        gameMusicPatches = Resources.LoadAll<AudioClip>("Music").Select(clip => clip.name).ToList();
    }


}
