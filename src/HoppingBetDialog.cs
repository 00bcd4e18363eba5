/*
 * Sets up an offline hopping bet against a random bot and starts the event when the player can
 * pay. OnOpen takes the bet range from the selected event's location, starts the slider at the
 * minimum and picks a bot whose id is stored as the hopping opponent. Slider moves keep
 * GameEventsManager.CurrentBet in step. TryMakeBet charges the bet, lowers Respect and loads the
 * event scene with IS_ONLINE false.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Lean.Localization;

public class HoppingBetDialog : BasePopUpDialog
{
    public Text minText;
    public Text maxText;
    public Text currentBet;
    public Slider betSlider;

    public ProfilePanelView userProfileView;
    public ProfilePanelView opponentProfileView;

    private ISettingsAssistant _settingAssistant;

    /// <summary>
    /// Clears any online opponent left from an earlier match, since this dialog starts an offline
    /// game.
    /// </summary>
    public void Awake()
    {
    	_settingAssistant = AssistantLocator.Get<ISettingsAssistant>();
    	_dialogManager = ManagerLocator.Get<IDialogManager>();
        GameEventsManager.ins.onlineOpponentData = null;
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
		GetRandomOponent();



		base.OnOpen(param);
    }

    public override void UpdateView()
    {
        userProfileView.UpdateSocialInfo(null, string.Empty);
    }

    public void GetRandomOponent()
	{
		BotCustomParams opponent = BotsManager.ins.GetRandomBotInfo();

		GameEventsManager.ins.hoppingOponentID = opponent.id;
		Sprite opponentAvatar = BotsManager.ins.GetBotAvatar(opponent.id.ToString());

		opponentProfileView.UpdateSocialInfo(opponentAvatar, LeanLocalization.GetTranslationText(opponent.Name));
	}

    public void OnChangeBet(float val)
    {
    	// Mathf.RoundToInt rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
    	GameEventsManager.ins.CurrentBet = Mathf.RoundToInt(val);
    	currentBet.text = GameEventsManager.ins.CurrentBet.ToString();
    }

    public void TryMakeBet()
    {
		// The check uses the raw slider value, while the charge and stored bet use the int cast: a
		// value of 1500.6 is checked as 1500.6 and charges 1500.
		if (_settingAssistant.Money >= betSlider.value)
		{
			AssistantLocator.Get<ISettingsAssistant> ().Respect--;
			ManagerLocator.Get<ICreditsManager>().TakeCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, (int)betSlider.value);
			GameEventsManager.ins.CurrentBet = (int)betSlider.value;

			// Money, Respect and the bet are all settled before the scene change, and the dialog
			// closes afterwards.
			ManagerLocator.Get<INavigationManager>().To("EventScene")
				.WithParam(NavigationParameters.GAME_TYPE, GameTypes.HOPPING).WithParam(NavigationParameters.IS_ONLINE, false).Go();
			Close();
		}else{
			// When money is short, nothing is charged and NotEnoughDialog is opened with the
			// currency id as a string.
			_dialogManager.Open<NotEnoughDialog>(false, null, "MONEY_CURRENCY_ITEM_ID");
		}
    }

    public void PlayHopping()
    {
    	TryMakeBet();
    }
}
