using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, for a new player whose data lives in a folder of its own, and
/// steps its frames. The game server stand-in runs only when a test starts it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float FRAME = 1f / 30f;
    private static bool _scenesRegistered;

    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected GameServer Server;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Folder, "player"));
        // Nothing listens there: without a started server every request fails, as offline.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
        Environment.SetEnvironmentVariable("FB_USER_ID", null);
        Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", null);
        EngineLoop.Reset();
        if (!_scenesRegistered)
        {
            GameScenes.Register();
            _scenesRegistered = true;
        }
    }

    protected void StartServer()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Server = GameServer.Start(port, Path.Combine(Folder, "server"));
        Server.Log = line => Console.Error.WriteLine("SERVER " + line);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.BaseUrl);
    }

    /// <summary>
    /// Launches the game and waits for the main menu.
    /// </summary>
    protected void Boot()
    {
        SceneManager.LoadScene(GameScenes.FIRST_SCENE);
        RunUntil(() => Opened<MainMenuDialog>() != null);
        // With a server, the start chain that the menu begins has its answers in real time.
        float shown = Time.time;
        RunUntil(() => Server == null || Time.time > shown + 0.5f);
        Run(0.5f);
    }

    /// <summary>
    /// Quits and launches again with the same saved data.
    /// </summary>
    protected void Restart()
    {
        Application.Quit();
        EngineLoop.Reset();
        Boot();
    }

    /// <summary>
    /// Signs in from the main menu with the local identity id / name and waits for the account link.
    /// </summary>
    protected void SignIn(string id, string name)
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", id);
        Environment.SetEnvironmentVariable("FB_USER_NAME", name);
        Opened<MainMenuDialog>().LoginToFB();
        RunUntil(() => Player.nickname == name);
    }

    /// <summary>
    /// Quits and starts the game on another device: signed out, with a data folder of its own.
    /// </summary>
    protected void NewDevice(string folder)
    {
        Facebook.Unity.FB.LogOut();
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Folder, folder));
        Boot();
    }

    /// <summary>
    /// A player "Rival" signs in and sends the server a hopping record with these hop times; then the
    /// game starts on the device "me".
    /// </summary>
    protected void RivalPostsHops(params float[] hops)
    {
        SignIn("rival", "Rival");
        var record = new UI.LastHoppingData { CarID = "Starter", CarGarageID = CarManager.ins.currentCarData.GarageID };
        record.HoppingSeconds1.AddRange(hops);
        Player.LastHopping = record;
        bool sent = false;
        PlatformManager.ins.SyncLastHopping(() => sent = true);
        RunUntil(() => sent);
        NewDevice("me");
    }

    protected static void Run(float seconds)
    {
        EngineLoop.Run(seconds, FRAME);
    }

    /// <summary>
    /// Steps frames until done, for at most maxSeconds of real time (the game runs about four
    /// times faster, and server answers arrive in real time).
    /// </summary>
    protected static void RunUntil(Func<bool> done, float maxSeconds = 20)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < maxSeconds)
        {
            EngineLoop.Step(FRAME);
            System.Threading.Thread.Sleep(8);
        }
        Assert.True(done(), "the game did not get there in " + maxSeconds + " s");
    }

    protected static T Opened<T>() where T : BaseDialog
    {
        return ManagerLocator.Get<IDialogManager>().GetOpenedDialog<T>();
    }

    protected static IDialogManager Dialogs
    {
        get { return ManagerLocator.Get<IDialogManager>(); }
    }

    /// <summary>
    /// Takes the device off the network.
    /// </summary>
    protected static void Offline()
    {
        Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", "NotReachable");
    }

    protected static ISettingsAssistant Player
    {
        get { return AssistantLocator.Get<ISettingsAssistant>(); }
    }

    public virtual void Dispose()
    {
        Facebook.Unity.FB.LogOut();
        EngineLoop.Reset();
        if (Server != null)
        {
            Server.Stop();
        }
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}
