/*
 * Boots the game and checks the first scenes, the bundled data, the level table, a setting kept
 * across a restart, the hand-over to the next scene and the back key. Most tests start from Boot,
 * which ends in the Garage scene with the main menu open. The expansion file test instead loads
 * scene 0 itself and writes the file that scene waits for.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start, the level table, saved settings, scene parameters and the back key.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartReachesTheMainMenuWithTheBundledData()
    {
        Boot();

        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.NotNull(Opened<MainMenuDialog>());
        Assert.Null(Opened<LoadingView>());
        // The shop car order, the game balance and the starting car come from the bundled data;
        // the menu has no player car controller.
        Assert.Equal(new[] { "Starter", "Cruiser", "Bomber", "Classic" }, CarManager.ins.shopCars.ConvertAll(c => c.carID));
        Assert.Equal(100, (int)GameEventsManager.ins.Gamebalance.expForHopping);
        Assert.Equal("Starter", CarManager.ins.currentCarData.carID);
        Assert.Null(CarManager.ins.PlayerCarController);
    }

    [Fact]
    public void TheExpansionFileBuildWaitsForItsMainFileThenStarts()
    {
        SceneManager.LoadScene(0);
        Run(1f);
        Assert.Equal("ObbLoader", SceneManager.GetActiveScene().name);

        // The loader stays on its own scene until a main expansion file appears. CreateDirectory
        // makes the folder when needed and returns it, so its full path can be joined with the
        // file name.
        System.IO.File.WriteAllText(System.IO.Path.Combine(System.IO.Directory.CreateDirectory(GooglePlayDownloader.GetExpansionFilePath()).FullName, "main.1.game.obb"), "data");

        RunUntil(() => SceneManager.GetActiveScene().name == "Garage" && Opened<MainMenuDialog>() != null);
    }

    [Fact]
    public void OpeningTheGarageShowsTheStartingCar()
    {
        Boot();

        Opened<MainMenuDialog>().OpenGarage();
        Run(0.5f);

        Assert.Null(Opened<MainMenuDialog>());
        Assert.NotNull(Opened<GarageSelectCarDialog>());
        Assert.Contains("carsCountText: 1/1", Program.ScreenText());
    }

    /// <summary>
    /// 19968 is still level 1 and one more point reaches level 2. 39937 is twice 19968 plus one,
    /// giving level 3. A very large experience gives 150.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(19968, 1)]
    [InlineData(19969, 2)]
    [InlineData(39937, 3)]
    [InlineData(100000000, 150)]
    public void LevelTableGivesTheLevelOfAnExperience(int experience, int level)
    {
        Boot();

        Assert.Equal(level, GameManager.ins.GetCurrentLevelByExp(experience));
    }

    [Fact]
    public void AChosenSettingSurvivesARestart()
    {
        Boot();
        Opened<MainMenuDialog>().OpenSettings();
        Opened<SettingsDialog>().OpenControlSettingsDialog();
        Opened<ControlSettingsDialog>().ActiveAccel();

        // The restart reloads the game, so the steering type must come back from what was saved.
        Restart();

        Assert.Equal(SteeringType.ACCELEROMETER, (SteeringType)Player.SteerType);
    }

    [Fact]
    public void NavigationHandsItsParametersToTheNextScene()
    {
        Boot();
        Opened<MainMenuDialog>().OpenGarage();

        Opened<GarageSelectCarDialog>().OpenSelectLocationDialog();
        RunUntil(() => SceneManager.GetActiveScene().name == "City");
        Run(0.2f);

        Assert.Equal(GameTypes.FREE_RIDE, GameSceneController.ins.gameType);
        Assert.NotNull(Opened<GameplayControlDialog>());
    }

    [Fact]
    public void EscapeClosesTheTopDialogOnly()
    {
        Boot();
        Opened<MainMenuDialog>().OpenSettings();
        Opened<SettingsDialog>().OpenGraphicsSettings();

        // Escape is pressed with the graphics settings open over the settings; only the top dialog
        // may close.
        Input.Press(KeyCode.Escape);
        Run(0.2f);

        Assert.Null(Opened<GraphicsSettingsDialog>());
        Assert.NotNull(Opened<SettingsDialog>());
    }
}
