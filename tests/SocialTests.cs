/*
 * Drives the game through sign-in, sharing, friends, ratings and cloud saves, then checks what the
 * screens and the player state show. Each test boots the game, most of them after starting a local
 * server, signs in through the helper and reaches the cloud menu through the top panel and the
 * profile. Some tests steer sign-in and saving through environment variables, so the per-test
 * cleanup must reset them before the next test runs. Messages are read from the first text of the
 * message dialog once it opens.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sign-in and account link, sharing, friends and ratings, the cloud save menu and the profile.
/// </summary>
public class SocialTests : GameTest
{
    /// <summary>
    /// Clears the variables the tests set, so an email or a cloud game version never leaks into the
    /// next test; the base cleanup runs last.
    /// </summary>
    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("FB_USER_EMAIL", null);
        Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);
        base.Dispose();
    }

    /// <summary>
    /// Signs in and puts this game in the account's cloud save, as the autosync after a purchase does.
    /// </summary>
    private void SignInWithACloudSave(string id, string name)
    {
        SignIn(id, name);
        SyncManager.ins.Autosync();
        // Waits until the first sync has finished, so the server holds a save before the caller
        // goes on; without this wait the cloud could still be empty.
        RunUntil(() => !Player.isFirstSync);
    }

    /// <summary>
    /// Opens the cloud save menu from the top panel through the profile, and returns only once the
    /// menu is open and no loading view remains, so its cloud data has arrived. The top panel must
    /// already be open, as it is after sign-in or after opening the garage.
    /// </summary>
    private CloudDataDialog OpenCloudMenu()
    {
        Opened<TopPanelDialog>().OpenUserProfileDialog();
        Opened<UserProfileDialog>().OpenCloudSavesMenu();
        RunUntil(() => Opened<CloudDataDialog>() != null && Opened<LoadingView>() == null);
        return Opened<CloudDataDialog>();
    }

    private static string Message()
    {
        RunUntil(() => Opened<MessageDialog>() != null);
        // Waits for a message dialog and returns the text of its first Text child, which the tests
        // treat as the message body.
        return Opened<MessageDialog>().GetComponentsInChildren<Text>().First().text;
    }

    [Fact]
    public void SigningInLinksTheAccountAndLoggingOutClearsTheNickname()
    {
        StartServer();
        Boot();
        // The email is set after boot but before sign-in, and the test expects it to land in the
        // player data.
        Environment.SetEnvironmentVariable("FB_USER_EMAIL", "ann@example.org");

        SignIn("p1", "Ann");

        Assert.NotNull(Opened<GarageSelectCarDialog>());
        Assert.Equal("p1", Player.Facebook_ID);
        Assert.Equal("ann@example.org", Player.FBPlayerData.email);
        Assert.Equal("Ann", ManagerLocator.Get<ISettingsManager>().Get<string>("FBNAME"));
        // The first-sync flag stays set until the first autosync completes, which is what the
        // cloud helper waits for.
        Assert.True(Player.isFirstSync);
        Opened<TopPanelDialog>().OpenSettings();
        Opened<SettingsDialog>().FacebookLogout();
        // Logging out from settings leaves the nickname as an empty string and ends the session.
        Assert.Equal(string.Empty, Player.nickname);
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void WithNoAccountOnTheDeviceTheSignInLeavesThePlayerInTheMenu()
    {
        Boot();

        Opened<MainMenuDialog>().LoginToFB();
        Run(1f);

        Assert.NotNull(Opened<MainMenuDialog>());
        // With no server and no account on the device the id may be null, so null is read as
        // empty.
        Assert.Equal(string.Empty, Player.Facebook_ID ?? string.Empty);
    }

    [Theory]
    [InlineData("1.0", 777)]
    [InlineData("2.0", 0)]
    public void SigningInFromTheProfileOnANewDeviceRestoresTheCloudSaveUnlessItsGameVersionIsNewer(string cloudVersion, int restored)
    {
        StartServer();
        Boot();
        // The version set here is carried by the save this autosync makes, and it is cleared
        // before the second device signs in.
        Environment.SetEnvironmentVariable("UNITY_APP_VERSION", cloudVersion);
        SignIn("p1", "Ann");
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);
        SyncManager.ins.Autosync();
        RunUntil(() => !Player.isFirstSync);
        int money = Player.Money;
        Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);

        NewDevice("second");
        Opened<MainMenuDialog>().OpenGarage();
        OpenCloudMenu();

        Assert.Equal("Ann", Player.nickname);
        // Worked example: the second device starts without the 777 given on the first, so it holds
        // money - 777. Restoring the "1.0" save adds the 777 back. A "2.0" save is newer than the
        // device and is left alone, so money - 777 remains.
        Assert.Equal(money - 777 + restored, Player.Money);
    }

    [Fact]
    public void ADownloadThatFailsAtTheFirstSyncLeavesTheCloudSaveAsItWas()
    {
        StartServer();
        // Seeds the server with a save file the game cannot parse, under the id used to sign in.
        string save = Path.Combine(Server.DataFolder, "saves", "p1.json");
        Directory.CreateDirectory(Path.GetDirectoryName(save));
        File.WriteAllText(save, "a save this game cannot read");
        Boot();
        SignIn("p1", "Ann");

        SyncManager.ins.Autosync();
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Waits two seconds of wall-clock time, because a failing download leaves no state to wait
        // on.
        RunUntil(() => clock.Elapsed.TotalSeconds > 2);

        // The failed download at the first sync must not push this device's game over the
        // unreadable save.
        Assert.Equal("a save this game cannot read", File.ReadAllText(save));
    }

    [Fact]
    public void ASignedInPlayerStaysSignedInAfterARestartAndSyncs()
    {
        StartServer();
        Boot();
        SignInWithACloudSave("p1", "Ann");
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);

        Restart();

        // After the restart the connect button stays hidden because the sign-in persisted. The
        // sync must then bring the cloud money up to the device money, which includes the 777
        // given after the first sync.
        Assert.False(Opened<MainMenuDialog>().connectButton.gameObject.activeSelf);
        RunUntil(() => SyncManager.ins.simpleUserDataCloud.money == Player.Money);
    }

    [Fact]
    public void TheResultScreenSharesTheScoreAndAScreenshot()
    {
        Boot();
        // Gives the share a user id without a full sign-in.
        Environment.SetEnvironmentVariable("FB_USER_ID", "p1");
        var win = Dialogs.Open<WinDialog>(false, null, new DanceResult(120, 50, 60, 30));
        // Android calls are recorded for the whole run, so this count lets the asserts look only
        // at the calls the share makes.
        int calls = AndroidJavaObject.calls.Count;

        win.ShareGame();
        win.GetComponent<ShareGameButton>().OnPointerClick(null);
        Run(0.2f);

        // Sharing asks for the publish permission. The tap saves exactly one PNG screenshot, opens
        // the Android share chooser and starts exactly one activity.
        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
        var sent = AndroidJavaObject.calls.Skip(calls).Select(c => c.ToString()).ToList();
        Assert.Contains("android.content.Intent.createChooser(android.content.Intent, Share Via)", sent);
        Assert.Single(sent, c => c.EndsWith("startActivity(java.lang.Object)"));
    }

    [Fact]
    public void ASecondTapDuringAScreenshotSharesOnce()
    {
        Boot();
        var share = Dialogs.Open<WinDialog>(false, null, new DanceResult(1, 1, 1, 1)).GetComponent<ShareGameButton>();
        int calls = AndroidJavaObject.calls.Count;

        // Two taps before the screenshot is done must still start only one share activity.
        share.OnPointerClick(null);
        share.OnPointerClick(null);
        Run(0.2f);

        Assert.Single(AndroidJavaObject.calls.Skip(calls), c => c.method == "startActivity");
    }

    [Theory]
    [InlineData(4, "4.0")]
    [InlineData(9, "5.0")]
    public void FriendsShowsAnotherPlayersCarAndTakesARating(int rate, string shown)
    {
        StartServer();
        Boot();
        // The first player signs in and syncs so the server has a car to show; the second device
        // then signs in as another player, who sees that car among friends.
        SignInWithACloudSave("p2", "Bob");
        NewDevice("p1");
        SignIn("p1", "Ann");

        Opened<GarageSelectCarDialog>().OpenFriendsDialog();
        var friends = Opened<FriendsDialog>();
        RunUntil(() => friends.ratePanel.activeSelf);
        Assert.Equal("Bob", friends.playerNameText.text);
        friends.RateSelectedCar(rate);
        // Waits until the rating count reads one, which shows the rating was taken.
        RunUntil(() => friends.ratesCountText.text == "1");

        // A rating of 4 shows "4.0" and a rating of 9 shows "5.0", so the shown rating tops out at
        // five.
        Assert.Equal(shown, friends.ratingText.text);
    }

    [Fact]
    public void ANewAccountOpensAnEmptyCloudMenuAndUploadsThisGame()
    {
        StartServer();
        Boot();
        SignIn("p1", "Ann");

        var cloud = OpenCloudMenu();
        // With no cloud save the menu shows zero cars. Upload sends at once, while TryUpload in a
        // later test asks first.
        Assert.Equal("0", cloud.cloudData.carsCountText.text);
        cloud.Upload();

        Assert.Equal("Game uploaded to the cloud.", Message());
    }

    [Fact]
    public void DownloadInANewAccountsCloudMenuAsksAndRestoresNothing()
    {
        StartServer();
        Boot();
        SignIn("p1", "Ann");
        var cloud = OpenCloudMenu();
        int money = Player.Money;

        cloud.TryDownload();
        // Even an empty cloud save asks for confirmation and reports a download, yet the money
        // stays as it was.
        Opened<AreYouSureDialog>().Yes();

        Assert.Equal("Cloud save downloaded.", Message());
        Assert.Equal(money, Player.Money);
    }

    [Fact]
    public void TheCloudMenuUploadsThisGameOnceConfirmed()
    {
        StartServer();
        Boot();
        SignInWithACloudSave("p1", "Ann");
        var cloud = OpenCloudMenu();
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);

        cloud.TryUpload();
        Opened<AreYouSureDialog>().Yes();

        Assert.Equal("Game uploaded to the cloud.", Message());
        // The cloud money must equal the device money, including the 777 given after the menu had
        // already opened.
        Assert.Equal(Player.Money, SyncManager.ins.simpleUserDataCloud.money);
    }

    [Theory]
    [InlineData("1.0", "Cloud save downloaded.", 0)]
    [InlineData("2.0", " Game version on the device is outdated, please update the game!", 777)]
    public void TheCloudSaveIsRestoredUnlessItsGameVersionIsNewer(string cloudVersion, string message, int kept)
    {
        StartServer();
        Boot();
        Environment.SetEnvironmentVariable("UNITY_APP_VERSION", cloudVersion);
        SignInWithACloudSave("p1", "Ann");
        Environment.SetEnvironmentVariable("UNITY_APP_VERSION", null);
        var cloud = OpenCloudMenu();
        int money = Player.Money;
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);

        cloud.TryDownload();
        // The confirmation only appears in some cases, so Yes is pressed only when it is open.
        if (Opened<AreYouSureDialog>() != null) Opened<AreYouSureDialog>().Yes();

        Assert.Equal(message, Message());
        // Worked example: money is read before the 777 is given. Restoring a "1.0" save drops the
        // 777, leaving money. A "2.0" save is refused with the outdated message, leaving money +
        // 777.
        Assert.Equal(money + kept, Player.Money);
    }

    [Fact]
    public void AFailedUploadSaysSo()
    {
        StartServer();
        Boot();
        SignInWithACloudSave("p1", "Ann");
        var cloud = OpenCloudMenu();
        // Stopping the server after the menu has loaded makes the next upload fail; the menu must
        // stay open behind the error message.
        Server.Stop();

        cloud.Upload();

        Assert.Equal("Could not upload your game.", Message());
        Assert.NotNull(Opened<CloudDataDialog>());
    }

    [Fact]
    public void TheProfileShowsThePlayersStatistics()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        // 90061 seconds is one day (86400) plus 3661 seconds, so the profile shows 1 day and 01:01
        // in hours and minutes, with the leftover second dropped.
        Player.TotalTimeInGame = 90061;
        Player.HoppingWinsCount = 3;
        Player.DanceCount = 2;

        Opened<TopPanelDialog>().OpenUserProfileDialog();

        string screen = Program.ScreenText();
        Assert.Contains("Total Play Time : 1 Day(s) - 01:01", screen);
        Assert.Contains("Hopping wins count: 3</color>", screen);
        Assert.Contains("Dance count: 2</color>", screen);
    }

    [Fact]
    public void TheBotBetShowsYouAgainstTheBot()
    {
        Boot();
        var location = GameEventsManager.ins.locationsdata.First(l => l.locationID == "1");

        Dialogs.Open<SelectEventDialog>(false, null, location, true).PlayHopping();

        var bot = BotsManager.ins.GetBotInfo(GameEventsManager.ins.hoppingOponentID);
        string screen = Program.ScreenText();
        Assert.Contains("_fbUserNameText: YOU", screen);
        // The bot is looked up through the opponent id the events manager picked, and its name is
        // shown localised.
        Assert.Contains("_fbUserNameText: " + Lean.Localization.LeanLocalization.GetTranslationText(bot.Name), screen);
    }

    [Fact]
    public void TheOnlineBetShowsThePlayerAgainstTheRivalWithTheCachedAvatar()
    {
        StartServer();
        Boot();
        RivalPostsHops(15f);
        // An 8 by 8 picture is saved under the same id the sign-in then uses. The width of 8 in
        // the last assert shows that the bet dialog took the avatar from this cached file.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "me.jpg"), new Texture2D(8, 8).EncodeToPNG());
        SignIn("me", "Me");

        var location = GameEventsManager.ins.locationsdata.First(l => l.locationID == "1");
        Dialogs.Open<SelectEventDialog>(false, null, location, true).PlayOnlineHopping();
        RunUntil(() => Opened<OnlineHoppingBetDialog>() != null);

        string screen = Program.ScreenText();
        Assert.Contains("_fbUserNameText: Me", screen);
        Assert.Contains("_fbUserNameText: Rival", screen);
        Assert.Contains(Opened<OnlineHoppingBetDialog>().userProfileView.GetComponentsInChildren<RawImage>(), i => i.texture != null && i.texture.width == 8);
    }
}
