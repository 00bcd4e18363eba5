/*
 * Drives the garage home screen. Each time it is enabled it spawns a car (the last one or the
 * current one) when the garage holds any, refreshes which buttons show, sorts cars by unlock level
 * and looks for a shop discount to advertise. Most other methods route to other dialogs or scenes
 * through the navigation and dialog managers, and they close this dialog where the new screen
 * replaces it.
 */
using System.Linq;
using Facebook.Unity;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GarageSelectCarDialog : BaseDialog
{
    [SerializeField]
    private Text carsCountText;
    [SerializeField]
    private GameObject _selectCarButtons;
    [SerializeField]
    private GameObject _TuningCars;
    [SerializeField]
    private GameObject _mapButton;
    [SerializeField]
    private GameObject _friendsButton;
    [SerializeField]
    private GameObject _photoButton;
    public GameObject promoButton;
    public GameObject discountIcon;
    public Text carDiscountPercent;
    public ShopCarData discountCar;

    protected override void OnOpen(params object[] param)
    {
        if (GarageCameraAnimations.ins != null)
        {
            GarageCameraAnimations.ins.camOrbit.enabled = true;
        }
        // The promo button stays visible until the settings flag records that the promo was shown.
        promoButton.SetActive(!AssistantLocator.Get<ISettingsAssistant>().LowridersPromoShowed);
        UIManager.ins.Changed();
        base.OnOpen(param);
    }

    public override void OnDialogClose()
    {
        UIManager.ins.Changed();
        base.OnDialogClose();
    }

    public override void UpdateView()
    {
        _friendsButton.SetActive(FB.IsLoggedIn);   
        var garageCars = CarManager.ins.GarageCars;
        // With an empty garage, the tuning, map, photo and car-switching controls are hidden.
        var hasCars = garageCars.Count > 0;

        _TuningCars.SetActive(hasCars);
        _mapButton.SetActive(hasCars);
        _photoButton.SetActive(hasCars);
        _selectCarButtons.SetActive(hasCars);

        // The counter is 1-based: selected index 2 of 5 cars reads "3/5", and an empty garage
        // reads "0/0".
        carsCountText.text = $"{(CarManager.ins.GarageCars.Count > 0 ? AssistantLocator.Get<ISettingsAssistant>().CurrentSlectedCarNumber + 1 : 0)}/{CarManager.ins.GarageCars.Count}";
    }

    void OnEnable ()
	{
        // The "SelectLastCar" navigation parameter picks which car is spawned.
        bool selectLastCar = ManagerLocator.Get<INavigationManager>().GetParam<bool>("SelectLastCar");
        var garageCars = CarManager.ins.GarageCars;
        if (garageCars.Count > 0)
        {
            if (selectLastCar)
            {
                CarManager.ins.SpawnLastGarageCar();
            }
            else
            {
                CarManager.ins.SpawnCurrentCarGarage();
            }
        }
        UpdateView();        
        CarManager.ins.SortCarsByUnlockLevels();
        FindDiscount();
        GameManager.ins.CheckLastLanunch();        
    }

	public void NextCar () {
        CarManager.ins.NextCarGarage();	
	}

	public void PreviousCar () {
        CarManager.ins.PreviousCarGarage();	
	}

	public void OpenPhotoDialog () {
		_dialogManager.CloseAllDialogs();
		_dialogManager.Open<PhotoDialog>();
    }

	public void OpenTuningDialog ()
	{
	    _dialogManager.Open<TuningDialog>();
	    this.Close();
	}

	public void OpenFriendsDialog ()
	{
	    // The friends dialog opens only when the connection check passes.
	    if (NoInternetConnection.CheckInternetStatusWithShowDialog(true))
	    { 
	        OpenFriendsDialogAfterCheckVersion();
	    }
    }

	public void OpenLowridersPromo()
    {
        _dialogManager.Open<LowridersPromoDialog>();
	}

	public void OpenFriendsDialogAfterCheckVersion()
    {
		_dialogManager.Open<FriendsDialog>();
		this.Close();
    }

    public void OpenCarShop()
    {
        ManagerLocator.Get<INavigationManager>().To("Autodealer").Go();
        _dialogManager.Open<CarShopDialog>();
        Close();
    }

    /// <summary>
    /// Passes the car chosen by FindDiscount both as a navigation parameter and as a dialog
    /// parameter.
    /// </summary>
    public void OpenDiscountCarShop()
    {
        ManagerLocator.Get<INavigationManager>().To("Autodealer")
        .WithParam("DiscountCar", discountCar.carID)
        .Go();
        _dialogManager.Open<CarShopDialog>(false, null, discountCar.carID);
        this.Close();
    }

    public void GoToMap()
    {
        _dialogManager.Open<MapDialog>();
    }

    /// <summary>
    /// Switches to the city scene in free-ride mode and closes the garage screen.
    /// </summary>
    public void OpenSelectLocationDialog()
    {
        ManagerLocator.Get<INavigationManager>().To("City")
            .WithParam("GAME_TYPE", GameTypes.FREE_RIDE)
            .Go();
        Close();
    }

    public void OpenFastDanceDialog()
    {
        Debug.Log("OpenFastDanceDialog");
    }

    /// <summary>
    /// Back returns to the main menu rather than just closing.
    /// </summary>
    public override void BackButtonActions()
    {
        Close();
        _dialogManager.Open<MainMenuDialog>();
    }

    /// <summary>
    /// Considers only shop cars whose unlock level is at or below the player's level and picks the
    /// one with the largest discount. OrderByDescending is stable, so with discounts 10, 25, 25 the
    /// first 25 in shop order wins. The label casts the value to int, so a fractional value would
    /// be truncated. When nothing qualifies, only the icon is hidden.
    /// </summary>
    public void FindDiscount()
    {
        int userLevel = GameManager.ins.GetCurrentLevel();

        var unlockedCars = CarManager.ins.shopCars.Where(f => f.UnlockLevel <= userLevel).ToList();
        if (unlockedCars != null && unlockedCars.Count > 0)
        {
            var discountedCars = unlockedCars.Where(f => f.Discount > 0).ToList();
            if (discountedCars != null && discountedCars.Count > 0)
            {
                discountCar = discountedCars.OrderByDescending(o => o.Discount).FirstOrDefault();

                if (discountCar != null)
                {
                    discountIcon.SetActive(true);
                    carDiscountPercent.text = $"{(int)discountCar.discount}%";
                }
            }
            else
            {
                discountIcon.SetActive(false);
            }
        }
        else
        {
            discountIcon.SetActive(false);
        }
    }
}
