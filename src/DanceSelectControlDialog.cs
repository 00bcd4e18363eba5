/*
 * Each of the four buttons writes one DanceControl mode onto GameEventsManager's selected event,
 * opens the music-category dialog, and closes this one. The selected event must already be set,
 * for example by DanceEventItem.Select.
 */
using __FentaLix__;
using Assets.Scripts.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DanceSelectControlDialog : BasePopUpDialog
{

    protected override void OnOpen(params object[] param)
    {
        base.OnOpen(param);
    }

    public void SelectRenewalDance()
    {
        // If no event is selected, selectedEvent is null, and this line throws
        // NullReferenceException before any dialog opens.
        GameEventsManager.ins.selectedEvent.danceControll = DanceControl.RENEWAL;

        _dialogManager.Open<SelectMusicCategoryDialog>(false, null);
        Close();
    }

    public void SelectClassicDance()
    {
        GameEventsManager.ins.selectedEvent.danceControll = DanceControl.CLASSIC;

        _dialogManager.Open<SelectMusicCategoryDialog>(false, null);
        Close();
    }

    public void SelectShowDance()
    {
        GameEventsManager.ins.selectedEvent.danceControll = DanceControl.SHOW;

        _dialogManager.Open<SelectMusicCategoryDialog>(false, null);
        Close();
    }

    public void SelectSimpleMode()
    {
        GameEventsManager.ins.selectedEvent.danceControll = DanceControl.SIMPLE;

        _dialogManager.Open<SelectMusicCategoryDialog>(false, null);
        Close();
    }
}
