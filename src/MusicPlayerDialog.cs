/*
 * Music popup. It lists the tracks for the selected category, highlights the matching category
 * button and edits a play-time limit kept on GameEventsManager, bounded by the current track
 * length. It subscribes to MusicManager.AnyChanged in Start and unsubscribes in OnDestroy. It
 * disables the main camera while it is open and enables it again on close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MusicPlayerDialog : BasePopUpDialog
{
    public LoadedMusicList loadedMusicLIstScroll;
    public static MusicPlayerDialog ins;

    public Image buttonUser;
    public Image buttonGameMusic;

    public Color colorActiveButton;
    public Color colorDeactiveButton;

    public Text minPlayTimeText;
    public Text maxPlayTimeText;
    public Text curPlayTimeText;

    public Slider gameTimeSlider;
    public CanvasGroup playDanceButtonCanvasGroup;

    private ISettingsAssistant _settingsAsisstant;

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

    public void Start()
    {
        _settingsAsisstant = AssistantLocator.Get<ISettingsAssistant>();
        ChangeCategory((int)MusicManager.ins.currentCategory);
        UpdateSlider();
        MusicManager.ins.AnyChanged += UpdateView;

        // The dance button is shown only when the selected event uses RENEWAL dance control.
        if (GameEventsManager.ins.selectedEvent.danceControll == DanceControl.RENEWAL)
        {
            EnableDanceButton();
        }

        MainCameraController.ins.DisableCamera(this);
    }

    public override void OnDialogClose()
    {
        MainCameraController.ins.EnableCamera(this);
    }

    public void PlayRandom()
    {
        MusicManager.ins.PlayRandomTrack();
    }

    public void SearchMusic()
    {
        MusicManager.ins.SearchMusic();
    }

    public void OnDestroy()
    {
        MusicManager.ins.AnyChanged -= UpdateView;
    }

    public override void UpdateView()
    {
        base.UpdateView();
        OnChangePlayTime(MusicManager.ins.PlayedTrackFloatLenght());
        ChangeCategory((int)MusicManager.ins.currentCategory);
    }

    /// <summary>
    /// Writes the category to both the manager and settings, so the int must match
    /// MusicPlayerCategory. Any category other than game music lights the user button. In user mode
    /// with no paths found, the list stays empty.
    /// </summary>
    public void ChangeCategory(int category)
    {
        MusicManager.ins.currentCategory = (MusicPlayerCategory)category;
        _settingsAsisstant.MusicPlayerCategory = category;
        buttonGameMusic.color = MusicManager.ins.currentCategory == MusicPlayerCategory.GAME_MUSIC ? colorActiveButton : colorDeactiveButton;
        buttonUser.color = MusicManager.ins.currentCategory == MusicPlayerCategory.GAME_MUSIC ? colorDeactiveButton : colorActiveButton;

        if (MusicManager.ins.currentCategory == MusicPlayerCategory.GAME_MUSIC)
        {
            loadedMusicLIstScroll._scrollListData.Clear();

            ReloadScroll(MusicManager.ins.gameMusicPatches);
        }

        else if (MusicManager.ins.currentCategory == MusicPlayerCategory.USER_MUSIC)
        {
            loadedMusicLIstScroll._scrollListData.Clear();

            if (MusicManager.ins.patchesToAudio.Count > 0)
            {
                ReloadScroll(MusicManager.ins.patchesToAudio);
            }
        }
    }


    public void EnableDanceButton()
    {
        playDanceButtonCanvasGroup.blocksRaycasts = true;
        playDanceButtonCanvasGroup.alpha = 1f;
    }

    /// <summary>
    /// The upper bound is the current track length, which is 0 when no clip is loaded.
    /// </summary>
    public void UpdateSlider()
    {
        GameEventsManager.ins.maxPlayTime = MusicManager.ins.PlayedTrackFloatLenght();
        gameTimeSlider.minValue = GameEventsManager.ins.minPlayTime;
        gameTimeSlider.maxValue = GameEventsManager.ins.maxPlayTime;

        // An out-of-range stored time is replaced by the maximum, and the slider with it.
        if (GameEventsManager.ins.curPlayTime < GameEventsManager.ins.minPlayTime ||
            GameEventsManager.ins.curPlayTime > GameEventsManager.ins.maxPlayTime)
        {
            GameEventsManager.ins.curPlayTime = GameEventsManager.ins.maxPlayTime;
            gameTimeSlider.value = GameEventsManager.ins.curPlayTime;
        }

        else
        {
            gameTimeSlider.value = GameEventsManager.ins.curPlayTime;
        }

        minPlayTimeText.text = MinGameTime();
        maxPlayTimeText.text = MaxGameTime();
        curPlayTimeText.text = CurPlayTime();
    }

    /// <summary>
    /// The value is saved first and then limited by UpdateSlider. Because UpdateView passes the
    /// full track length here, every player change resets the play time to the new track's length.
    /// </summary>
    public void OnChangePlayTime(float val)
    {
        GameEventsManager.ins.maxPlayTime = MusicManager.ins.PlayedTrackFloatLenght();
        GameEventsManager.ins.curPlayTime = val;
        curPlayTimeText.text = CurPlayTime();

        UpdateSlider();
    }

    public string MinGameTime()
    {
        // Minutes are not padded, so 95 s reads "1:35".
        return string.Format("{0}:{1:D2}", TimeSpan.FromSeconds(GameEventsManager.ins.minPlayTime).Minutes, TimeSpan.FromSeconds(GameEventsManager.ins.minPlayTime).Seconds);
    }

    public string MaxGameTime()
    {
        return string.Format("{0}:{1:D2}", TimeSpan.FromSeconds(GameEventsManager.ins.maxPlayTime).Minutes, TimeSpan.FromSeconds(GameEventsManager.ins.maxPlayTime).Seconds);
    }


    public string CurPlayTime()
    {
        return string.Format("PLAY TIME: {0}:{1:D2}", TimeSpan.FromSeconds(GameEventsManager.ins.curPlayTime).Minutes, TimeSpan.FromSeconds(GameEventsManager.ins.curPlayTime).Seconds);
    }

    public void PlayDance()
    {
        GameEventsManager.ins.PlayDance();
        Close();
    }

    /// <summary>
    /// Copies the paths into the list's own collection, so later changes to the source list do not
    /// show until the next reload.
    /// </summary>
    public void ReloadScroll(System.Collections.Generic.List<string> patchesToMusic)
    {
        loadedMusicLIstScroll._scrollListData.Clear();
        loadedMusicLIstScroll._scrollListData.AddRange(patchesToMusic);
        loadedMusicLIstScroll.gameObject.SetActive(false);
        loadedMusicLIstScroll.gameObject.SetActive(true);
    }

}
