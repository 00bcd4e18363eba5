// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are built by builders the host registers, not read from files.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        static Scene active;
        static int? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Registers the builder of the next build index: it adds the objects and scripts the scene holds.</summary>
        public static void RegisterScene(string name, Action build)
        {
            builders.Add((name, build));
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            int index = builders.FindIndex(b => b.name == sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builders.Count)
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
            pending = sceneBuildIndex;
            // This loads at once when called outside a frame; Unity always defers LoadScene to the
            // next frame, so objects of the old scene still exist right after the call there.
            if (!EngineLoop.InFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            foreach (var root in GameObject.sceneObjects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                EngineLoop.DestroyNow(root);
            active = new Scene { name = builders[index].name, buildIndex = index };
            Time.LevelLoaded();
            builders[index].build();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = default(Scene);
            pending = null;
        }
    }
}
