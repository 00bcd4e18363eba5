/*
 * Row in the track list that shows a normalized track name, highlights itself when its index is
 * MusicManager's playedTrackIndex, and plays that track when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using UnityEngine.EventSystems;

public class MusicPlayerListElement : PooledScrollRectElement<string>, IPointerClickHandler {

    [SerializeField]
    Text musicName;

    int index;

    [SerializeField]
    Image selectedButonPanel;

    /// <summary>
    /// Subscribes only while enabled, so hidden pooled rows get no AnyChanged calls; OnDisable must
    /// remove the same handler.
    /// </summary>
    public void OnEnable() {
        MusicManager.ins.AnyChanged += OnTrackChanged;
    }
    public void OnDisable() {
        MusicManager.ins.AnyChanged -= OnTrackChanged;
    }
    public void OnTrackChanged() {
        selectedButonPanel.enabled = index == MusicManager.ins.playedTrackIndex;

        MusicPlayerDialog.ins.EnableDanceButton();
    }

    public override void Setup(int placement, List<string> allData) {
        // The placement is stored so that clicks and track changes compare this row against
        // playedTrackIndex.
        index = placement;
        selectedButonPanel.enabled = index == MusicManager.ins.playedTrackIndex;

        musicName.text = MusicManager.ins.NormalizePatchText(allData[placement]);
    }

    public void OnPointerClick(PointerEventData eventData) {

        MusicManager.ins.PlayMusic(index);
        // Refreshed here as well, reading playedTrackIndex after PlayMusic has returned.
        selectedButonPanel.enabled = index == MusicManager.ins.playedTrackIndex;
    }
}
