/*
 * Runs the top panel: currency, respect, level and experience readouts, the Facebook avatar and
 * name, and a banner for a timed exclusive offer. OnOpen fetches the settings assistant, fills the
 * view, and subscribes UpdateSocialInfo to social changes, which OnDestroy removes. While an
 * exclusive offer is active, the countdown refreshes once a second through InvokeRepeating.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TopPanelDialog : BasePanelDialog
{
    [SerializeField] private Text _money;
    [SerializeField] private Text _gold;
    [SerializeField] private Text _respect;
    [SerializeField] private Text _expirience;
    [SerializeField] private Image _expSlider;
    [SerializeField] private Text _levelText;
    [SerializeField] private Image _defaultUserImage;
    [SerializeField] private RawImage _fbUserImage;
    [SerializeField] private Text _fbUserNameText;
    public CanvasGroup userimageCanvasgroup;
    /// <summary>
    /// Set in OnOpen. UpdateView, UpdateSocialInfo and ExpView read it, so they depend on OnOpen
    /// having run first.
    /// </summary>
    private ISettingsAssistant _settingAssistant;

    public CanvasGroup exclusiveCanvasGroup;
    public Text        exclusiveCountdownTimer;
    public Image       exclusiveSmallImage;

    public CanvasGroup profileCanvasGroup;
    public CanvasGroup settingsButtonCanvasGroup;

    public void OpenExclusiveDialog()
    {
        _dialogManager.Open<ExclusiveDialog>();
    }

    /// <summary>
    /// Runs every second once it is started in OnOpen. Hiding the group also stops it from catching
    /// clicks, but this method does not cancel the repeating call.
    /// </summary>
    public void UpdateExclusiveTimer()
    {
        if (ExclusiveManager.ins.IsActiveExclusive())
        {
            exclusiveCanvasGroup.blocksRaycasts = true;
            exclusiveCanvasGroup.alpha = 1;
        }
        else
        {
            exclusiveCanvasGroup.blocksRaycasts = false;
            exclusiveCanvasGroup.alpha = 0;
        }

        exclusiveCountdownTimer.text = ExclusiveManager.ins.GetDiff();
    }


    #region Overrided METHODS

    protected override void OnOpen(params object[] param)
    {
        isForseEnabled = true;
        _settingAssistant = AssistantLocator.Get<ISettingsAssistant>();
        UpdateView();
        // Registered before the first UpdateSocialInfo call so that later login changes repaint
        // the avatar and name.
        UIManager.ins.AnySocialChanged += UpdateSocialInfo;
        UpdateSocialInfo();

        // An empty carID means there is no exclusive offer, so the banner stays hidden and no
        // timer starts.
        if (!string.IsNullOrEmpty(ExclusiveManager.ins.data.carID))
        {
            ExclusiveManager.ins.InitTimer();
            ExclusiveManager.ins.GetDiff();

            if (ExclusiveManager.ins.IsActiveExclusive())
            {
                exclusiveCanvasGroup.blocksRaycasts = true;
                exclusiveCanvasGroup.alpha = 1;
                exclusiveSmallImage.sprite = ExclusiveManager.ins.GetExclusiveSmallSprite();

                // Called once right away because InvokeRepeating waits one second before its first
                // call.
                UpdateExclusiveTimer();
                InvokeRepeating("UpdateExclusiveTimer",1,1);
            }
            else
            {
                exclusiveCanvasGroup.blocksRaycasts = false;
                exclusiveCanvasGroup.alpha = 0;
            }
        }
        else
        {
            exclusiveCanvasGroup.blocksRaycasts = false;
            exclusiveCanvasGroup.alpha = 0;
        }
    }

    #endregion

    public void OnDestroy()
    {
        UIManager.ins.AnySocialChanged -= UpdateSocialInfo;
    }

    public void UpdateSocialInfo()
    {
        userimageCanvasgroup.alpha = FB.IsLoggedIn ? 1 : 0;
        _fbUserNameText.enabled = FB.IsLoggedIn;

        if (FB.IsLoggedIn)
        {
            userimageCanvasgroup.alpha = 1;
            _fbUserNameText.enabled = true;


            // A locally stored avatar, if found, is shown at once; the callback of the request
            // below then sets the downloaded texture.
            var texture = WWWTextureLoader.Create().LoadLocalTextureByFBID(_settingAssistant.Facebook_ID);
            _fbUserNameText.text = _settingAssistant.FBPlayerData.name;
            if (texture != null)
            {
                _fbUserImage.texture = texture;
            }

            WWWTextureLoader.Create()
                .LoadFacebookAvatar(_settingAssistant.Facebook_ID, texture2D => { _fbUserImage.texture = texture2D; });


            _defaultUserImage.gameObject.SetActive(false);
        }
        else
        {
            _defaultUserImage.gameObject.SetActive(true);
        }
    }

    public void OpenGetGoldWindow()
    {
        // The gold market opens only when the connectivity check returns true.
        if (NoInternetConnection.CheckInternetStatusWithShowDialog())
        {
            ManagerLocator.Get<IDialogManager>().Open<GetCurrencyMarketDialog>();
        }
    }

    public void OpenUserProfileDialog()
    {
        _dialogManager.Open<UserProfileDialog>();
    }

    #region UpdateView METHODS

    public override void UpdateView()
    {
        // The settings and profile buttons are fully opaque and clickable only while
        // GarageSelectCarDialog is open; elsewhere they are faded and ignore clicks.
        if (_dialogManager.DialogIsOpened<GarageSelectCarDialog>())
        {
            settingsButtonCanvasGroup.alpha = 1.0f;
            settingsButtonCanvasGroup.blocksRaycasts = true;
            profileCanvasGroup.alpha = 1f;
            profileCanvasGroup.blocksRaycasts = true;
        }
        else
        {
            settingsButtonCanvasGroup.alpha = 0.4f;
            settingsButtonCanvasGroup.blocksRaycasts = false;
            profileCanvasGroup.alpha = 0.6f;
            profileCanvasGroup.blocksRaycasts = false;
        }

        // The last digit is "0", so a zero balance shows 0; larger values are grouped, e.g. 1234567
        // gives "1 234 567".
        _money.text = _settingAssistant.Money.ToString("### ### ### ##0");
        _gold.text = _settingAssistant.Gold.ToString("### ### ### ##0");
        _respect.text = _settingAssistant.Respect.ToString("### ### ### ##0");
        _levelText.text = string.Format("LEVEL {0}", GameManager.ins.GetCurrentLevel());
        // Shows total experience against the threshold for the next level, for example 450/600.
        // ExpView's bar shows progress within the current level instead.
        _expirience.text = string.Format("{0}/{1}", _settingAssistant.Experience, GameManager.ins.GetExpForNextLevel());
        ExpView();
    }

    #endregion

    public void OpenSettings()
    {
        // Settings opens only if no settings dialog is already open, so repeated taps don't stack
        // copies.
        if (ManagerLocator.Get<IDialogManager>().GetOpenedDialog<SettingsDialog>() == null)
            ManagerLocator.Get<IDialogManager>().Open<SettingsDialog>();
    }

    public void ExpView()
    {
        float prev_exp = GameManager.ins.GetPreviousLevelExp();
        float next_exp = GameManager.ins.GetExpForNextLevel() - prev_exp; // сколько опыта нужно для следующего
                                                                          // левела в этом левеле
        float cur_exp = _settingAssistant.Experience - prev_exp; // сколько опыта набрал за текущий левел

        // For example, a previous level at 400, the next at 600 and experience 450 give 50 / 200 =
        // 0.25 fill.
        _expSlider.fillAmount = cur_exp / next_exp;
    }
}
