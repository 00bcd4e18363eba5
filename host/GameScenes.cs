using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes of the build, in build-index order. Scenes are not files here: each builder adds the
/// objects and scripts that scene holds.
/// </summary>
public static class GameScenes
{
    public const int FIRST_SCENE = 1;

    public static void Register()
    {
        SceneManager.RegisterScene("ObbLoader", () => new GameObject("ObbLoader", typeof(ObbLoaderOld)));
        SceneManager.RegisterScene("Boot", () =>
        {
            new GameObject("MainBootstrapper", typeof(MainBootstrapper));
            new GameObject("GarageLoader", typeof(GarageLoader));
        });
        SceneManager.RegisterScene("Garage", () => Garage(GarageStarterState.GARAGE));
        SceneManager.RegisterScene("Autodealer", () => Garage(GarageStarterState.AUTODEALER));
        SceneManager.RegisterScene("City", () => Match("City"));
        SceneManager.RegisterScene("EventScene", () => Match("EventScene"));
    }

    /// <summary>
    /// Registers the scenes and loads the first one, as the player does at launch.
    /// </summary>
    public static void Start()
    {
        Register();
        SceneManager.LoadScene(FIRST_SCENE);
    }

    private static void Garage(GarageStarterState state)
    {
        MainCamera(typeof(bl_CameraOrbit), typeof(MainCameraController), typeof(GarageCameraAnimations));
        new GameObject("Light", typeof(Light), typeof(DirectionLightUpdater));
        new GameObject("GarageStarter", typeof(GarageStarter)).GetComponent<GarageStarter>().state = state;
    }

    private static void Match(string scene)
    {
        MainCamera(typeof(MainCameraManager));
        new GameObject("Light", typeof(Light), typeof(DirectionLightUpdater));
        var controller = new GameObject("GameSceneController");
        controller.SetActive(false);
        var scripts = controller.AddComponent<GameSceneController>();
        if (scene == "City")
        {
            var location = new GameObject("Location 1").AddComponent<LocationParams>();
            location.ID = "1";
            scripts.locations = new[] { location };
            new GameObject("TrafficPool", typeof(TrafficPool));
            new GameObject("Sector", typeof(CitySector));
        }
        controller.SetActive(true);
    }

    private static void MainCamera(params System.Type[] scripts)
    {
        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        foreach (var script in scripts)
        {
            camera.AddComponent(script);
        }
    }
}
