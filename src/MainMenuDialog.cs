/*
 * Main menu screen. It pauses music on open and hides the Facebook connect button once the player
 * is logged in. Opening settings or the garage swaps this menu out. Escape pressed twice within
 * one second quits, and the back-button hook is left empty.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Facebook.Unity;
using Assets;
using UnityEngine.UI;

public class MainMenuDialog : BaseDialog
{
    /// <summary>
    /// Time of the last Escape press that opened a quit window; -1 means there is none.
    /// </summary>
    public float doubleClickStart = -1;
    public Button connectButton;
    public Button notNowButton;

    protected override void OnOpen(params object[] param)
    {
        MusicManager.ins.Pause();

        if (FB.IsLoggedIn)
        {
            // The not-now button takes the connect button's place before that button is hidden.
            notNowButton.transform.localPosition= connectButton.transform.localPosition;

            connectButton.gameObject.SetActive(false);
        }


        base.OnOpen(param);
    }

    public void OpenSettings()
    {
        // Closing the settings brings the player back to this menu.
        ManagerLocator.Get<IDialogManager>().Open<SettingsDialog>(false, () => ManagerLocator.Get<IDialogManager>().Open<MainMenuDialog>());
        ManagerLocator.Get<IDialogManager>().Close<MainMenuDialog>();
    }

    public void OpenGarage()
    {
        ManagerLocator.Get<IDialogManager>().Open<GarageSelectCarDialog>();
        ManagerLocator.Get<IDialogManager>().Close<MainMenuDialog>();
        // The top panel is opened only when it is not already open, so it is never shown twice.
        if (!ManagerLocator.Get<IDialogManager>().DialogIsOpened<TopPanelDialog>())
            ManagerLocator.Get<IDialogManager>().Open<TopPanelDialog>();
    }

    public void LoginToFB()
    {
        if (NoInternetConnection.CheckInternetStatusWithShowDialog())
        {


            // A successful login leads to the garage; the failure callback does nothing.
            SocialManager.ins.FacebookLogin(() =>  OpenGarage(),() =>{ });
        }

    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Example: Escape at 10.0 s starts the window; a second press at 10.8 s (0.8 ≤ 1)
            // quits, while one at 11.5 s starts a new window.
            if (Time.time - doubleClickStart > 1.0f)
            {
                doubleClickStart = Time.time;
            }
            else
            {
                Application.Quit();
                doubleClickStart = -1.0f;
            }
        }
    }

    /// <summary>
    /// Left empty, so the back button does nothing on the main menu.
    /// </summary>
    public override void BackButtonActions()
    {
    }
}
