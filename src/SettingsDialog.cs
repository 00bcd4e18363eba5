using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using UnityEngine.UI;
using Lean.Localization;
using Assets;

/// <summary>
/// Settings menu. On open, it shows either the Facebook connect or the logout button and refreshes
/// UIManager's social state. The main camera is turned off while the menu is open and turned back
/// on when it closes. The other buttons open sub-dialogs; promo codes, like Facebook login, first
/// require an internet check.
/// </summary>
public class SettingsDialog : BasePopUpDialog
{
    public Button FBConnect;
    public Button FBLogOut;

    protected override void OnOpen(params object[] param)
    {
        UpdateView();
        UpdateFbButton();
        UpdateGPSButton();

        MainCameraController.ins.DisableCamera(this);

        base.OnOpen(param);
    }

	public override void OnDialogClose ()
	{
		MainCameraController.ins.EnableCamera(this);
	}

	public void UpdateFbButton()
    {
        // Marks the UI as changed, then refreshes its social info.
        UIManager.ins.Changed();
        UIManager.ins.UpdateSocial();
    }

    public void UpdateGPSButton()
    {
        // The branches only log; both cases end in the same UI refresh.
        if (Social.localUser.authenticated)
        {
            print("Player is logged in");
        }
        else
        {
            print("Player is not logged in");
        }
        UIManager.ins.Changed();
        UIManager.ins.UpdateSocial();
    }

    public void FacebookLogin()
    {
        if (NoInternetConnection.CheckInternetStatusWithShowDialog())
        {
            // A successful login refreshes the buttons; there is no failure callback.
            SocialManager.ins.FacebookLogin(() => UpdateFbButton(), null);
        }
    }

    public void FacebookLogout()
    {
        SocialManager.ins.FacebookLogout();
        // Invoke looks up the method by name after 1.5 s, so renaming InvokeLogoutUpdate makes
        // this call silently do nothing.
        Invoke("InvokeLogoutUpdate", 1.5f);
    }

    public void InvokeLogoutUpdate()
    {
        UpdateFbButton();
    }

    public void SelectLanguage()
    {
        ManagerLocator.Get<IDialogManager>().Open<SelectLanguageDialog>();
    }

    public void GooglePlayServiceLogin()
    {
    }

    public void OpenPromocodesDialog()
    {
		if (NoInternetConnection.CheckInternetStatusWithShowDialog())
		{
			_dialogManager.Open<PromocodesDialog>();
		}
    }

	public void OpenControlSettingsDialog()
	{
		_dialogManager.Open<ControlSettingsDialog>();
	}

    public void GooglePlayServiceLogout()
    {
       
    }

    public override void UpdateView()
    {
        // Exactly one of the two buttons is active, depending on the login state.
        FBConnect.gameObject.SetActive(!FB.IsLoggedIn);
        FBLogOut.gameObject.SetActive(FB.IsLoggedIn);
    }

	public void OpenGraphicsSettings()
	{
		_dialogManager.Open<GraphicsSettingsDialog>();
	}

	public void OpenAudioSettings()
	{
		_dialogManager.Open<AudioSettingsDialog>();
	}

}
