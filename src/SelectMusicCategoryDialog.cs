/*
 * Menu actions that first set MusicManager's music category and then open the matching dialog
 * through the dialog manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMusicCategoryDialog : BasePopUpDialog
{

    public void SelectGameMusic()
    {
        MusicManager.ins.currentCategory = MusicPlayerCategory.GAME_MUSIC;
        ManagerLocator.Get<IDialogManager>().Open<MusicPlayerDialog>();
    }

    public void SelectMusicManual()
    {
        MusicManager.ins.currentCategory = MusicPlayerCategory.USER_MUSIC;
        ManagerLocator.Get<IDialogManager>().Open<SelectMusicManuallyDialog>();
    }

    public void AutomaticSearchMusic()
    {
        // Uses the same user category as manual selection, but opens the player dialog instead.
        MusicManager.ins.currentCategory = MusicPlayerCategory.USER_MUSIC;
        ManagerLocator.Get<IDialogManager>().Open<MusicPlayerDialog>();
    }
}
