/*
 * Drives the location event menu: OnOpen receives the LocationData, stores it in
 * GameEventsManager's selected event and fills the card, after which each event button closes this
 * dialog and opens that event's next dialog. The online path first checks connectivity and a
 * Facebook session, then asks the server for an opponent while FindingUserDialog is shown, and
 * continues only if that dialog is still open when the answer arrives. Locked locations show an
 * overlay and can be bought with gold after a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Facebook.Unity;
using Lean.Localization;

/// <summary>
/// Меню с выбором события на локации
/// </summary>
public class SelectEventDialog : BasePopUpDialog
{
	//Кнопки выбора события.
    public Button danceButton, photoButton, hoppingButton, onlineHoppingButton;
	public Text MoneyMultiplerText, ExpMultiplerText, nameLocationText;
	public RawImage locationImage;
	public LocationData data;
	/// <summary>
	/// Оверлей с надписью, что данная локация закрыта.
	/// </summary>
	public GameObject lockPanel;
	public Text unlockLevelText;//Текст с информацией с какого левла доступна локация.
    public Toggle theSameCar;
	public Text locationCostText;
	/// <summary>
	/// Buttons are wired once here, so each press calls its handler once per click; an ad point is
	/// also triggered each time the component starts.
	/// </summary>
	public void Start()
	{
		//Инитмся автоматом при начале работы.
		danceButton.onClick.AddListener(PlayDance);
		photoButton.onClick.AddListener(PlayPhoto);
		hoppingButton.onClick.AddListener(PlayHopping);
        onlineHoppingButton.onClick.AddListener(PlayOnlineHopping);
        GameAdsProvider.ins.PointShowAds();

    }

    public void PlayOnlineHopping()
    {
        // With no network a notice opens and nothing else happens; otherwise a missing or
        // uninitialised Facebook session sends the player through login, with FindingUsers passed
        // as the callback.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _dialogManager.Open<NoInternetConnectionDialog>();
        }
        else
        {
            if (FB.IsLoggedIn && FB.IsInitialized)
            {
                FindingUsers();
            }
            else
            {
                SocialManager.ins.FacebookLogin(() => FindingUsers());
                return;
            }
        }
    }

    public void FindingUsers()
    {
        _dialogManager.Open<FindingUserDialog>();
        // The request body is JSON with a single CarID entry: the current car's carID when the
        // toggle is on, otherwise the literal "Random".
        var request = new PhpRequest<OpponentHoppingData>(new PhpClient(), "Hopping/FixGetOpponent", string.Empty).WithTokenAndNickname();
        var requestData = new Dictionary<string, string>();
        if (theSameCar.isOn)
        {
            requestData.Add("CarID", CarManager.ins.currentCarData.carID);
        }
        else
        {
            requestData.Add("CarID", "Random");
        }
        request.AddBytesData(new NewtonSoftSerializer().Serialize(requestData));
        request.Execute();
        request.WhenSuccess += data =>
        {
            // If the player closed FindingUserDialog while waiting, this check fails and the found
            // opponent is dropped without starting the match.
            if (_dialogManager.DialogIsOpened<FindingUserDialog>())
            {
                GameEventsManager.ins.onlineOpponentData = data;
                _dialogManager.Close<FindingUserDialog>();
                StartOnlineHopping();
            }
        };
        request.WhenError += () => {
            _dialogManager.Close<FindingUserDialog>();
            _dialogManager.Open<MessageDialog>(false, null, "Users could not be found");
        };
    }

    /// <summary>
    /// Открыта ли данная локация у игрока?
    /// </summary>
    public bool IsOpenedLocation()
    {
        // A location counts as open when it was bought earlier or is reached by level, e.g.
        // levelForOpen 5 is open at level 5 and up even if never bought.
        return AssistantLocator.Get<ISettingsAssistant>().IsOpenedLocation(data.locationID) || GameManager.ins.GetCurrentLevel() >= data.levelForOpen;
    }

    public void StartOnlineHopping()
    {
        Close();
        ManagerLocator
            .Get<IDialogManager>()
            .Open<OnlineHoppingBetDialog>();
    }
    /// <summary>
    /// Старт события танец на деньги.
    /// </summary>
    public void PlayDance()
    {
        Close();
        ManagerLocator
            .Get<IDialogManager>()
            .Open<DanceSelectControlDialog>();

     }
    /// <summary>
    /// Старт события фото.
    /// </summary>
    public void PlayPhoto()
	{
	}
    /// <summary>
    /// Старт события круиз.
    /// </summary>
    public void PlayHopping()
    {
        Close();
        ManagerLocator
            .Get<IDialogManager>()
            .Open<HoppingBetDialog>();
    }

    protected override void OnOpen(params object[] param)
    {
        // param[0] must be the LocationData; it is saved in the shared selected event before
        // UpdateView so the dialogs opened later read the same location.
        data = param[0] as LocationData;
		GameEventsManager.ins.selectedEvent.locationData = data;
		UpdateView();
		base.OnOpen(param);
    }

    public override void UpdateView()
    {
		lockPanel.SetActive(!IsOpenedLocation());
		if (!IsOpenedLocation())
		{
			locationCostText.text = data.goldCost.ToString();
		}
		unlockLevelText.text = string.Format("<color=#FF4858FF> {0} </color> LEVEL", data.levelForOpen);
		locationImage.texture = data.GetImagePreview();
		nameLocationText.text = data.locationName;
		ExpMultiplerText.text = string.Format("x{0}", data.locationMultiplerExperience);
		MoneyMultiplerText.text = string.Format("x{0}", data.locationMultiplerMoney);
        base.UpdateView();
    }

	/// <summary>
	/// Разблокировать локацию за золото.
	/// </summary>
	public void UnlockSelectedLocationForGold()
	{
		Action unlockLocation =
			() =>
			{
				als.SetOpenedLocation(data.locationID);
				ManagerLocator.Get<ICreditsManager>().TakeCurrency("GOLD_CURRENCY_ITEM_ID", data.goldCost);
				UpdateView();
			};

		// Gold equal to the cost counts as enough; the purchase itself runs only if the player
		// confirms, marking the location opened, taking the gold and redrawing so the lock overlay
		// hides.
		if (als.Gold >= data.goldCost)
		{
			_dialogManager
				.Open<AreYouSureDialog>(false, null,
					LeanLocalization.GetTranslationText("are_you_sure_unlock_location"), unlockLocation);
		}
		else
		{
			_dialogManager.Open<NotEnoughDialog>(false, null, "GOLD_CURRENCY_ITEM_ID");
		}
	}

}
