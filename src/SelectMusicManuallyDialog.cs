/*
 * Pop-up for manually chosen music: it hides the cover image on view updates and can start the
 * dance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SelectMusicManuallyDialog : BasePopUpDialog
{
    public Image musicCover;
    public Text labelSong;

    protected override void OnOpen(params object[] param)
    {
        base.OnOpen(param);
    }

    public void UpdateCover()
    {
        musicCover.enabled = false;
    }

    public override void OnDialogClose()
    {
        // The handler is detached before the base close, so a closed dialog no longer reacts to
        // iOSMusic updates.
        iOSMusic.instance.onUpdateView -= UpdateView;
        base.OnDialogClose();
    }

    public void PlayGame()
    {
        // The song restarts before the dance starts, so the music begins from the top.
        MusicManager.ins.RestartSong();
        GameEventsManager.ins.PlayDance();
        Close();
    }
    
    internal void UpdateView()
    {
        UpdateCover();
    }
}
