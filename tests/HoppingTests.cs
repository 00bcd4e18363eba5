/*
 * Drives the hopping flow through the game's own dialogs. It opens the map from the menu or
 * garage, picks a location, chooses its event, bets and plays a best-of-three match. The helpers
 * chain in that order, OpenMap, Item, BetOnHopping and PlayMatch, and every test boots the game
 * first so that Opened<> can find the dialogs. PlayMatch writes fixed peak heights into both car
 * controllers each simulated second. The round winners, and so the player's money, respect and win
 * and loss counts, therefore follow from the height table alone.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The map, a location's events, hopping bets, the match scene and the best-of-three hopping match.
/// </summary>
public class HoppingTests : GameTest
{
    private static void OpenMap()
    {
        // The map is reached only through the garage's GoToMap, so from the main menu the garage
        // is opened first; if the garage is already showing, this step is skipped.
        if (Opened<MainMenuDialog>() != null)
        {
            Opened<MainMenuDialog>().OpenGarage();
        }
        Opened<GarageSelectCarDialog>().GoToMap();
        // The short run lets the map dialog spawn its location items before Item searches the
        // scene for them.
        Run(0.2f);
    }

    private static MapDialogLocationItem Item(string id)
    {
        // First throws when no item has this id, so the map must already be open.
        return UnityEngine.Object.FindObjectsOfType<MapDialogLocationItem>().First(i => i.locationData.locationID == id);
    }

    /// <summary>
    /// Taps the first location on the map, then its hopping event, and bets what the slider shows.
    /// </summary>
    private static void BetOnHopping(string bet = null)
    {
        OpenMap();
        Item("1").PlayLocation();
        Opened<SelectEventDialog>().PlayHopping();
        // With no bet the slider keeps its default, which is the 100 minimum: a player holding
        // exactly 100 money can play and ends with 0.
        if (bet != null)
        {
            Program.Run("set HoppingBetDialog.betSlider " + bet);
        }
        Program.Run("tap HoppingBetDialog.PlayHopping");
        // Half a second lets the bet be charged and the switch to the event scene begin.
        Run(0.5f);
    }

    /// <summary>
    /// Plays rounds until the match is decided; the physics is not simulated, so the peak heights
    /// of each round (player, opponent) are what the cars' sensors would have measured.
    /// </summary>
    private static GameplayHoppingDialog PlayMatch(params int[] heights)
    {
        var match = Opened<GameplayHoppingDialog>();
        // Wins plus losses rise by exactly one when a match ends, so this target stops the loop on
        // either outcome.
        int decided = Player.HoppingWinsCount + Player.HoppingLoseCount + 1;
        // The 120-second cap keeps a match that never ends from hanging the test.
        for (int second = 0; second < 120 && Player.HoppingWinsCount + Player.HoppingLoseCount < decided; second++)
        {
            Run(1f);
            // Hop data is recorded only while the round clock reads between 0 and 20.
            if (match.timeToEndRound > 0 && match.timeToEndRound < 20)
            {
                match.RecordHoppData();
            }
            // round counts from 1, so round 1 reads heights[0] and heights[1] and round 2 reads
            // heights[2] and heights[3]. A two-round match needs four entries and a three-round
            // match needs six, or the index runs out of range.
            CarManager.ins.PlayerCarController.fixedMaxDistance = heights[2 * match.round - 2];
            CarManager.ins.OpponentCarController.fixedMaxDistance = heights[2 * match.round - 1];
        }
        return match;
    }

    [Theory]
    [InlineData("1", false)]
    [InlineData("2", true)]
    public void ALocationOnTheMapOpensItsEventsOpenOrLocked(string id, bool locked)
    {
        Boot();
        OpenMap();
        // An open map turns the garage camera off.
        Assert.False(MainCameraController.ins.camera.enabled);
        Assert.Equal(locked, Item(id).lockPanel.activeSelf);

        Item(id).PlayLocation();
        Run(0.2f);

        var events = Opened<SelectEventDialog>();
        // Same checks identity: the dialog holds the very location object the events manager
        // selected, not a copy.
        Assert.Same(events.data, GameEventsManager.ins.selectedEvent.locationData);
        Assert.Equal(id, events.data.locationID);
        Assert.Equal(locked, events.lockPanel.activeSelf);
        Assert.Contains("nameLocationText: " + events.data.locationName, Program.ScreenText());
    }

    [Fact]
    public void FreeRideOnTheMapGoesStraightToTheCity()
    {
        Boot();
        OpenMap();

        Item("FreeRide").PlayLocation();
        RunUntil(() => SceneManager.GetActiveScene().name == "City");
        Run(0.2f);

        Assert.Equal(GameTypes.FREE_RIDE, GameSceneController.ins.gameType);
        // A free-ride location skips the event list entirely.
        Assert.Null(Opened<SelectEventDialog>());
    }

    [Theory]
    [InlineData("PlayHopping", typeof(HoppingBetDialog), "minText: 100")]
    [InlineData("PlayDance", typeof(DanceSelectControlDialog), "")]
    public void AnEventOfTheLocationOpensItsSetUp(string handler, Type dialog, string shown)
    {
        Boot();
        OpenMap();
        Item("1").PlayLocation();

        // Program.Run taps the button by dialog and handler name, so each InlineData row picks a
        // different event.
        Program.Run("tap SelectEventDialog." + handler);
        Run(0.2f);

        Assert.Null(Opened<SelectEventDialog>());
        Assert.Contains("== " + dialog.Name, Program.ScreenText());
        Assert.Contains(shown, Program.ScreenText());
    }

    [Theory]
    [InlineData(50, true)]
    [InlineData(49, false)]
    public void GoldUnlocksALockedLocationOnlyWhenThereIsEnough(int gold, bool unlocked)
    {
        Boot();
        OpenMap();
        // 50 gold is just enough and 49 is not; after a successful unlock the gold ends at 0, so
        // the price is exactly 50.
        Player.Gold = gold;
        Item("2").PlayLocation();

        Opened<SelectEventDialog>().UnlockSelectedLocationForGold();
        Program.Run("tap AreYouSureDialog.Yes");
        Run(0.2f);

        Assert.Equal(unlocked, Player.IsOpenedLocation("2"));
        Assert.Equal(unlocked ? 0 : gold, Player.Gold);
        Assert.Equal(!unlocked, Opened<SelectEventDialog>().lockPanel.activeSelf);
        Assert.Equal(!unlocked, Opened<NotEnoughDialog>() != null);
    }

    [Fact]
    public void AnOpponentSearchWithNoRecordsSaysNoUsersWereFound()
    {
        StartServer();
        // The signed-in user id comes from this variable, and the server has no hopping records,
        // so the search finds nobody.
        Environment.SetEnvironmentVariable("FB_USER_ID", "me");
        Boot();
        OpenMap();
        Item("1").PlayLocation();

        Opened<SelectEventDialog>().PlayOnlineHopping();
        RunUntil(() => Opened<MessageDialog>() != null);

        Assert.Null(Opened<FindingUserDialog>());
        Assert.Null(Opened<OnlineHoppingBetDialog>());
        Assert.Contains("Users could not be found", Program.ScreenText());
    }

    [Theory]
    [InlineData(100, true)]
    [InlineData(99, false)]
    public void ABetNeedsTheMoneyAndCostsARespectPoint(int money, bool played)
    {
        Boot();
        // 100 covers the default bet exactly; with 99 the player stays in the garage, and money
        // and respect are left unchanged.
        Player.Money = money;

        BetOnHopping();

        Assert.Equal(played ? 0 : money, Player.Money);
        // Placing a bet costs one respect point at once, before any round is played.
        Assert.Equal(played ? -1 : 0, Player.Respect);
        Assert.Equal(played ? "EventScene" : "Garage", SceneManager.GetActiveScene().name);
        Assert.Equal(!played, Opened<NotEnoughDialog>() != null);
    }

    [Fact]
    public void ABotMatchSetsUpBothCarsAtTheLocationUnderAStaticCamera()
    {
        Boot();
        BetOnHopping("500");
        RunUntil(() => Opened<GameplayHoppingDialog>() != null);
        // Six simulated seconds give both cars, the camera and the match dialog time to be set up.
        Run(6f);

        var location = GameSceneController.ins.currentLocation;
        var bot = BotsManager.ins.GetBotInfo(GameEventsManager.ins.hoppingOponentID);
        Assert.Equal(500, GameEventsManager.ins.CurrentBet);
        Assert.False(Opened<GameplayHoppingDialog>().isOnline);
        Assert.Equal("1(Clone)", location.name);
        Assert.StartsWith("Starter", CarManager.ins.PlayerCarController.name);
        // The opponent car's object name starts with the car id from the bot's data.
        Assert.StartsWith(bot.carData.carID, CarManager.ins.OpponentCarController.name);
        Assert.True(CarManager.ins.OpponentCarController.isBot);
        Assert.False(MainCameraManager.ins.cameraOrbit.enabled);
        Assert.Contains("opponentNameText: " + Lean.Localization.LeanLocalization.GetTranslationText(bot.Name), Program.ScreenText());
    }

    [Fact]
    public void WinningTwoRoundsPaysTwiceTheBetAndSendsTheRecordToTheServer()
    {
        StartServer();
        Boot();
        SignIn("me", "Me");
        BetOnHopping("500");

        // Round 1 is 30 against 10 and round 2 is 40 against 20, so the player wins both and the
        // match ends after two rounds.
        var match = PlayMatch(30, 10, 40, 20);

        Assert.Equal(2, match.roundsResults.Count);
        Assert.Equal(1, Player.HoppingWinsCount);
        Assert.Equal(1, Player.Respect);
        // 20000 starting money, minus the 500 bet, plus a 1000 payout, which is twice the bet.
        Assert.Equal(20000 - 500 + 1000, Player.Money);
        Assert.Equal(100, Player.Experience);
        Assert.NotEmpty(Player.LastHopping.HoppingSeconds2);
        RunUntil(() => File.Exists(Path.Combine(Server.DataFolder, "hopping.json")));
        // The server keeps one property per record, and the record sent by the game sits under its
        // Data key.
        var sent = JObject.Parse(File.ReadAllText(Path.Combine(Server.DataFolder, "hopping.json"))).PropertyValues().Single()["Data"];
        Assert.Equal("Starter", (string)sent["CarID"]);
        Assert.Equal(Player.LastHopping.HoppingSeconds1, sent["HoppingSeconds1"].ToObject<float[]>());
    }

    [Theory]
    [InlineData(new[] { 10, 10, 0, 0 }, 2, true)]
    [InlineData(new[] { 5, 9, 9, 5, 7, 8 }, 3, false)]
    [InlineData(new[] { 1, 2, 3, 4 }, 2, false)]
    public void TheMatchGoesToWhoeverFirstWinsTwoRoundsAndTiesGoToThePlayer(int[] heights, int rounds, bool won)
    {
        Boot();
        BetOnHopping();

        var match = PlayMatch(heights);

        Assert.Equal(rounds, match.roundsResults.Count);
        Assert.Equal(won ? 1 : 0, Player.HoppingWinsCount);
        Assert.Equal(won ? 0 : 1, Player.HoppingLoseCount);
        // With the default 100 bet a win nets +100 and a loss costs the 100; respect ends at +1 or
        // stays at the -1 charged for the bet.
        Assert.Equal(won ? 20100 : 19900, Player.Money);
        Assert.Equal(won ? 1 : -1, Player.Respect);
        Assert.Equal("Starter", Player.LastHopping.CarID);
    }

    [Fact]
    public void AnOnlineOpponentReplaysItsRecordedHops()
    {
        StartServer();
        Boot();
        // In the search test, the arguments show up as the rival's round-1 hop seconds, here 15
        // and 10.
        RivalPostsHops(15f, 10f);
        Environment.SetEnvironmentVariable("FB_USER_ID", "me");
        var saved = new LastHoppingData();
        saved.HoppingSeconds3.Add(5f);
        saved.PushDownSeconds3.Add(4f);
        // One round-3 hop saved in the player's own record; by round 2 the opponent's round-3
        // lists hold these same values.
        Player.LastHopping = saved;
        OpenMap();
        Item("1").PlayLocation();

        Opened<SelectEventDialog>().PlayOnlineHopping();
        RunUntil(() => Opened<OnlineHoppingBetDialog>() != null);
        Program.Run("tap OnlineHoppingBetDialog.PlayHopping");
        RunUntil(() => Opened<GameplayHoppingDialog>() != null);
        var match = Opened<GameplayHoppingDialog>();
        // After 22 seconds of round 1, both recorded hops at 15 and 10 have been replayed, and the
        // round clock has fallen below 10.
        Run(22f);

        Assert.True(match.isOnline);
        Assert.True(CarManager.ins.OpponentCarController.isOnlineOpponent);
        // The online bet took 100 of the 20000 starting money.
        Assert.Equal(19900, Player.Money);
        Assert.Contains("opponentNameText: Rival", Program.ScreenText());
        Assert.InRange(match.timeToEndRound, 0f, 10f);
        Assert.Equal(2, match.opponentHopCounter);
        // Waits until round 2 is under way before the opponent's round-3 data is checked.
        RunUntil(() => match.round == 2 && match.timeToEndRound > 1f && match.timeToEndRound < 20f);
        Assert.Equal(new[] { 5f }, match.opponentHoppingData.lastHoppingData.HoppingSeconds3);
        Assert.Equal(new[] { 4f }, match.opponentHoppingData.lastHoppingData.PushDownSeconds3);
    }
}
