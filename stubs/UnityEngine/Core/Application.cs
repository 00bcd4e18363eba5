// Stand-in for UnityEngine.Application, PlayerPrefs and Debug (Unity engine): paths from settings, prefs kept in a file, logs to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>Addresses handed to the device's browser or store app, newest last.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>The environment variable UNITY_PERSISTENT_DATA_PATH moves it (tests use a temporary folder).</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>The build's version; the environment variable UNITY_APP_VERSION sets it.</summary>
        public static string version { get { return Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0"; } }

        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Settable here so a test can choose the platform; in Unity it is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>The device's network state; the environment variable UNITY_INTERNET_REACHABILITY set to NotReachable takes it offline.</summary>
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("UNITY_INTERNET_REACHABILITY") == "NotReachable" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static bool isQuitting { get; private set; }

        public static void OpenURL(string url)
        {
            // Nothing is opened in this stub; Unity hands the address to the system's browser or
            // to the app that handles it.
            openedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unlike Unity's player, which exits, the process keeps running: this only sets the
            // flag, saves the prefs and raises quitting.
            isQuitting = true;
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

        internal static void Log(string message, LogType type)
        {
            Console.Error.WriteLine("[" + type + "] " + message);
            // The stack trace is always empty here, where Unity passes one.
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(Convert.ToString(message), LogType.Log); }
        public static void LogWarning(object message) { Application.Log(Convert.ToString(message), LogType.Warning); }
        public static void LogError(object message) { Application.Log(Convert.ToString(message), LogType.Error); }
        public static void LogException(Exception exception) { Application.Log(exception.ToString(), LogType.Exception); }
        /// <summary>
        /// Empty: nothing is drawn, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = (long)value; }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is long ? (int)(long)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is double ? (float)(double)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }
}
