/*
 * Checks the start-up request chain and offline cache, the terms and outdated-version gates, the
 * main menu's back key, the settings dialogs (sign-in, promo codes, language, graphics, audio,
 * steering), the rating prompt and the store promo. Server requests are captured through
 * Server.Log into _requests and looked up by method name. The constructor subscribes to
 * Application.quitting so tests can see a quit. Dispose removes that handler and resets tilt input
 * and language, so later tests don't inherit them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The start's data load and gates, the main menu, settings, language, graphics, sound and
/// steering options, and the store links.
/// </summary>
public class MenusTests : GameTest
{
    /// <summary>
    /// Filled by the server's log callback and read by Requested; both go through a lock on the
    /// list, so a read never overlaps a write.
    /// </summary>
    private readonly List<string> _requests = new List<string>();
    private bool _quit;

    public MenusTests()
    {
        // Application.quitting is static, so the handler must be removed in Dispose, or it would
        // outlive this test instance.
        Application.quitting += OnQuit;
    }

    private void OnQuit()
    {
        _quit = true;
    }

    private void StartLoggedServer()
    {
        StartServer();
        Server.Log = line => { lock (_requests) _requests.Add(line); };
    }

    private bool Requested(string method)
    {
        // The trailing space keeps one method name from matching a longer name that starts with
        // it.
        lock (_requests) return _requests.Exists(l => l.StartsWith("POST " + method + " "));
    }

    private static SettingsDialog Settings()
    {
        Opened<MainMenuDialog>().OpenSettings();
        return Opened<SettingsDialog>();
    }

    private static void Press(KeyCode key, float thenRun)
    {
        Input.Press(key);
        // The run lets the game's update loop see the key press before the test checks the result.
        Run(thenRun);
    }

    [Theory]
    [InlineData("version.txt", "CurrentGameVersion", "GetGameBalance")]
    [InlineData("balance.json", "GetGameBalance", "GetCarShop")]
    [InlineData("catalogue.json", "GetCarShop", "GetExclusive")]
    public void AFailedStartRequestStopsTheChain(string file, string failed, string next)
    {
        StartLoggedServer();
        File.Delete(Path.Combine(Server.DataFolder, file));
        Boot();

        RunUntil(() => Requested(failed));
        // Two more seconds give the chain time to go on, if it would, before the absence is
        // checked.
        Run(2f);

        Assert.False(Requested(next));
    }

    [Fact]
    public void AnOfflineStartKeepsTheDataLoadedOnline()
    {
        StartLoggedServer();
        File.WriteAllText(Path.Combine(Server.DataFolder, "balance.json"), "{\"expForHopping\": 150}");
        Boot();
        // Exclusive data is the last link in the chain, so once it is active everything before it
        // has loaded and been cached.
        RunUntil(() => ExclusiveManager.ins.IsActiveExclusive());

        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
        // The restart now points at an address with no game server, so the 150 experience, the
        // Cruiser's 15 discount and the exclusive must come from what the first run stored.
        Restart();

        Assert.Equal(150, (int)GameEventsManager.ins.Gamebalance.expForHopping);
        Assert.Equal(15, CarManager.ins.shopCars.First(c => c.carID == "Cruiser").Discount);
        Assert.True(ExclusiveManager.ins.IsActiveExclusive());
    }

    [Fact]
    public void AnOutdatedGameAsksForTheUpdateOverTheMenuAndLoadsNoData()
    {
        StartLoggedServer();
        // The server reports 2.0, newer than the game's 1.0, so the update dialog appears.
        File.WriteAllText(Path.Combine(Server.DataFolder, "version.txt"), "2.0");
        Boot();
        RunUntil(() => Opened<OldVersionDialog>() != null);

        Opened<OldVersionDialog>().GetUpdate();

        var screen = Program.ScreenText();
        Assert.Contains("descriptionText: Your version 1.0 is out of date. Please update to 2.0.", screen);
        // The screen text lists dialogs as blocks starting with "== ", and the last block is the
        // top one, so the update dialog sits over the menu.
        Assert.StartsWith("OldVersionDialog", screen.Split("\n== ").Last());
        Assert.StartsWith("market://details?id=", Application.openedURLs.Last());
        Assert.False(Requested("GetGameBalance"));
    }

    [Fact]
    public void ClosingTheSettingsOpenedFromTheMenuReturnsToTheMenu()
    {
        Boot();

        Settings().BackButtonActions();
        Run(0.2f);

        Assert.NotNull(Opened<MainMenuDialog>());
    }

    [Fact]
    public void AcceptedTermsAreNotAskedAgain()
    {
        Boot();
        Opened<SequrityTermsDialog>().Accept();

        Restart();

        Assert.True(Player.isAcceptedTerms);
        Assert.Null(Opened<SequrityTermsDialog>());
    }

    [Fact]
    public void TheBackKeyOnTheTermsQuits()
    {
        Boot();

        // The back key on the terms dialog quits without accepting.
        Press(KeyCode.Escape, 0.2f);

        Assert.True(_quit);
        Assert.False(Player.isAcceptedTerms);
    }

    [Theory]
    [InlineData(0.5f, true)]
    [InlineData(1.5f, false)]
    public void TwoBackPressesWithinASecondQuitTheMainMenu(float gap, bool quits)
    {
        Boot();
        Opened<SequrityTermsDialog>().Accept();

        Press(KeyCode.Escape, gap);
        Press(KeyCode.Escape, 0.2f);

        Assert.Equal(quits, _quit);
        Assert.NotNull(Opened<MainMenuDialog>());
    }

    [Fact]
    public void TheMenuPausesTheMusicAndSettingsTurnTheGarageCameraOff()
    {
        Boot();
        Assert.True(MusicManager.ins.isPaused);

        var settings = Settings();
        Assert.Null(Opened<MainMenuDialog>());
        Assert.False(MainCameraController.ins.camera.enabled);

        settings.Close();
        Assert.True(MainCameraController.ins.camera.enabled);
    }

    [Fact]
    public void SigningInHidesTheSignInButtons()
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", "p1");
        Environment.SetEnvironmentVariable("FB_USER_NAME", "Player One");
        Boot();
        var settings = Settings();

        settings.FacebookLogin();
        // Once signed in, the connect button hides and the log-out button shows; after a restart
        // the menu's connect button stays hidden too.
        RunUntil(() => !settings.FBConnect.gameObject.activeSelf);
        Assert.True(settings.FBLogOut.gameObject.activeSelf);

        Restart();
        Assert.False(Opened<MainMenuDialog>().connectButton.gameObject.activeSelf);
    }

    [Fact]
    public void PromoCodesAskForAConnectionOffline()
    {
        Boot();
        Offline();

        Settings().OpenPromocodesDialog();

        Assert.NotNull(Opened<NoInternetConnectionDialog>());
        Assert.Null(Opened<PromocodesDialog>());
    }

    [Fact]
    public void AChosenLanguageTranslatesTheTextsShownAfter()
    {
        Boot();
        var settings = Settings();
        settings.SelectLanguage();

        Opened<SelectLanguageDialog>().GetComponentsInChildren<UIButtonLanguage>().First(b => b.languageCode == "Russian").OnPointerClick(null);
        settings.OpenGraphicsSettings();
        var graphics = Opened<GraphicsSettingsDialog>();
        // Changing an option brings up the restart note, here in the chosen language rather than
        // the English text used in the next test.
        graphics.sparksToggle.isOn = !graphics.sparksToggle.isOn;

        Assert.Contains("_text: Изменение вступит в силу после перезапуска.", Program.ScreenText());
    }

    [Fact]
    public void GraphicsOptionsApplyAtOnceAndAtTheNextStart()
    {
        Boot();
        Settings().OpenGraphicsSettings();
        var graphics = Opened<GraphicsSettingsDialog>();

        // Row values: vSync 1 gives vSyncCount 1, shadows 2 gives soft shadows, reflections 1
        // enables the probe, and post effects are switched off.
        graphics.VSync.ValueChange(1);
        graphics.Shadows.ValueChange(2);
        graphics.Reflections.ValueChange(1);
        graphics.postEffectsToggle.isOn = false;
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Contains("_text: The change applies after a restart.", Program.ScreenText());

        // Checked once right away and once after a restart, which shows the choices are both
        // applied and saved.
        Action applied = () =>
        {
            Assert.Equal(LightShadows.Soft, Object.FindObjectOfType<DirectionLightUpdater>().GetComponent<Light>().shadows);
            Assert.True(Object.FindObjectOfType<RealtimeReflectionsActivator>().reflectionProbe.enabled);
            Assert.False(Object.FindObjectOfType<PostEffectsActivator>().colorPosteffect.enabled);
        };
        applied();
        Restart();
        applied();
    }

    [Fact]
    public void TheGraphicsRowsShowTheSavedChoiceAndTakeATappedOne()
    {
        Boot();
        // Saved shadow level 1 lights the second toggle; tapping the third anti-aliasing toggle
        // picks level 2, which is 4 samples.
        Player.QualityShadows = 1;
        Settings().OpenGraphicsSettings();
        var graphics = Opened<GraphicsSettingsDialog>();
        graphics.AntiAliasing.toggles[2].OnPointerClick(null);

        Assert.Equal(new[] { false, true, false }, graphics.Shadows.toggles.Select(t => t.isOn));
        Assert.Equal(new[] { false, false, true, false }, graphics.AntiAliasing.toggles.Select(t => t.isOn));
        Assert.Equal(4, QualitySettings.antiAliasing);
    }

    [Theory]
    [InlineData(0, 0, 0)]
    [InlineData(3, 8, 3)]
    [InlineData(4, 2, 1)]
    public void AntiAliasingLevelsGiveTheirSampleCount(int level, int samples, int saved)
    {
        Boot();
        Settings().OpenGraphicsSettings();
        var antiAliasing = Opened<GraphicsSettingsDialog>().AntiAliasing;

        // Level 1 is set first, so every case starts from a known level.
        antiAliasing.ValueChange(1);
        antiAliasing.ValueChange(level);

        Assert.Equal(samples, QualitySettings.antiAliasing);
        Assert.Equal(saved, Player.QualityAntialiasing);
    }

    [Fact]
    public void TheViewDistanceAppliesFromTheNextScene()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        Opened<TopPanelDialog>().OpenSettings();
        Opened<SettingsDialog>().OpenGraphicsSettings();

        Opened<GraphicsSettingsDialog>().camDistanseSlider.value = 300;
        Opened<GraphicsSettingsDialog>().Close();
        Opened<SettingsDialog>().Close();
        Opened<GarageSelectCarDialog>().OpenSelectLocationDialog();
        RunUntil(() => Object.FindObjectOfType<MainCameraManager>() != null);

        // The view distance becomes the far clip plane of the next scene's camera, not the
        // garage's.
        Assert.Equal(300f, Object.FindObjectOfType<MainCameraManager>().cam.farClipPlane);
    }

    [Fact]
    public void MutedSoundEffectsAreSilentAtOnce()
    {
        Boot();
        Settings().OpenAudioSettings();
        // Audio objects already present are counted, so the check after muting ignores them.
        int playing = Object.FindObjectsOfType<AudioObject>().Length;

        Opened<AudioSettingsDialog>().soundEffectsToggle.isOn = false;
        AudioManager.CreatePlayAudioObject(AudioManager.ins.sfxButtonClick);

        Assert.False(Player.sfx);
        Assert.Equal(playing, Object.FindObjectsOfType<AudioObject>().Length);
    }

    [Fact]
    public void AChosenSteeringIsHighlightedAndAnnounced()
    {
        Boot();
        Settings().OpenControlSettingsDialog();
        var control = Opened<ControlSettingsDialog>();
        int raised = 0;
        // Counts how many times the change event is raised; choosing a steering type must raise it
        // exactly once.
        AlternativeInputManager.ins.OnChangeControlType += () => raised++;

        control.ActiveButtons();

        Assert.Equal(new[] { false, true, false }, new[] { control.imgWheel.enabled, control.imgButtons.enabled, control.imgAccel.enabled });
        Assert.Equal(SteeringType.BUTTONS, AlternativeInputManager.ins.steerType);
        Assert.Equal(1, raised);
    }

    [Theory]
    [InlineData(SteeringType.ACCELEROMETER, 0.5f)]
    [InlineData(SteeringType.STEERING_WHEEL, 0f)]
    public void OnlyTiltSteeringFollowsTheAccelerometer(SteeringType type, float input)
    {
        Boot();
        Settings().OpenControlSettingsDialog();
        if (type == SteeringType.ACCELEROMETER) Opened<ControlSettingsDialog>().ActiveAccel();
        else Opened<ControlSettingsDialog>().ActiveWheel();

        // Tilt of 0.5 on x: accelerometer steering copies it, and wheel steering keeps 0.
        Input.acceleration = new Vector3(0.5f, 0f, 0f);
        Run(0.1f);

        Assert.Equal(input, AlternativeInputManager.ins.accelerometerSteerinput);
    }

    [Fact]
    public void ReachingLevelThreeAsksForARatingThatOpensTheStore()
    {
        Boot();
        Player.Experience = 19969;

        // 19969 plus the 20000 given crosses into level three, which asks for a rating once.
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.EXPERIENCE, 20000);
        Opened<RateUsDialog>().RateUs();

        Assert.StartsWith("market://details?id=", Application.openedURLs.Last());
        Assert.True(Player.RateUsShowed);
        Assert.Null(Opened<RateUsDialog>());
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(19969, true)]
    public void TheRatingIsAskedFromLevelThreeOnlyOnce(int experience, bool shownBefore)
    {
        Boot();
        Player.Experience = experience;
        Player.RateUsShowed = shownBefore;

        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.EXPERIENCE, 20000);

        Assert.NotNull(Opened<LevelUpDialog>());
        Assert.Null(Opened<RateUsDialog>());
    }

    [Fact]
    public void ThePromoLinksToTheStoreAndIsNotOfferedAgain()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();
        var garage = Opened<GarageSelectCarDialog>();
        Assert.True(garage.promoButton.activeSelf);

        garage.OpenLowridersPromo();
        Opened<LowridersPromoDialog>().Download();
        Assert.StartsWith("market://details?id=", Application.openedURLs.Last());

        // Leaving the garage and opening it again shows the promo button hidden once the download
        // link was used.
        garage.BackButtonActions();
        Opened<MainMenuDialog>().OpenGarage();
        Assert.False(Opened<GarageSelectCarDialog>().promoButton.activeSelf);
    }

    public override void Dispose()
    {
        Application.quitting -= OnQuit;
        Input.acceleration = Vector3.zero;
        Lean.Localization.LeanLocalization.CurrentLanguage = null;
        base.Dispose();
    }
}
