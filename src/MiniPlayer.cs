/*
 * Drives a slide-out music player panel on top of MusicManager. Start records the panel's resting
 * positions and subscribes UpdateView to MusicManager.AnyChanged. From two seconds after Start, it
 * checks every two seconds and starts the next track when playback has stopped without a pause.
 * The buttons call MusicManager directly, show and hide tweens cancel each other through their
 * ids, and the background keeps fading between random colours from the list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class MiniPlayer : MonoBehaviour
{
    public List<Color> colors;
    public Image background;
    public float durationColorChange;

    public Button showButton;
    public Image hideButton;

    public Vector3 startLocalPosition;
    public Transform targetShowPos;

    public Text trackNameText;

    public Button pauseButton;
    public Button playButton;

    public CanvasGroup canvasGroupTrackName;
    public bool isGarage;
    private ISettingsAssistant _settingsAssistant;
    public Transform targetPositionForTextPanel;

    public Vector3 startPositionTextPanel;

    public void CheckPlayedTracks()
    {
        // Only a stop that is not a pause counts as a finished track; a paused player is left
        // alone.
        if (!MusicManager.ins.isPaused && !MusicManager.ins.IsPlaying())
        {
            MusicManager.ins.PlayNext();
        }
    }

    public void Start()
    {
        _settingsAssistant = AssistantLocator.Get<ISettingsAssistant>();
        AnimationRandomColor();

        // Taken before any show tween runs, so HidePlayer returns both the panel and the
        // track-name group to these positions.
        startLocalPosition = transform.localPosition;
        startPositionTextPanel =  canvasGroupTrackName.transform.localPosition;
        trackNameText.text = string.Empty;
        canvasGroupTrackName.alpha = 0;
        MusicManager.ins.AnyChanged += UpdateView;
        InvokeRepeating("CheckPlayedTracks",2,2);
        UpdateView();
        
    }

    public void OnDestroy()
    {
        MusicManager.ins.AnyChanged -= UpdateView;
    }
    public void UpdateView()
    {

        if (!string.IsNullOrEmpty(MusicManager.ins.CurrentTrackName()))
        {
            canvasGroupTrackName.alpha = 1;
            trackNameText.text = MusicManager.ins.CurrentTrackName();
        }
        else
        {
            canvasGroupTrackName.alpha = 0;
        }
        
        // Play shows when nothing plays and pause when something does, so the two buttons never
        // show together after a refresh.
        playButton.gameObject.SetActive(!MusicManager.ins.IsPlaying());
        pauseButton.gameObject.SetActive(MusicManager.ins.IsPlaying());
    }

    public void AnimationRandomColor()
    {
        // Each finished fade starts the next one from OnComplete, so the loop keeps going, and the
        // same colour can be drawn twice in a row. colors must not be empty, or the index lookup
        // throws.
        var indexColor = UnityEngine.Random.Range(0, colors.Count);
        background.DOColor(colors[indexColor], durationColorChange).OnComplete(AnimationRandomColor);
    }


    public void ShowPlayer()
    {
        showButton.gameObject.SetActive(false);
        hideButton.gameObject.SetActive(true);
        // Killing tweens tagged HidePlayerAnim stops a half-finished hide from pulling against
        // this move.
        DOTween.Kill("HidePlayerAnim");
        transform.DOLocalMove(targetShowPos.localPosition, 1f, false).SetId("ShowPlayerAnim");
        canvasGroupTrackName.transform.DOLocalMove(targetPositionForTextPanel.localPosition, 1f, false).SetId("ShowPlayerAnim");
    }


    public void HidePlayer()
    {
        showButton.gameObject.SetActive(true);
        hideButton.gameObject.SetActive(false);
        DOTween.Kill("ShowPlayerAnim");
        transform.DOLocalMove(startLocalPosition, 1f, false).SetId("HidePlayerAnim");
        canvasGroupTrackName.transform.DOLocalMove(startPositionTextPanel, 1f, false).SetId("HidePlayerAnim");
    }

   

    public void Play()
    {
        pauseButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        MusicManager.ins.PlayUnpause();
    }

    public void Pause()
    {
        pauseButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        MusicManager.ins.Pause();
    }

    public void Next()
    {
        MusicManager.ins.PlayNext();
    }

    public void Previous()
    {
        MusicManager.ins.PlayPrevious();
    }
}
