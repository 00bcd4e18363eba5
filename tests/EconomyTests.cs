/*
 * Tests for the money side of the game that go through the same dialog handlers as a player would
 * and move simulated time forward. Hud boots the game and enters the garage; GoldMarket opens the
 * gold shop from it; SendPromo reuses an open promo dialog or opens one through the settings.
 * Purchases need FakeStore.MarkPaid before the buy and then a store report sent through
 * Program.Run. Tests that need the server's offers, codes or experience call StartServer before
 * Boot and wait with RunUntil.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Gold packs and the rewarded video, the not-enough notice, the exclusive car, promo codes,
/// experience and level-up, and the top HUD.
/// </summary>
public class EconomyTests : GameTest
{
    /// <summary>
    /// Starts the game and leaves the main menu for the garage, which brings up the HUD.
    /// </summary>
    private TopPanelDialog Hud()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.5f);
        return Opened<TopPanelDialog>();
    }

    private static string Label(Component dialog, string name)
    {
        // Finds the first Text child whose GameObject has the given name, and trims the HUD's
        // padding; First throws if no such label exists.
        return dialog.GetComponentsInChildren<Text>().First(t => t.name == name).text.Trim();
    }

    private GetCurrencyMarketDialog GoldMarket()
    {
        Hud().OpenGetGoldWindow();
        Run(0.2f);
        return Opened<GetCurrencyMarketDialog>();
    }

    /// <summary>
    /// Opens the promo codes from the HUD's settings, once the first 5 s in which no code is taken
    /// have passed, and sends the code.
    /// </summary>
    private PromocodesDialog SendPromo(string code)
    {
        // A second call in the same test reuses the open dialog without waiting again, so
        // OnlyOneCodeIsSentEveryFiveSeconds can time the gap between codes itself.
        var promo = Opened<PromocodesDialog>();
        if (promo == null)
        {
            Run(5f);
            Opened<TopPanelDialog>().OpenSettings();
            Opened<SettingsDialog>().OpenPromocodesDialog();
            promo = Opened<PromocodesDialog>();
        }
        // The code is put into the field through its text setter before the dialog sends it.
        promo.InputField.text = code;
        promo.ChehckPromo();
        return promo;
    }

    [Theory]
    [InlineData(true, 1150, "1 200")]
    [InlineData(false, 0, "50")]
    public void AGoldPackIsCreditedOnlyWhenThePurchaseIsPaid(bool paid, int gained, string hud)
    {
        // Paying credits 1150 gold, and the 50 starting gold becomes 1200, which the HUD displays
        // as "1 200"; without payment nothing changes and "50" stays.
        var market = GoldMarket();
        var pack = market.GetComponentsInChildren<GoldMarketItemView>().First(i => i.data.packID == "gold_pack_3");
        int gold = Player.Gold;
        Assert.Contains("_realCostText: $4.99", Program.ScreenText());

        if (paid)
        {
            // The pack is marked paid before BuyItem, so the store sees the purchase as paid when
            // it reports it.
            FakeStore.MarkPaid("gold_pack_3");
        }
        pack.BuyItem();
        // Only the store reports a purchase: the host cannot.
        Program.Run("tap GetCurrencyMarketDialog.PurchaseSucces gold_pack_3");
        Run(0.5f);

        Assert.Equal(gold + gained, Player.Gold);
        // A paid purchase also turns ads off, so adsIsActive is the opposite of paid.
        Assert.Equal(!paid, Player.adsIsActive);
        Assert.Equal(hud, Label(Opened<TopPanelDialog>(), "_gold"));
    }

    [Theory]
    [InlineData(ShowResult.Finished, 10)]
    [InlineData(ShowResult.Skipped, 0)]
    public void ARewardedVideoPaysOnlyWhenWatchedToTheEnd(ShowResult result, int gained)
    {
        var market = GoldMarket();
        int gold = Player.Gold;
        // try/finally puts the static result back even when ShowVideo or Run throws.
        Advertisement.nextResult = result;
        try
        {
            market.ShowVideo();
            Run(1.5f);
        }
        finally
        {
            Advertisement.nextResult = ShowResult.Finished;
        }

        Assert.Equal(gold + gained, Player.Gold);
    }

    [Theory]
    [InlineData("Buy", "Not enough gold", true)]
    [InlineData("BuyForMoney", "Not enough money", false)]
    public void LackingTheCurrencyShowsTheNoticeAndOnlyGoldLeadsToTheMarket(string buy, string notice, bool market)
    {
        // Offline, the bundled offer has ended: the HUD hides its badge, the dialog still opens.
        var hud = Hud();
        // With no server, the badge stays hidden at alpha 0.
        Assert.Equal(0f, hud.exclusiveCanvasGroup.alpha);
        hud.OpenExclusiveDialog();
        typeof(ExclusiveDialog).GetMethod(buy).Invoke(Opened<ExclusiveDialog>(), null);
        var dialog = Opened<NotEnoughDialog>();
        Assert.Contains(notice, Program.ScreenText());

        // From the gold notice this leads to the market; from the money notice it only closes the
        // notice.
        dialog.GoToGoldMarket();
        Run(0.2f);

        Assert.Null(Opened<NotEnoughDialog>());
        Assert.Equal(market, Opened<GetCurrencyMarketDialog>() != null);
    }

    [Theory]
    [InlineData("Buy", CurrencyItemID.GOLD_CURRENCY_ITEM_ID, 200)]
    [InlineData("BuyForMoney", CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 60000)]
    public void TheServersExclusiveCarCountsDownOnTheHudAndCanBeBought(string buy, CurrencyItemID currency, int cost)
    {
        // The server is started before Boot so that the exclusive offer loads, and the player gets
        // exactly the price in the chosen currency: 200 gold or 60000 money.
        StartServer();
        Boot();
        RunUntil(() => ExclusiveManager.ins.IsActiveExclusive());
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(currency, cost);
        Opened<MainMenuDialog>().OpenGarage();
        var hud = Opened<TopPanelDialog>();
        Assert.Equal(1f, hud.exclusiveCanvasGroup.alpha);
        // A newly loaded offer counts down from just under three days, in days, hours and minutes.
        Assert.StartsWith("2d 23:59:", hud.exclusiveCountdownTimer.text);
        int gold = Player.Gold, money = Player.Money;

        hud.OpenExclusiveDialog();
        typeof(ExclusiveDialog).GetMethod(buy).Invoke(Opened<ExclusiveDialog>(), null);
        Opened<AreYouSureDialog>().Yes();
        Run(0.2f);

        // Only the chosen currency goes down, by the full price; the other stays the same.
        Assert.Equal(currency == CurrencyItemID.GOLD_CURRENCY_ITEM_ID ? gold - cost : gold, Player.Gold);
        Assert.Equal(currency == CurrencyItemID.MONEY_CURRENCY_ITEM_ID ? money - cost : money, Player.Money);
        Assert.Contains(Player.GarageCars, c => c.carID == "Phantom");
        Assert.Contains("Purchase completed", Program.ScreenText());
        // The bought car joins the starting car, so the garage shows 2/2.
        Assert.Contains("carsCountText: 2/2", Program.ScreenText());
    }

    [Theory]
    [InlineData("MONEY5000", 5000, "5000 Money", "Starter")]
    [InlineData("FREECAR", 0, "new cool car - Bomber", "Starter Bomber")]
    public void APromoCodeGivesItsGood(string code, int money, string message, string garage)
    {
        StartServer();
        Hud();
        int before = Player.Money;

        // MONEY5000 adds 5000 money; FREECAR adds nothing to the balance but appends Bomber after
        // Starter in the garage.
        SendPromo(code);
        RunUntil(() => Opened<MessageDialog>() != null);

        Assert.Equal(before + money, Player.Money);
        Assert.Contains(message, Program.ScreenText());
        Assert.Equal(garage, string.Join(" ", Player.GarageCars.Select(c => c.carID)));
    }

    [Theory]
    [InlineData(4.5f, "Try later")]
    [InlineData(5.5f, "Wait")]
    public void OnlyOneCodeIsSentEveryFiveSeconds(float wait, string status)
    {
        Hud();
        // The first code opens the dialog and starts the gap, and the second is sent 4.5 s or 5.5
        // s later, which give the statuses "Try later" and "Wait".
        SendPromo("NOPE");
        Run(wait);

        Assert.Equal(status, SendPromo("MONEY5000").StatusText.text);
    }

    [Fact]
    public void AnExperiencePromoLevelsUpAndThenOffersTheLevelGift()
    {
        StartServer();
        Hud();

        // 20000 experience passes the 19968 threshold of level 1, so the player reaches level 2.
        SendPromo("EXP20000");
        RunUntil(() => Opened<MessageDialog>() != null);
        var levelUp = Opened<LevelUpDialog>();
        // Gives the level-up dialog time to show the new level before its text is checked.
        Run(1.6f);

        Assert.Equal(20000, Player.Experience);
        Assert.Equal(2, GameManager.ins.GetCurrentLevel());
        Assert.Equal("2", levelUp.levelText.text);
        Assert.Equal("LEVEL 2", Label(Opened<TopPanelDialog>(), "_levelText"));
        // Closing level-up is what brings up the level gift.
        levelUp.Close();
        Assert.Equal("New Level Gift", Opened<SelectGiftDialog>().titleText.text);
    }

    [Theory]
    [InlineData(0, 19968, false, false, false, false)]
    [InlineData(0, 19969, false, true, false, false)]
    [InlineData(19969, 19968, false, true, true, false)]
    [InlineData(459265, 19968, false, true, true, true)]
    [InlineData(459265, 19968, true, true, true, false)]
    [InlineData(2975233, 100, false, false, false, false)]
    public void PassingALevelOpensLevelUpWithTheRatingFromThreeAndTheGiftCarAtTwentyFive(int experience, int gained, bool giftTaken, bool levelUp, bool rateUs, bool gift)
    {
        Boot();
        // Worked thresholds: 19968 is the top of level 1, so 0+19968 does not level up and 0+19969
        // does; 19969+19968 = 39937 reaches level 3 and opens the rating; 459265+19968 = 479233
        // adds the gift car CherryPie unless it was already taken; 2975233+100 opens nothing.
        Player.Experience = experience;
        Player.HasGift25LvlCar = giftTaken;

        ManagerLocator.Get<ICreditsManager>().GiveReward(CurrencyItemID.EXPERIENCE, gained, false);

        Assert.Equal(experience + gained, Player.Experience);
        Assert.Equal(levelUp, Opened<LevelUpDialog>() != null);
        Assert.Equal(rateUs, Opened<RateUsDialog>() != null);
        Assert.Equal(gift, Player.GarageCars.Any(c => c.carID == "CherryPie"));
    }

    [Fact]
    public void BackToTheMenuAndToTheGarageAgainKeepsOneHud()
    {
        Hud();

        // Going back to the menu and into the garage a second time must not create a second HUD.
        Opened<GarageSelectCarDialog>().BackButtonActions();
        Opened<MainMenuDialog>().OpenGarage();
        Run(0.2f);

        Assert.Single(Object.FindObjectsOfType<TopPanelDialog>());
    }

    [Fact]
    public void TheHudShowsTheBalancesAndLevelAndStaysOverEveryMenu()
    {
        var hud = Hud();
        // 1214567 is added to the 20000 starting money, giving 1234567, which is displayed as "1
        // 234 567".
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 1214567);
        // 9984 experience is half of level 1's 19968, so the level stays 1.
        ManagerLocator.Get<ICreditsManager>().GiveReward(CurrencyItemID.EXPERIENCE, 9984, false);

        Assert.Equal("1 234 567", Label(hud, "_money"));
        Assert.Equal("50", Label(hud, "_gold"));
        Assert.Equal("LEVEL 1", Label(hud, "_levelText"));
        Assert.Equal("9984/19968", Label(hud, "_expirience"));
        Assert.Equal(1f, hud.settingsButtonCanvasGroup.alpha);

        Opened<GarageSelectCarDialog>().OpenSelectLocationDialog();
        RunUntil(() => SceneManager.GetActiveScene().name == "City");
        Run(0.2f);

        Assert.Same(hud, Opened<TopPanelDialog>());
        // The same HUD object stays in the City, where the settings button is dimmed to 0.4.
        Assert.Equal(0.4f, hud.settingsButtonCanvasGroup.alpha);
    }

    [Fact]
    public void SigningInShowsTheNameAndTheCachedAvatarOnTheHud()
    {
        // The sign-in identity is read from these variables, so they are set before Boot.
        System.Environment.SetEnvironmentVariable("FB_USER_ID", "fan1");
        System.Environment.SetEnvironmentVariable("FB_USER_NAME", "Fan One");
        Boot();
        // The avatar file is written after Boot under the player ID, so sign-in finds a cached
        // 50-pixel image instead of loading one.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/fan1.jpg", new Texture2D(50, 50).EncodeToPNG());

        Opened<MainMenuDialog>().LoginToFB();
        RunUntil(() => Opened<TopPanelDialog>() != null);
        var hud = Opened<TopPanelDialog>();

        Assert.Equal("Fan One", Label(hud, "_fbUserNameText"));
        Assert.Equal(50, hud.GetComponentInChildren<RawImage>().texture.width);
    }
}
