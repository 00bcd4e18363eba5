/*
 * Exercises the smaller services: the music player and device picker, sound effects, dialog fades
 * and back handling, notices, UI widgets, save versioning, cache rewrites, cosmetic and world
 * effects, and helper and editor tools. Most tests build bare objects with Add and empty files
 * with Track, then run simulated time and check state. Music and Mini are looked up on each
 * access, so they follow restarts. Dispose puts back the platform and the tween time scale that
 * some tests change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZaldeTra;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Music, sound effects, dialogs, notices, widgets, saving, effects and tools.</summary>
public class ServicesTests : GameTest
{
    private static MusicManager Music { get { return MusicManager.ins; } }
    /// <summary>
    /// Looked up on every access, so the player found after a restart or scene load is the current
    /// one.
    /// </summary>
    private static MiniPlayer Mini { get { return Object.FindObjectOfType<MiniPlayer>(); } }

    public override void Dispose()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        DG.Tweening.DOTween.timeScale = 1;
        base.Dispose();
    }

    private MusicPlayerDialog OpenMusicPlayer()
    {
        Boot();
        Dialogs.Open<SelectMusicCategoryDialog>().SelectGameMusic();
        Run(0.2f);
        return Opened<MusicPlayerDialog>();
    }

    private static string[] Rows(MusicPlayerDialog dialog)
    {
        // Each list row's first Text, in hierarchy order.
        return dialog.GetComponentsInChildren<MusicPlayerListElement>().Select(r => r.GetComponentInChildren<Text>().text).ToArray();
    }

    private static T Add<T>(string name) where T : Component
    {
        // A new object named name, holding only a T, with T's own setup run on creation.
        return new GameObject(name, typeof(T)).GetComponent<T>();
    }

    private string Track(string path)
    {
        // Files are created empty under the test's Folder, with any missing directories, and the
        // full path is returned.
        path = Path.Combine(Folder, path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "");
        return path;
    }

    [Fact]
    public void MusicPlaysFromTheListStepsWrapsMovesOnAndResumesAfterTheMenuPause()
    {
        var dialog = OpenMusicPlayer();
        var view = dialog.GetComponent<MusicPlayerView>();
        Assert.Equal(new[] { "Cruising", "Hydraulics", "Lowdown" }, Rows(dialog));
        // The third row is Lowdown; after 5.5 seconds its clock shows 00:05 of 01:14.
        dialog.GetComponentsInChildren<MusicPlayerListElement>()[2].OnPointerClick(null);
        Run(5.5f);
        Assert.Equal("Lowdown 00:05 01:14", view.trackName.text + " " + view.currentTrackTime.text + " " + view.trackLenght.text);
        // Next from the last track wraps to the first, and Previous wraps back.
        Mini.Next();
        Assert.Equal("Cruising", Mini.trackNameText.text);
        Mini.Previous();
        Assert.Equal("Lowdown", Mini.trackNameText.text);
        // 5.5 plus 76 seconds is past Lowdown's 74, so playback moves on and wraps to Cruising.
        Run(76f);
        Assert.Equal("Cruising", Mini.trackNameText.text);
        // Opening the menu pauses the music; the played time saved here must be unchanged when
        // Play resumes.
        Dialogs.Open<MainMenuDialog>();
        float at = Music.PlayedTime();
        Run(5f);
        Assert.False(Music.IsPlaying());
        Mini.Play();
        Assert.True(Music.IsPlaying() && Music.PlayedTime() == at);
    }

    [Fact]
    public void AFileChosenInTheDevicePickerPlays()
    {
        Boot();
        var song = Track("Music/My Song.mp3");
        Dialogs.Open<SelectMusicCategoryDialog>().SelectMusicManual();
        Opened<SelectMusicManuallyDialog>().GetComponent<NativeSelectMusic>().OnPointerClick(null);
        // The picker is started through a Java call, recorded in AndroidJavaObject.calls.
        Assert.Equal("ChooseAudioFile", AndroidJavaObject.calls.Last().method);
        // The picker activity answers by name (UnitySendMessage).
        EngineLoop.SendMessage(Object.FindObjectOfType<NativeMusicPicker>(), "ChooseAudioFileCallback", song);
        Run(0.2f);
        // The track name is the file name without its extension.
        Assert.Equal("My Song", Music.CurrentTrackName());
    }

    [Fact]
    public void TheScanFindsNoMusicHereAndFoundFilesBecomeTheSavedUserList()
    {
        var dialog = OpenMusicPlayer();
        dialog.SearchMusic();
        // The back key does not dismiss the loading view while the scan runs.
        Input.Press(KeyCode.Escape);
        Run(0.2f);
        Assert.NotNull(Opened<LoadingView>());
        RunUntil(() => Opened<LoadingView>() == null);
        // The scan found no music, so the category stays on game music.
        Assert.Equal(MusicPlayerCategory.GAME_MUSIC, Music.currentCategory);
        // Two Song files in different folders, a nested Other, and a .wav file.
        Array.ForEach(new[] { "sd/a/Song.mp3", "sd/b/Song.mp3", "sd/b/c/Other.mp3", "sd/b/notes.wav" }, f => Track(f));
        Dialogs.Open<LoadingView>();
        Music.StartCoroutine(Music.GetDirs(new List<string> { Path.Combine(Folder, "sd") }));
        RunUntil(() => Opened<LoadingView>() == null);
        // Only two names come back, Other and Song, from the four files.
        Assert.Equal(new[] { "Other", "Song" }, Rows(dialog).OrderBy(n => n));
        Music.PlayMusic(1);
        Run(0.2f);
        // NormalizePatchText turns a stored path into the shown track name.
        Assert.Equal(Music.NormalizePatchText(Music.patchesToAudio[1]), Music.CurrentTrackName());
        Restart();
        // After a restart the user list is saved and chosen: user category with two paths.
        Assert.Equal(MusicPlayerCategory.USER_MUSIC, Music.currentCategory);
        Assert.Equal(2, Music.patchesToAudio.Count);
    }

    [Fact]
    public void WithNoOwnTracksTheOwnMusicTabStepsAndMovesOnThroughTheGameMusic()
    {
        var dialog = OpenMusicPlayer();
        dialog.GetComponentsInChildren<MusicPlayerListElement>()[0].OnPointerClick(null);
        // Category 1 has no tracks of its own, so Previous and Next step through the game list
        // from Cruising.
        dialog.ChangeCategory(1);
        Mini.Previous();
        Assert.Equal("Lowdown", Mini.trackNameText.text);
        Mini.Next();
        Assert.Equal("Cruising", Mini.trackNameText.text);
        // Playback keeps moving on through the game music, reaching Hydraulics.
        Run(97f);
        Assert.Equal("Hydraulics", Mini.trackNameText.text);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void AButtonClickSoundsForItsClipUnlessEffectsAreOff(bool effects, int sounds)
    {
        Boot();
        Opened<MainMenuDialog>().OpenSettings();
        Opened<SettingsDialog>().OpenAudioSettings();
        Opened<AudioSettingsDialog>().soundEffectsToggle.isOn = effects;
        Add<UIButtonClickSound>("Button").OnPointerClick(null);
        Run(0.2f);
        // With effects on, one click gives one playing sound; with them off, none is created.
        Assert.Equal(sounds, Object.FindObjectsOfType<AudioObject>().Count(a => a.source.isPlaying));
        Run(0.1f);
        // The click clip has ended by now, and its audio object removes itself.
        Assert.Empty(Object.FindObjectsOfType<AudioObject>());
    }

    [Fact]
    public void ABlockedEffectPlaysAgainOnlyOnceOver()
    {
        Boot();
        // 44100 samples at 44100 Hz make a one-second clip.
        var clip = AudioManager.ins.sfxHydraulicUp = AudioClip.Create("HydraulicUp", 44100, 1, 44100, false);
        AudioManager.CreatePlayAudioObject(clip, true, 0.9f);
        // With the block flag set, a second request while the first plays creates no object.
        AudioManager.CreatePlayAudioObject(clip, true, 1.1f);
        Assert.Single(Object.FindObjectsOfType<AudioObject>());
        Run(1.1f);
        Assert.Empty(Object.FindObjectsOfType<AudioObject>());
        // Once the first object is gone, the same clip plays again.
        AudioManager.CreatePlayAudioObject(clip, true, 1f);
        Assert.Single(Object.FindObjectsOfType<AudioObject>());
    }

    [Fact]
    public void DialogsFadeRedrawAndCloseOnBack()
    {
        Boot();
        Opened<MainMenuDialog>().OpenSettings();
        var settings = Opened<SettingsDialog>();
        var group = settings.GetComponent<CanvasGroup>();
        // Opening a dialog records the current time into LastSessionLengh.
        Assert.Equal(Time.time, Player.LastSessionLengh);
        Run(0.2f);
        // Mid-fade after 0.2 seconds; fully shown and taking input after 0.5.
        Assert.InRange(group.alpha, 0.2f, 0.8f);
        Run(0.3f);
        Assert.True(group.alpha == 1f && group.blocksRaycasts);
        settings.OpenAudioSettings();
        var audio = Opened<AudioSettingsDialog>();
        Player.sfx = false;
        // Changed redraws open dialogs from player data, so the toggle follows sfx.
        UIManager.ins.Changed();
        Assert.False(audio.soundEffectsToggle.isOn);
        // The back button closes only the top dialog, which leaves the settings dialog open.
        Add<UIBackButton>("Back").OnPointerClick(null);
        Assert.Null(Opened<AudioSettingsDialog>());
        Assert.NotNull(Opened<SettingsDialog>());
        Run(0.6f);
        // Unity's overloaded == makes the destroyed dialog compare equal to null once its
        // 0.6-second close is done.
        Assert.True(audio == null);
    }

    [Fact]
    public void NoticesShowTextWaitToastAndOfflineRefusal()
    {
        Boot();
        Offline();
        Opened<MainMenuDialog>().LoginToFB();
        Assert.NotNull(Opened<NoInternetConnectionDialog>());
        Dialogs.Open<MessageDialog>(false, null, "Saved");
        Assert.Contains("_text: Saved", Program.ScreenText());
        // The loading screen is shown at once and hidden after the one-second delay.
        LoadingScreen.ins.ShowWithDelay(1f);
        Assert.True(LoadingScreen.ins.loadingScreen.enabled);
        Run(1.1f);
        Assert.False(LoadingScreen.ins.loadingScreen.enabled);
        SimpleToast.MakeToast("Hi", SimpleToast.ToastLength.LENGTH_LONG);
        // A toast makes three Java calls: the text, then the length (LENGTH_LONG as 1), then show.
        var calls = AndroidJavaObject.calls.Skip(AndroidJavaObject.calls.Count - 3).ToList();
        Assert.Equal(new object[] { "Hi", 1, "show" }, new[] { calls[0].args[0], calls[1].args[2], calls[2].method });
    }

    [Fact]
    public void TheGarageCameraIsOffWhileAFullScreenDialogIsOpen()
    {
        Boot();
        var camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        Opened<MainMenuDialog>().OpenSettings();
        Dialogs.Open<MapDialog>();
        Assert.False(camera.enabled);
        Opened<SettingsDialog>().Close();
        // The camera stays off while any full-screen dialog is open; only closing the map, the
        // last one, turns it back on.
        Assert.False(camera.enabled);
        Opened<MapDialog>().Close();
        Assert.True(camera.enabled);
    }

    [Fact]
    public void WidgetsSlideCoolDownMirrorAndClear()
    {
        var panels = new List<PanelControl> { Add<PanelControl>("Panel"), Add<PanelControl>("Panel") };
        panels[1].id = 1;
        panels.ForEach(p => p.openPosition = 100);
        var selector = Add<UIPanelsSelector>("Selector");
        // panels is private, so reflection gives the selector its two panels.
        typeof(UIPanelsSelector).GetField("panels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(selector, panels);
        selector.ChangePanelState(0);
        Run(0.6f);
        selector.ChangePanelState(1);
        Run(0.6f);
        // Opening panel 1 closes panel 0, which leaves 0 and 100.
        Assert.Equal(new[] { 0f, 100f }, panels.Select(p => p.panelTransform.localPosition.y));
        var button = Add<DelayedButton>("Button");
        button.OnPointerClick(null);
        Assert.False(button.canvasGroup.blocksRaycasts);
        // The button refuses input for about five seconds after a click.
        Run(5.1f);
        Assert.True(button.canvasGroup.blocksRaycasts);
        var mirror = Add<ScrollRect>("Mirror").gameObject.AddComponent<MirrorRect>();
        // Both contents are 200 by 200, so a scroll position can be copied between the rects.
        mirror.Other.content.sizeDelta = mirror.GetComponent<ScrollRect>().content.sizeDelta = new Vector2(200, 200);
        mirror.Other.normalizedPosition = new Vector2(0.2f, 0.8f);
        var content = new GameObject("Content").transform;
        Array.ForEach(new[] { "Header", "Row", "Row" }, name => new GameObject(name).transform.SetParent(content));
        // Clear removes every child except the named one; destruction finishes at frame end, hence
        // the FRAME run.
        content.Clear("Header");
        Run(FRAME);
        Assert.Equal(new Vector2(0.2f, 0.8f), mirror.GetComponent<ScrollRect>().normalizedPosition);
        Assert.Equal("Header", content.Cast<Transform>().Single().name);
    }

    [Theory]
    [InlineData(21, true)]
    [InlineData(22, false)]
    public void SavedValuesAreWipedWhenTheStoredVersionIsOlder(int version, bool wiped)
    {
        Boot();
        int money = Player.Money;
        ManagerLocator.Get<ICreditsManager>().GiveCurrency(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, 777);
        ManagerLocator.Get<ISettingsManager>().Set("version", version);
        Restart();
        Assert.Equal(wiped ? money : money + 777, Player.Money);
    }

    [Fact]
    public void ADataFileIsRewrittenOnlyWhenItsDataChanges()
    {
        StartServer();
        var served = new System.Collections.Concurrent.ConcurrentQueue<string>();
        Server.Log = served.Enqueue;
        Boot();
        var cache = Path.Combine(Application.persistentDataPath, "GameDataResources", "ShopCarsV3.json");
        RunUntil(() => File.Exists(cache));
        var old = DateTime.UnixEpoch;
        // An epoch write time marks the cache, so an untouched file can be told apart from a
        // rewritten one.
        File.SetLastWriteTimeUtc(cache, old);
        Restart();
        // Two catalogue requests, one per boot, show the second boot has fetched the same data.
        RunUntil(() => served.Count(l => l.Contains("GetCarShop")) == 2);
        var wait = DateTime.Now.AddSeconds(1);
        // A second of wall time gives any write a chance to happen before the time stamp is
        // checked.
        RunUntil(() => DateTime.Now > wait);
        Assert.Equal(old, File.GetLastWriteTimeUtc(cache));
        CarManager.ins.currentDiscount = 30;
        CarManager.ins.SetupCurrentDiscount();
        // Pushing a new 30 discount changes the served catalogue, so the next boot must rewrite
        // the cache.
        CarManager.ins.PushShopCarsToDB();
        RunUntil(() => served.Any(l => l.Contains("PushCarShop -> 200")));
        Restart();
        RunUntil(() => File.GetLastWriteTimeUtc(cache) != old);
        Assert.Contains("\"discount\":30", Assets.Scripts.Common.AES.Decrypt(File.ReadAllText(cache)));
    }

    [Fact]
    public void CosmeticAnimationsAndMusicVisualsMove()
    {
        Boot();
        var spinner = Add<SpinerAnimation>("Spinner");
        var lights = Add<OrangeLightsAnimator>("Lights");
        var mover = Add<DotweenAnimationStartEnd>("Mover");
        var turner = Add<DotweenAnimationRotation>("Turner");
        var looker = Add<LookAtYRotation>("Looker");
        looker.target = new GameObject("Target").transform;
        looker.target.position = new Vector3(0, 5, 10);
        lights.duration = 1f;
        mover.target.localPosition = new Vector3(10, 0, 0);
        turner.angles = new Vector3(0, 90, 0);
        var bars = new GameObject("Bars", typeof(GridLayoutGroup));
        Add<Slider>("Bar").transform.SetParent(bars.transform);
        var visualizer = bars.AddComponent<MusicVisualizer>();
        visualizer.maxRow = 4;
        var fill = new GameObject("Fill", typeof(Image), typeof(MusicVisualizerImage)).GetComponent<Image>();
        var particles = Add<MusicVisualizerParticles>("Particles");
        particles.endRange = 64;
        particles.amplitude = fill.fillAmount = 0.5f;
        bars.GetComponentInChildren<Slider>().value = 0.5f;
        Mini.Play();
        // After half a second each animation is partway through its move.
        Run(0.5f);
        Assert.InRange(spinner.animTransform.localEulerAngles.z, 90f, 270f);
        Assert.InRange(lights.mat.GetColor("_TintColor").a, 0.1f, 0.9f);
        // A forward vector with no y part means the looker turns only about the vertical axis.
        Assert.Equal(0f, looker.transform.forward.y, 3);
        Assert.InRange(mover.transform.localPosition.x, 1f, 9f);
        Assert.InRange(turner.transform.eulerAngles.y, 10f, 80f);
        Assert.NotEqual(Color.white, Mini.background.color);
        visualizer.GetChildSliders();
        // The bars and fill start at 0.5 and read 0 after the update.
        Assert.Equal(new[] { 0f, 0f, 0f, 0f }, visualizer.sliders.Select(b => b.value));
        Assert.Equal(0f, fill.fillAmount);
        Assert.True(particles.particles.isPlaying);
    }

    [Fact]
    public void WorldEffectsFollowSettingsPlatformAndDistance()
    {
        Boot();
        Player.isEnabledSparks = true;
        Application.platform = RuntimePlatform.Android;
        ExclusiveManager.ins.data.christmas = true;
        var car = Add<Rigidbody>("Car");
        var box = car.gameObject.AddComponent<BoxCollider>();
        var sparks = car.gameObject.AddComponent<Sparks>();
        car.gameObject.AddComponent<DelayedCollision>();
        // The collider starts off; DelayedCollision turns it back on after about a second.
        box.enabled = false;
        car.mass = 1500;
        // A 1500 kg body moving at 10 units per second; in contact, the sparks emit at a rate of
        // 500.
        car.velocity = new Vector3(10, 0, 0);
        var decoration = new GameObject("Decoration");
        decoration.SetActive(false);
        decoration.transform.SetParent(new GameObject("Tree", typeof(ChristmasTree)).transform);
        var iosOnly = Add<DisableObjectByPlatform>("IosOnly");
        iosOnly.disableIfAndroid = true;
        var flare = Add<LensFlare>("Flare");
        flare.gameObject.AddComponent<FixedFlare>();
        // A flare four units in front of the camera, which the flare check expects at brightness
        // 1.5.
        flare.transform.position = Camera.main.transform.position + new Vector3(0, 0, 4);
        Run(FRAME);
        EngineLoop.SendMessage(sparks, "OnCollisionStay", new Collision(null, Vector3.zero, new ContactPoint(Vector3.up, Vector3.up)));
        Assert.True(sparks.sparks.isPlaying && sparks.sparks.emission.rate.constantMax == 500f);
        // The Christmas flag activates the tree's decoration, and the Android platform hides the
        // object flagged disableIfAndroid.
        Assert.True(decoration.activeSelf && !iosOnly.gameObject.activeSelf);
        Assert.Equal(1.5f, flare.brightness, 3);
        Run(1.1f);
        Assert.True(box.enabled);
    }

    [Fact]
    public void LibraryHelpersAndEditorToolsRun()
    {
        Boot();
        var words = new Dictionary<string, int> { { "a", 1 } };
        words.RenameKey("a", "b");
        var grid = CSVReader.SplitCsvGrid("id,name\n1,\"Low \"\"rider\"\"\"");
        var cars = CarManager.ins;
        // Sets each car's money cost to 25 times its gold cost, and the sort then orders cars by
        // gold cost.
        cars.ChangeMoneyCostWithGoldCourse();
        cars.SortCarsByCost();
        GameManager.ins.CalculateExpirienceForLevels();
        Music.GetAllTracks();
        var car = Add<CarSettings>("Car");
        Add<MeshRenderer>("Body").transform.SetParent(car.carMesh.transform);
        car.FindCarParts();
        car.ApplyDefaultMaterialsToCarParts();
        var english = Track("Assets/Localization_MG/LocalizationFiles/English.txt");
        File.WriteAllText(english, "HELLO_Hello\nWRONG_MOVE_Wrong move!\n");
        var cwd = Directory.GetCurrentDirectory();
        // AddNewKey writes to a path relative to the working directory, so the directory is
        // switched to Folder and always restored in finally.
        Directory.SetCurrentDirectory(Folder);
        // The new key is appended as a KEY_Text line after the existing ones.
        try { LocalizationManager.AddNewKey("BYE", "Bye"); } finally { Directory.SetCurrentDirectory(cwd); }
        var scaler = Add<TimeScaler>("TimeScaler");
        Run(FRAME);
        scaler.slider.value = 0.5f;
        // StopCadr toggles between a stopped 0% and the slider's 50%.
        scaler.StopCadr();
        Assert.Equal("0%", scaler.textTimeScale.text);
        scaler.StopCadr();
        Assert.Equal("50%", scaler.textTimeScale.text);
        // Resets the time scale so later frames run at normal speed.
        scaler.SetNormalTimeScale();
        // Compared against a fixed known digest.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.Md5Sum("abc"));
        Assert.Equal("Garage", "Garage".Crypt().Decrypt());
        // ChangeKey returns false when the old key is missing and keeps the value when it
        // succeeds.
        Assert.True(words.ChangeKey("b", "c") && !words.ChangeKey("b", "d") && words["c"] == 1);
        // Doubled quotes inside a quoted CSV field come back as single quotes.
        Assert.Equal("Low \"rider\"", grid[1, 1]);
        Assert.All(cars.shopCars, c => Assert.Equal(c.GoldCost * 25, c.MoneyCost));
        Assert.Equal(cars.shopCars.OrderBy(c => c.GoldCost), cars.shopCars);
        Assert.Equal(2975232, GameManager.ins.levelsExp.Last());
        Assert.Equal(new[] { "Cruising", "Hydraulics", "Lowdown" }, Music.gameMusicPatches);
        Assert.Equal("Glossy", car.body.sharedMaterial.name);
        Assert.Equal(new[] { "HELLO_Hello", "WRONG_MOVE_Wrong move!", "BYE_Bye" }, File.ReadAllLines(english));
    }
}
