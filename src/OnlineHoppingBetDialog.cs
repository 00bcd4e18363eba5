/*
 * Sets up an online hopping bet and starts the event when the player can pay. OnOpen takes the bet
 * range from the selected event's location and starts the slider at the minimum. Both profile
 * panels are left blank. TryMakeBet charges the bet, lowers Respect and loads the event scene with
 * IS_ONLINE true. Unlike the offline dialog, this one picks no bot and leaves onlineOpponentData
 * as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class OnlineHoppingBetDialog : BasePopUpDialog
{
    public Text minText;
    public Text maxText;
    public Text currentBet;
    public Slider betSlider;

    public ProfilePanelView userProfileView;
    public ProfilePanelView opponentProfileView;

    private ISettingsAssistant _settingAssistant;

    public void Awake()
    {
    	_settingAssistant = AssistantLocator.Get<ISettingsAssistant>();
    	_dialogManager = ManagerLocator.Get<IDialogManager>();
    }

    protected override void OnOpen(params object[] param)
    {
		LocationData locData = GameEventsManager.ins.selectedEvent.locationData;

		minText.text = locData.HoppingMinBet.ToString();
		maxText.text = locData.HoppingMaxBet.ToString();
		betSlider.minValue = locData.HoppingMinBet;
		betSlider.maxValue = locData.HoppingMaxBet;
		betSlider.value = locData.HoppingMinBet;

		UpdateView();
		SetOnlineOponent();

		base.OnOpen(param);
    }

    public override void UpdateView()
    {
        userProfileView.UpdateSocialInfo(null, string.Empty);
    }

    /// <summary>
    /// Both arguments are blank, the same values used for the player's own panel.
    /// </summary>
    public void SetOnlineOponent()
	{
		// The opponent panel is marked as the hopping opponent, so it shows the online rival found.
		opponentProfileView.UpdateSocialInfo(null, string.Empty);
	}

    public void OnChangeBet(float val)
    {
    	// Mathf.RoundToInt rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
    	GameEventsManager.ins.CurrentBet = Mathf.RoundToInt(val);
    	currentBet.text = GameEventsManager.ins.CurrentBet.ToString();
    }

    public void TryMakeBet()
    {
		// The check uses the raw slider value, but the charge uses the int cast: 800.9 is checked
		// as 800.9 and 800 is taken.
		if (_settingAssistant.Money >= betSlider.value)
		{
			ManagerLocator.Get<ICreditsManager>().TakeCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, (int)betSlider.value);
			GameEventsManager.ins.CurrentBet = (int)betSlider.value;

			AssistantLocator.Get<ISettingsAssistant> ().Respect--;
			// IS_ONLINE true is the only navigation parameter that differs from the offline bet.
			ManagerLocator.Get<INavigationManager>().To("EventScene")
				.WithParam(NavigationParameters.GAME_TYPE, GameTypes.HOPPING).WithParam(NavigationParameters.IS_ONLINE, true).Go();
			Close();
		}else{
			// When money is short, nothing is charged.
			_dialogManager.Open<NotEnoughDialog>(false, null, "MONEY_CURRENCY_ITEM_ID");
		}
    }

    public void PlayHopping()
    {
    	TryMakeBet();
    }
}
