/*
 * Pauses play while this pop-up is enabled by setting Unity's time scale to a tiny non-zero value.
 * Resume, the back button and the garage exit set it back to 1.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameplayPauseDialog : BasePopUpDialog
{
    public void OnEnable()
    {
        StopTime();
    }

    public void StopTime()
    {
        // Scaled time and delta time now run two million times slower than normal.
        Time.timeScale = 0.0000005f;
    }

    public void GoToGarage()
    {
        Time.timeScale = 1f;
        
        ManagerLocator.Get<INavigationManager>().To("Garage").Go();
        OpenGarageDialogs();
    }

    private void OpenGarageDialogs()
    {
        _dialogManager.CloseAllDialogs();
        _dialogManager.Open<GarageSelectCarDialog>();
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        Close();
    }

    public override void BackButtonActions()
    {
        Resume();
        base.BackButtonActions();
    }
}
