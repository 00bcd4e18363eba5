/*
 * Each test boots against the server that the constructor starts. The tests check that the car
 * catalogue is downloaded and cached encrypted, that promo codes pay or are refused, that a cloud
 * save uploads and restores the profile, and that the online search returns another player's
 * hopping record.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The requests the game sends, answered by the game server stand-in.
/// </summary>
public class ServerTests : GameTest
{
    public ServerTests()
    {
        StartServer();
    }

    [Fact]
    public void StartLoadsTheCatalogueFromTheServerAndCachesIt()
    {
        Boot();

        // Waits for the server's 15 discount to reach the Cruiser, since the catalogue arrives
        // after boot.
        RunUntil(() => CarManager.ins.shopCars.First(c => c.carID == "Cruiser").Discount == 15);
        var cache = Path.Combine(Application.persistentDataPath, "GameDataResources", "ShopCarsV3.json");
        // The cache is stored encrypted, so AES.Decrypt is needed to read its JSON.
        Assert.Contains("\"discount\":15", Assets.Scripts.Common.AES.Decrypt(File.ReadAllText(cache)));
    }

    [Fact]
    public void AKnownPromoCodeGivesItsRewardAndAnUnknownOneIsExpired()
    {
        Boot();
        // Five seconds let the start-up requests finish before the promo dialog is used.
        Run(5f);
        Opened<MainMenuDialog>().OpenSettings();
        Opened<SettingsDialog>().OpenPromocodesDialog();
        var promo = Opened<PromocodesDialog>();
        int gold = Player.Gold;

        promo.InputField.text = "GOLD100";
        promo.ChehckPromo();
        RunUntil(() => Opened<MessageDialog>() != null);
        Assert.Equal(gold + 100, Player.Gold);

        Run(5.5f);
        promo.InputField.text = "NOPE";
        promo.ChehckPromo();
        RunUntil(() => promo.StatusText.text.StartsWith("Promocode Expired"));
        // The unknown code leaves gold where the first code put it.
        Assert.Equal(gold + 100, Player.Gold);
    }

    [Fact]
    public void ACloudSaveUploadedThenDownloadedRestoresTheProfile()
    {
        Boot();
        SignIn("p1", "Player One");
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);
        int money = Player.Money;
        bool? uploaded = null;
        SyncManager.ins.UploadCloudUserData(ok => uploaded = ok);
        RunUntil(() => uploaded != null);

        // Taking the 777 back makes the download's restore visible in the money.
        ManagerLocator.Get<ICreditsManager>().TakeCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);
        bool? downloaded = null;
        SyncManager.ins.DownloadCloudUserData(ok => downloaded = ok);
        RunUntil(() => downloaded != null);
        // The download only fetches the data; SaveDownloadedData is what writes it into the player
        // profile.
        SyncManager.ins.SaveDownloadedData();

        Assert.True(uploaded);
        Assert.True(downloaded);
        Assert.Equal(money, Player.Money);
    }

    [Fact]
    public void TheOpponentSearchFindsAnotherPlayersHoppingRecord()
    {
        Boot();
        RivalPostsHops(15f);

        SignIn("me", "Me");
        var data = GameEventsManager.ins.locationsdata.First(l => l.locationID == "1");
        // Opens the event dialog directly with location 1's data, without going through the map.
        Dialogs.Open<SelectEventDialog>(false, null, data, true).PlayOnlineHopping();
        RunUntil(() => Opened<OnlineHoppingBetDialog>() != null);

        Assert.Equal("Rival", GameEventsManager.ins.onlineOpponentData.Username);
        Assert.Equal(new[] { 15f }, GameEventsManager.ins.onlineOpponentData.lastHoppingData.HoppingSeconds1);
    }
}
