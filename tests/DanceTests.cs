/*
 * Tests for the dance events and the free city ride that drive the game through its own dialog
 * handlers and move simulated time forward with Run and Play. SetUpDance walks from the main menu
 * through the map to location 1, picks the control mode by name, chooses the track "Lowdown" and
 * sets the play time. Dance then starts the event and waits for the wanted gameplay dialog in
 * EventScene. Several tests change the static Advertisement.nextResult, so Dispose puts it back to
 * Finished.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The dance events (set-up, the beat dance, the repeat-the-moves mode, results, pause) and the
/// free ride in the city.
/// </summary>
public class DanceTests : GameTest
{
    public override void Dispose()
    {
        // nextResult is static, so a Skipped value set by the ad test would otherwise carry over
        // into the next test.
        Advertisement.nextResult = ShowResult.Finished;
        base.Dispose();
    }

    /// <summary>
    /// Steps game time (no server waits) until done.
    /// </summary>
    private static void Play(Func<bool> done, float maxSeconds = 120)
    {
        // done is checked before every step, so a condition that is already true costs no time;
        // after maxSeconds of stepped time the loop stops instead of hanging.
        for (float t = 0; !done() && t < maxSeconds; t += FRAME)
        {
            Run(FRAME);
        }
        // Turns a timeout into a failed test rather than letting the caller go on with a null
        // dialog or item.
        Assert.True(done());
    }

    /// <summary>
    /// Map → location 1 → dance → the mode → game music → the track's row → the play time.
    /// </summary>
    private MusicPlayerDialog SetUpDance(string mode, float playTime)
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        Opened<GarageSelectCarDialog>().GoToMap();
        // The wait lets the map's location items exist before FindObjectsOfType looks for them;
        // First throws if location "1" is not found.
        Run(0.2f);
        Object.FindObjectsOfType<MapDialogLocationItem>().First(i => i.locationData != null && i.locationData.locationID == "1").PlayLocation();
        Opened<SelectEventDialog>().PlayDance();
        // The handler name is built from mode, so "Show" calls SelectShowDance, "Classic"
        // SelectClassicDance and "Renewal" SelectRenewalDance; an unknown mode makes GetMethod
        // return null and Invoke throw.
        typeof(DanceSelectControlDialog).GetMethod("Select" + mode + "Dance").Invoke(Opened<DanceSelectControlDialog>(), null);
        Opened<SelectMusicCategoryDialog>().SelectGameMusic();
        Run(0.2f);
        // The track row is matched by the text of its first child Text, then clicked with no event
        // data.
        Object.FindObjectsOfType<MusicPlayerListElement>().First(r => r.GetComponentInChildren<Text>().text == "Lowdown").OnPointerClick(null);
        var player = Opened<MusicPlayerDialog>();
        // The play time is set before PlayDance reads it;
        // ThePlayTimeStaysBetweenTheMinimumAndTheTrackLength shows how out-of-range values are
        // changed.
        player.OnChangePlayTime(playTime);
        return player;
    }

    private T Dance<T>(string mode, float playTime = 40) where T : BaseDialog
    {
        SetUpDance(mode, playTime).PlayDance();
        // Both the scene name and the dialog must match before the wait ends, with Play's default
        // limit of 120 s.
        Play(() => SceneManager.GetActiveScene().name == "EventScene" && Opened<T>() != null);
        return Opened<T>();
    }

    private static void TapSpawnedShowItems(GameplayDanceDialog dance, int count)
    {
        for (int i = 0; i < count; i++)
        {
            ShowDanceItem item = null;
            // The lambda assigns item as it searches, so once Play returns, item holds the first
            // busy item whose CanvasGroup still blocks raycasts.
            Play(() => (item = dance.danceShowItems.FirstOrDefault(s => s.isBusy && s.GetComponent<CanvasGroup>().blocksRaycasts)) != null);
            item.OnPointerClick(null);
        }
    }

    [Fact]
    public void ADanceIsSetUpWithItsModeTrackAndLengthThenStartsInTheEventScene()
    {
        var player = SetUpDance("Show", 40);

        Assert.Equal(DanceControl.SHOW, GameEventsManager.ins.selectedEvent.danceControll);
        // The game-music list is expected in exactly this order.
        Assert.Equal(new[] { "Cruising", "Hydraulics", "Lowdown" }, player.loadedMusicLIstScroll._scrollListData);
        // A play time of 40 s is displayed as minutes and seconds, "0:40".
        Assert.Equal("PLAY TIME: 0:40", player.curPlayTimeText.text);
        player.PlayDance();
        Play(() => Opened<GameplayDanceDialog>() != null);
        // The info dialog for the selected event is opened only so its game-type label can be read
        // from the screen text.
        Dialogs.Open<EventInfoDialog>(false, null, GameEventsManager.ins.selectedEvent.eventUID);
        Assert.Contains("gameTypeNameText: DANCING", Program.ScreenText());
        Assert.Equal("EventScene", SceneManager.GetActiveScene().name);
        Assert.Equal(GameTypes.DANCING, GameSceneController.ins.gameType);
        Assert.Equal(40f, GameEventsManager.ins.curPlayTime);
    }

    [Theory]
    [InlineData(29, 74)]
    [InlineData(30, 30)]
    [InlineData(74, 74)]
    [InlineData(75, 74)]
    public void ThePlayTimeStaysBetweenTheMinimumAndTheTrackLength(float chosen, float kept)
    {
        // Worked cases: 29 s, just under the minimum, becomes the full 74 s rather than 30; 30 and
        // 74 are kept; 75 drops to 74.
        SetUpDance("Show", chosen);

        Assert.Equal(kept, GameEventsManager.ins.curPlayTime);
    }

    [Fact]
    public void AManuallyPickedSongStartsTheDanceToo()
    {
        Boot();
        // The location is set directly instead of going through the map, which is all the
        // manual-music path needs.
        GameEventsManager.ins.selectedEvent.locationData = GameEventsManager.ins.locationsdata.First(l => l.locationID == "1");
        Dialogs.Open<DanceSelectControlDialog>().SelectShowDance();
        Opened<SelectMusicCategoryDialog>().SelectMusicManual();

        Opened<SelectMusicManuallyDialog>().PlayGame();
        Play(() => Opened<GameplayDanceDialog>() != null);

        // With a hand-picked song no play time is chosen, so the dance runs for minPlayTime.
        Assert.Equal(GameEventsManager.ins.minPlayTime, GameEventsManager.ins.curPlayTime);
    }

    [Theory]
    [InlineData(40, 0, 500, 50)]
    [InlineData(74, 1, 1000, 100)]
    public void AShowDanceScoresHitsAndEndsWithItsRewards(float playTime, int gold, int money, int experience)
    {
        // The play time decides the reward tier: 40 s gives no gold, 500 money and 50 experience,
        // while 74 s gives 1 gold, 1000 money and 100 experience; respect is 1 in both.
        var dance = Dance<GameplayDanceDialog>("Show", playTime);
        dance.StartDance();

        TapSpawnedShowItems(dance, 3);
        Play(() => Opened<WinDialog>() != null);

        var win = Opened<WinDialog>();
        // Three hits at 5 points each, with the multiplier still at 1, give a score of 15.
        Assert.Equal("15", win.scoreText.text);
        Assert.Equal(3, dance.hitsCount);
        var rewards = GameEventsManager.ins.selectedEvent.rewards.ToDictionary(r => r.itemID, r => (int)r.amount);
        // A reward list with no gold entry is read as 0 gold.
        Assert.Equal(gold, rewards.ContainsKey(CurrencyItemID.GOLD_CURRENCY_ITEM_ID) ? rewards[CurrencyItemID.GOLD_CURRENCY_ITEM_ID] : 0);
        Assert.Equal(money, rewards[CurrencyItemID.MONEY_CURRENCY_ITEM_ID]);
        Assert.Equal(experience, rewards[CurrencyItemID.EXPERIENCE]);
        Assert.Equal(1, rewards[CurrencyItemID.RESPECT]);
        Assert.Contains("amountText: " + money, Program.ScreenText());
    }

    [Theory]
    [InlineData(9, 45)]
    [InlineData(10, 100)]
    [InlineData(50, 1250)]
    public void EveryTenStraightHitsRaiseTheMultiplierUpToFiveAndAMissBanksTheScore(int hits, int score)
    {
        // Worked numbers, with 5 points a hit and a multiplier of 1 plus one for every ten
        // straight hits, capped at 5: 9 hits give 45×1 = 45, 10 hits 50×2 = 100, and 50 hits 250×5
        // = 1250.
        var dance = Dance<GameplayDanceDialog>("Show", 74);
        dance.StartDance();

        TapSpawnedShowItems(dance, hits);
        // Once tapping stops, the next item is missed, and the test waits for that miss to bank
        // temporaryScore and reset it to 0.
        Play(() => dance.temporaryScore == 0);

        Assert.Equal(score, (int)dance.score);
    }

    [Theory]
    [InlineData(true, 0.4f, 1, "100%")]
    [InlineData(true, 0.3f, 1, "77%")]
    [InlineData(false, 0.4f, 0, "")]
    public void AClassicDanceHitsWhenTheFallingMoveIsPressedNearTheMiddleWithThatAccuracy(bool rightMove, float pressAfter, int hits, string accuracy)
    {
        var dance = Dance<GameplayDanceDialog>("Classic");
        dance.StartDance();
        // The press delay is counted from the moment the first move spawns.
        Play(() => dance.SpawnedButtonsArray.Count > 0);
        // The right move pressed 0.4 s after spawning scores 100% accuracy; at 0.3 s it scores
        // 77%; a wrong move scores no hit and leaves the accuracy text empty.
        Run(pressAfter);

        var falling = dance.SpawnedButtonsArray[0].move;
        // Comparing (b.move == falling) with rightMove picks the matching button when rightMove is
        // true and any other button when it is false.
        dance.GetComponentsInChildren<ClassicDanceMoveButton>().First(b => (b.move == falling) == rightMove).OnPointerClick(null);

        Assert.Equal(hits, dance.hitsCount);
        Assert.Equal(accuracy, dance.percentOfAccuracyText.text);
    }

    [Fact]
    public void AClassicItemTappedScoresByItsDistanceToTheMiddleAndCanBeTappedAgainOnceRespawned()
    {
        var dance = Dance<GameplayDanceDialog>("Classic");
        dance.StartDance();
        Play(() => dance.SpawnedButtonsArray.Count > 0);
        Run(0.3f);

        var item = dance.SpawnedButtonsArray[0];
        item.OnPointerClick(null);
        Assert.Equal("77%", dance.percentOfAccuracyText.text);
        // The item must first be freed and then reused, so the test can check that a respawned
        // item accepts taps again.
        Play(() => !item.isBusy);
        Play(() => item.isBusy);
        Assert.True(item.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    /// <summary>
    /// Waits for the bot to show the wave, then presses its moves; a wrong move last when asked.
    /// </summary>
    private static void RepeatWave(GameplayRepeatorDialog repeator, bool wrongLast = false)
    {
        // The player's buttons start blocking raycasts only when it is the player's turn, so the
        // moves are pressed after that point.
        Play(() => repeator.playerButtons.blocksRaycasts);
        var buttons = repeator.GetComponentsInChildren<RepeatorModeMoveButton>();
        // Wave n asks for n moves, so waveNumber is both the loop count and the length of
        // botsMoves that is used.
        int wave = repeator.waveNumber;
        for (int i = 0; i < wave; i++)
        {
            var move = repeator.botsMoves[i];
            // The != turns the match around for the last move only when wrongLast is set, so that
            // press is always a button with a different move.
            buttons.First(b => (b.move == move) != (wrongLast && i == wave - 1)).OnPointerClick(null);
        }
    }

    [Fact]
    public void RepeatingTheBotsMovesAdvancesAWaveAndAWrongMoveEndsTheGameWithItsRewards()
    {
        var repeator = Dance<GameplayRepeatorDialog>("Renewal");
        int money = Player.Money;

        RepeatWave(repeator);
        // One repeated wave raises waveNumber from 1 to 2.
        Assert.Equal(2, (int)repeator.waveNumber);
        RepeatWave(repeator, wrongLast: true);
        Play(() => Opened<RewardsDialog>() != null);

        // The failed second wave does not count, so one completed wave is reported.
        Assert.Contains("_wavesText: 1", Program.ScreenText());
        var rewards = GameEventsManager.ins.selectedEvent.rewards.Select(r => r.itemID + " " + r.amount);
        Assert.Equal(new[] { "MONEY_CURRENCY_ITEM_ID 100", "EXPERIENCE 10", "RESPECT 1" }, rewards);
        var rewardsDialog = Opened<RewardsDialog>();
        // Two back presses are needed to leave the rewards; after that the 100 money is credited,
        // and the scene stays EventScene.
        rewardsDialog.BackButtonActions();
        rewardsDialog.BackButtonActions();
        Assert.Equal(money + 100, Player.Money);
        Assert.Equal("EventScene", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(5, 0)]
    [InlineData(6, 2)]
    public void SixCompletedWavesEarnGold(int waves, int gold)
    {
        // Five completed waves give no gold, while six give 2 gold; the run always ends with a
        // wrong move so that the rewards appear.
        var repeator = Dance<GameplayRepeatorDialog>("Renewal");

        for (int i = 0; i < waves; i++)
        {
            RepeatWave(repeator);
        }
        RepeatWave(repeator, wrongLast: true);
        Play(() => Opened<RewardsDialog>() != null);

        var reward = GameEventsManager.ins.selectedEvent.rewards.FirstOrDefault(r => r.itemID == CurrencyItemID.GOLD_CURRENCY_ITEM_ID);
        Assert.Equal(gold, reward == null ? 0 : (int)reward.amount);
    }

    [Fact]
    public void TenSecondsWithoutAMoveEndTheRepeatGame()
    {
        var repeator = Dance<GameplayRepeatorDialog>("Renewal");
        Play(() => repeator.playerButtons.blocksRaycasts);

        // 9.5 s with no move is not yet enough; 10.5 s is, so the limit falls between those two
        // times.
        Run(9.5f);
        Assert.Null(Opened<GameOverRepeatorDialog>());
        Run(1f);
        Assert.NotNull(Opened<GameOverRepeatorDialog>());
    }

    [Theory]
    [InlineData(ShowResult.Finished, 1000)]
    [InlineData(ShowResult.Skipped, 500)]
    public void AWatchedAdDoublesTheDanceRewardsButRespect(ShowResult ad, int money)
    {
        var dance = Dance<GameplayDanceDialog>("Show");
        dance.StartDance();
        Play(() => Opened<WinDialog>() != null);
        int before = Player.Money;
        // Set only after the win screen is up, so that only the reward video on that screen sees
        // this result.
        Advertisement.nextResult = ad;

        Opened<WinDialog>().ShowRewardedVideo();
        // Leaves time for the simulated video to finish and report its result before the player
        // leaves.
        Run(1.5f);
        Opened<WinDialog>().GoToGarage();
        Run(0.5f);

        // Finished doubles the 500 money to 1000, Skipped keeps 500, and respect stays at 1 either
        // way.
        Assert.Equal(before + money, Player.Money);
        Assert.Equal(1, Player.Respect);
        Assert.Equal(1, Player.DanceCount);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.NotNull(Opened<GarageSelectCarDialog>());
    }

    [Fact]
    public void TheBackKeyPausesAMatchWhichResumesOrQuitsToTheGarage()
    {
        var dance = Dance<GameplayDanceDialog>("Show");
        dance.StartDance();
        int money = Player.Money;

        // Escape pauses the match, which shows up as timeScale dropping to almost 0.
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.True(Time.timeScale < 0.001f);
        Opened<GameplayPauseDialog>().Resume();
        Assert.Equal(1f, Time.timeScale);
        // After Resume, Pause on the dialog opens the pause menu again without a key press.
        dance.Pause();
        Opened<GameplayPauseDialog>().GoToGarage();
        Run(0.5f);

        // Quitting from the pause menu must put timeScale back to 1, pay nothing and count no
        // dance.
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Opened<GarageSelectCarDialog>());
        Assert.Equal(money, Player.Money);
        Assert.Equal(0, Player.DanceCount);
    }

    private void FreeRide()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        Opened<GarageSelectCarDialog>().OpenSelectLocationDialog();
        // Free ride starts from the garage's location button and is ready once the driving control
        // dialog opens.
        Play(() => Opened<GameplayControlDialog>() != null);
    }

    [Theory]
    [InlineData(1, FreeRideCameraState.HOOD)]
    [InlineData(2, FreeRideCameraState.ORBIT)]
    [InlineData(3, FreeRideCameraState.FOLLOW)]
    public void KeyCCyclesTheCityCameraViews(int presses, FreeRideCameraState view)
    {
        // Each press of C moves one view on: 1 press HOOD, 2 ORBIT, 3 FOLLOW; only the orbit or
        // follow component that fits the view is enabled.
        FreeRide();
        var cameras = MainCameraManager.ins;

        for (int i = 0; i < presses; i++)
        {
            Input.Press(KeyCode.C);
            Run(0.1f);
        }

        Assert.Equal(view, cameras.freerideCameraState);
        Assert.Equal(view == FreeRideCameraState.ORBIT, cameras.cameraOrbit.enabled);
        Assert.Equal(view == FreeRideCameraState.FOLLOW, cameras.followCam.enabled);
    }

    [Theory]
    [InlineData(40, 5)]
    [InlineData(12, 2)]
    public void ADistrictShowsItsNameAndAddsATrafficCarEveryFiveSecondsUpToFive(float stay, int cars)
    {
        FreeRide();
        var sector = Object.FindObjectOfType<CitySector>();
        var car = CarManager.ins.lastSpawnedCar.GetComponent<Collider>();

        // The sector's trigger is called directly with the player car's collider in place of a
        // physics contact.
        sector.OnTriggerEnter(car);
        Run(0.1f);
        Assert.Contains(Object.FindObjectsOfType<CityZoneSM>(), m => m.text.text == "Downtown");
        Assert.Equal("Downtown", GameManager.ins.CurrentLocationName);
        // One car is added every 5 s up to a cap of 5: a 12 s stay gives 2 cars and a 40 s stay
        // gives 5.
        Run(stay);
        sector.OnTriggerExit(car);
        // The 10 s after leaving check that no more cars are added once the player is gone.
        Run(10);

        Assert.Equal(cars, TrafficPool.ins.BotsList.Count(b => b.gameObject.activeSelf));
    }

    [Fact]
    public void ATrafficCarSpawnsAtTheFirstWaypointFarEnoughFromThePlayer()
    {
        FreeRide();
        var way = Object.FindObjectOfType<CitySector>().ways[0];

        // Given waypoints[3] as the third argument, the single active bot is expected to start
        // with currentWaypoint 1.
        TrafficPool.ins.SpawnBotOnWay(way, TrafficCarType.NONE, way.waypoints[3]);

        Assert.Equal(1, TrafficPool.ins.BotsList.Single(b => b.gameObject.activeSelf).currentWaypoint);
    }
}
