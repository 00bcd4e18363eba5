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
    /// Registers the scenes and loads the one the build starts on, as the player does at launch.
    /// </summary>
    public static void Start(int firstScene)
    {
        Register();
        SceneManager.LoadScene(firstScene);
    }

    private static void Garage(GarageStarterState state)
    {
        MainCamera(typeof(bl_CameraOrbit), typeof(MainCameraController), typeof(GarageCameraAnimations), typeof(AmplifyColorEffect), typeof(PostEffectsActivator));
        new GameObject("Light", typeof(Light), typeof(DirectionLightUpdater));
        new GameObject("Reflection Probe", typeof(RealtimeReflectionsActivator));
        new GameObject("GarageStarter", typeof(GarageStarter)).GetComponent<GarageStarter>().state = state;
        // The garage camera that full-screen dialogs switch off, the music panel and the Android
        // music picker the Java side calls back by name.
        Camera.main.GetComponent<MainCameraController>().camera = Camera.main;
        var miniPlayer = new GameObject("MiniPlayer", typeof(MiniPlayer)).GetComponent<MiniPlayer>();
        miniPlayer.isGarage = true;
        miniPlayer.colors = new System.Collections.Generic.List<Color> { Color.red, Color.yellow, Color.cyan };
        miniPlayer.durationColorChange = 3f;
        new GameObject("NativeMusicPicker", typeof(NativeMusicPicker)).GetComponent<NativeMusicPicker>().returnType = NativeMusicPicker.ReturnType.Path;
        if (state == GarageStarterState.GARAGE)
        {
            new GameObject("GarageView", typeof(GarageView));
        }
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
            // A district with one traffic route, five pooled traffic cars (each rests 25 s after a
            // spawn) and a brake zone on the route.
            var way = new GameObject("Way", typeof(SAICWaypointsContainer)).GetComponent<SAICWaypointsContainer>();
            for (int i = 0; i < 4; i++)
            {
                var point = new GameObject("Waypoint " + i).transform;
                point.SetParent(way.transform);
                point.position = new Vector3(30 * (i % 2), 0, 30 * (i / 2));
                way.waypoints.Add(point);
            }
            var pool = new GameObject("TrafficPool", typeof(TrafficPool)).GetComponent<TrafficPool>();
            pool.spawnedCarWaitTime = 25;
            for (int i = 0; i < 5; i++)
            {
                var bot = new GameObject("Traffic car " + i, typeof(SAICSmartAICar));
                bot.GetComponent<SAICSmartAICar>().lastSpawnTime = -pool.spawnedCarWaitTime;
                bot.SetActive(false);
                pool.BotsList.Add(bot.GetComponent<SAICSmartAICar>());
            }
            var sector = new GameObject("Sector", typeof(CitySector)).GetComponent<CitySector>();
            sector.sectorName = "Downtown";
            sector.ways.Add(way);
            var brakeZone = new GameObject("Brake zone", typeof(SAICBrakeZone), typeof(BoxCollider));
            new GameObject("Brake zones", typeof(SAICBrakeZonesContainer)).GetComponent<SAICBrakeZonesContainer>().brakeZones.Add(brakeZone.transform);
            // Below the streets, the zone that puts a fallen car back at the scene's start.
            new GameObject("Respawn zone", typeof(CarRespawner), typeof(BoxCollider)).transform.position = new Vector3(0, -50, 0);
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
