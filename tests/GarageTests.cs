/*
 * Tests for the garage hub, its gift cards, photo mode and the car dealer, driven through dialog
 * handlers or by "tap" commands to Program.Run and checked against player data, the spawned car
 * and the screen text. OpenHub boots and enters the garage; Hub only enters, so a test can change
 * Player data between Boot and the garage. OpenShop opens the dealer and steps forward a given
 * number of cars. Field reads private dialog fields through reflection, so the tests depend on
 * those field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The garage hub, the gift cards, photo mode and the dealership.
/// </summary>
public class GarageTests : GameTest
{
    private static T Field<T>(object script, string name)
    {
        // GetField returns null for a missing name, and GetValue then throws; a field of another
        // type fails at the cast.
        return (T)script.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(script);
    }

    private GarageSelectCarDialog OpenHub()
    {
        Boot();
        return Hub();
    }

    private GarageSelectCarDialog Hub()
    {
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.5f);
        return Opened<GarageSelectCarDialog>();
    }

    private CarShopDialog OpenShop(int nextTaps)
    {
        OpenHub().OpenCarShop();
        Run(0.5f);
        for (int i = 0; i < nextTaps; i++)
        {
            Opened<CarShopDialog>().NextCar();
        }
        return Opened<CarShopDialog>();
    }

    private static CarData Owned(string carID)
    {
        // A minimal owned car: its GarageID is the car ID with "_1" and its paint list is empty.
        return new CarData { carID = carID, GarageID = carID + "_1", tuning = new CarTuningData { paintParams = new List<CarPaintParam>() } };
    }

    [Theory]
    [InlineData("NextCar", 1, "Cruiser")]
    [InlineData("PreviousCar", 2, "Bomber")]
    public void SwitchingCarsSpawnsTheNextOwnedCarAndSavesTheChoice(string handler, int index, string carID)
    {
        Boot();
        // The garage starts at index 0, so NextCar moves to 1 (Cruiser) and PreviousCar wraps
        // around to 2 (Bomber); the counter is index+1 of 3.
        Player.GarageCars = new List<CarData> { Owned("Starter"), Owned("Cruiser"), Owned("Bomber") };
        Opened<MainMenuDialog>().OpenGarage();

        Program.Run("tap GarageSelectCarDialog." + handler);
        Run(0.2f);

        Assert.Equal(index, Player.CurrentSlectedCarNumber);
        Assert.Equal(carID + "_1", CarManager.ins.currentCarData.GarageID);
        Assert.StartsWith(carID, CarManager.ins.lastSpawnedCar.name);
        // The displayed car is spawned with its handbrake on.
        Assert.True(CarManager.ins.lastSpawnedCar.GetComponent<EVP.VehicleController>().isEnabledHandbrake);
        Assert.Contains("carsCountText: " + (index + 1) + "/3", Program.ScreenText());
    }

    [Fact]
    public void AnEmptyGarageShowsTheBuyArrowInsteadOfTheCarButtons()
    {
        Boot();
        Player.GarageCars = new List<CarData>();
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.2f);

        var view = UnityEngine.Object.FindObjectOfType<GarageView>();
        Assert.True(view.arrowGoToBuyCar.activeSelf);
        Assert.False(view.buttonsSelectCar.activeSelf);
        // With no cars, the tuning entry is hidden as well, which is read from the private
        // _TuningCars field.
        Assert.False(Field<GameObject>(Opened<GarageSelectCarDialog>(), "_TuningCars").activeSelf);
        Assert.Contains("carsCountText: 0/0", Program.ScreenText());
    }

    [Theory]
    [InlineData("OpenTuningDialog", typeof(TuningDialog), "Garage")]
    [InlineData("GoToMap", typeof(MapDialog), "Garage")]
    [InlineData("OpenPhotoDialog", typeof(PhotoDialog), "Garage")]
    [InlineData("OpenFriendsDialog", typeof(FriendsDialog), "Garage")]
    [InlineData("OpenCarShop", typeof(CarShopDialog), "Autodealer")]
    [InlineData("BackButtonActions", typeof(MainMenuDialog), "Garage")]
    public void HubButtonsOpenTheirScreens(string handler, Type dialog, string scene)
    {
        OpenHub();

        // The tap command goes through the same handler name as the button; only the car shop
        // loads another scene, Autodealer.
        Program.Run("tap GarageSelectCarDialog." + handler);
        Run(0.5f);

        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        // Each open dialog is listed in the screen text under a line "== " followed by its type
        // name.
        Assert.Contains("== " + dialog.Name, Program.ScreenText());
    }

    [Fact]
    public void FriendsNeedTheNetwork()
    {
        var hub = OpenHub();
        // The network is cut only after the hub is open, so only the friends button sees it.
        Offline();
        hub.OpenFriendsDialog();

        Assert.NotNull(Opened<NoInternetConnectionDialog>());
        Assert.Null(Opened<FriendsDialog>());
    }

    [Theory]
    [InlineData(1, "10%", "Cruiser")]
    [InlineData(5, "20%", "Classic")]
    public void TheBadgeShowsTheBestUnlockedDiscountAndOpensTheShopOnIt(int level, string percent, string carName)
    {
        Boot();
        // Experience is set one point above the threshold of the level below, which is the least
        // needed to reach that level: level 5 uses levelsExp[4]+1.
        Player.Experience = level > 1 ? GameManager.ins.levelsExp[level - 1] + 1 : 0;
        var hub = Hub();
        // Level 1 unlocks 10% off the Cruiser, and level 5 unlocks 20% off the Classic.
        Assert.Contains("carDiscountPercent: " + percent, Program.ScreenText());

        hub.OpenDiscountCarShop();
        Run(0.5f);

        Assert.Contains("_carName: " + carName, Program.ScreenText());
        Assert.Equal(carName, CarManager.ins.currentCarData.carID);
    }

    [Fact]
    public void TheDailyBonusCardGivesOneRewardAndLocksTheOthers()
    {
        OpenHub();
        var gift = Opened<SelectGiftDialog>();
        Assert.Equal("Daily bonus", gift.titleText.text);
        Assert.Equal(1, Player.PlayDaysCount);
        int money = Player.Money, gold = Player.Gold, exp = Player.Experience;

        // The second tap comes after a card was already picked, and must give nothing.
        gift.cards[0].OnPointerClick(new PointerEventData(EventSystem.current));
        gift.cards[1].OnPointerClick(new PointerEventData(EventSystem.current));
        Run(1f);

        int amount = int.Parse(gift.cards[0].amountText.text);
        var gains = new[] { Player.Money - money, Player.Gold - gold, Player.Experience - exp };
        // Exactly one balance changes, and by the amount written on the chosen card.
        Assert.Equal(new[] { amount }, gains.Where(g => g != 0));
        int kind = Array.FindIndex(gains, g => g != 0);
        // Money prizes are whole thousands up to 5000, gold prizes at most 10, and experience
        // prizes between 500 and 999.
        Assert.True(kind == 0 ? amount % 1000 == 0 && amount <= 5000 : kind == 1 ? amount <= 10 : amount >= 500 && amount <= 999);
        Assert.Equal("", gift.cards[1].amountText.text);
        Assert.True(gift.closeButton.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(23, false)]
    [InlineData(25, true)]
    public void TheDailyBonusWaitsADay(int hoursAgo, bool offered)
    {
        Boot();
        // The bonus comes back after a full day: 23 hours since the last launch is too soon, and
        // 25 is enough.
        Player.LastLaunchTime = DateTime.Now.AddHours(-hoursAgo);

        Hub();

        Assert.Equal(offered, Opened<SelectGiftDialog>() != null);
        Assert.Equal(offered ? 1 : 0, Player.PlayDaysCount);
    }

    [Fact]
    public void PhotoModeShowsOnePanelAndBackRestoresTheHub()
    {
        OpenHub().OpenPhotoDialog();
        var photo = Opened<PhotoDialog>();
        Func<IEnumerable<bool>> shown = () => new[] { "_showPanelsPanel", "_liftingPanel", "_jumpingPanel" }.Select(p => Field<GameObject>(photo, p).activeSelf);
        Assert.Equal(new[] { true, false, false }, shown());

        photo.ShowJumping();
        Assert.Equal(new[] { false, false, true }, shown());
        // Photo mode may slow time, so the back button must put timeScale back to 1.
        Time.timeScale = 0.3f;
        photo.BackButtonActions();
        Run(0.2f);

        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Opened<PhotoDialog>());
        Assert.NotNull(Opened<GarageSelectCarDialog>());
    }

    [Theory]
    [InlineData(1, "Cruiser", "2/4", "135", true)]
    [InlineData(2, "Bomber", "3/4", "400", false)]
    [InlineData(4, "Starter", "1/4", "50", true)]
    public void TheDealerShowsEachCarWithItsPriceAndLock(int nextTaps, string carName, string counter, string goldPrice, bool buyable)
    {
        // The dealer has four cars and starts on Starter: 1 tap shows Cruiser at 135 gold, 2 taps
        // the locked Bomber at 400, and 4 taps wrap around to Starter at 50.
        var shop = OpenShop(nextTaps);

        var screen = Program.ScreenText();
        Assert.Contains("_carName: " + carName, screen);
        Assert.Contains("_carCounterText: " + counter, screen);
        Assert.Contains("_newCostWithDiscount: " + goldPrice, screen);
        Assert.Equal(buyable, Field<GameObject>(shop, "_carBuyPanel").activeSelf);
        Assert.Equal(!buyable, Field<GameObject>(shop, "_carLockPanel").activeSelf);
        // Cars on display in the dealer do not take driving input.
        Assert.False(CarManager.ins.lastSpawnedCar.GetComponent<EVP.VehicleStandardInput>().enabled);
    }

    [Theory]
    [InlineData("BuyCarForGold", 135, 0)]
    [InlineData("BuyCarForMoney", 0, 15000)]
    public void BuyingACarPutsItInTheGarageAndSelectsIt(string handler, int gold, int money)
    {
        OpenShop(1);
        // The balances are set after the shop opens, with room for Cruiser at 135 gold or 15000
        // money.
        Player.Gold = 200;
        Player.Money = 20000;

        Program.Run("tap CarShopDialog." + handler);
        Opened<AreYouSureDialog>().Yes();
        Run(0.5f);

        // Only the chosen currency is charged: 200-135 = 65 gold with 20000 money, or 200 gold
        // with 20000-15000 = 5000 money.
        Assert.Equal(new[] { 200 - gold, 20000 - money }, new[] { Player.Gold, Player.Money });
        // The new car takes the second garage slot, after Starter.
        Assert.StartsWith("Cruiser_", Player.GarageCars[1].GarageID);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.Equal("Cruiser", CarManager.ins.currentCarData.carID);
        var screen = Program.ScreenText();
        Assert.Contains("carsCountText: 2/2", screen);
        Assert.Contains("_text: Purchase completed", screen);
    }

    [Theory]
    [InlineData("BuyCarForGold", "Not enough gold")]
    [InlineData("BuyCarForMoney", "Not enough money")]
    public void ACarTooDearIsNotSold(string handler, string message)
    {
        OpenShop(1);
        // Each balance is one below Cruiser's price, so both ways of paying fall short.
        Player.Gold = 134;
        Player.Money = 14999;

        Program.Run("tap CarShopDialog." + handler);
        // The shortfall shows up only after the purchase is confirmed, and nothing is charged.
        Opened<AreYouSureDialog>().Yes();

        Assert.Contains(message, Opened<NotEnoughDialog>().GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Single(Player.GarageCars);
        Assert.Equal(new[] { 134, 14999 }, new[] { Player.Gold, Player.Money });
    }

    [Theory]
    [InlineData(30, true)]
    [InlineData(29, false)]
    public void GoldUnlocksALevelLockedCar(int gold, bool unlocked)
    {
        // Unlocking Bomber costs 30 gold: with 30 the player confirms and is left with 0, and with
        // 29 no confirmation appears and the not-enough notice opens instead.
        var shop = OpenShop(2);
        Player.Gold = gold;

        shop.UnlockSelectedCarForGold();
        if (unlocked)
        {
            Opened<AreYouSureDialog>().Yes();
        }

        Assert.Equal(unlocked, Player.IsOpenedCar("Bomber"));
        Assert.Equal(unlocked ? 0 : gold, Player.Gold);
        Assert.Equal(unlocked, Field<GameObject>(shop, "_carBuyPanel").activeSelf);
        Assert.Equal(!unlocked, Opened<NotEnoughDialog>() != null);
    }

    [Theory]
    [InlineData("Phantom", true)]
    [InlineData("NoSuchCar", false)]
    public void AGrantedCarJoinsTheGarageEvenOutsideTheCatalogue(string carID, bool given)
    {
        OpenHub();
        bool called = false;

        // Phantom is given even though the dealer never showed it; an unknown ID adds nothing,
        // never runs the callback and leaves the selection at 0.
        CarManager.ins.GiveCarById(carID, () => called = true);

        Assert.Equal(given, called);
        Assert.Equal(given ? new[] { "Starter", carID } : new[] { "Starter" }, Player.GarageCars.Select(c => c.carID));
        Assert.Equal(given ? 1 : 0, Player.CurrentSlectedCarNumber);
        Assert.Equal(given, CarManager.ins.lastSpawnedCar != null && CarManager.ins.lastSpawnedCar.name.StartsWith(carID));
    }
}
