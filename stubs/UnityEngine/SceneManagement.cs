// Stand-in for UnityEngine.SceneManagement: scenes by name and build index, built by callbacks the start registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        internal readonly int handle;

        internal Scene(int handle) {
            this.handle = handle;
        }

        private SceneManager.SceneData Data => SceneManager.Find(handle);

        public string name => handle == SceneManager.DontDestroyOnLoadHandle ? "DontDestroyOnLoad" : Data?.name;

        public int buildIndex => Data?.buildIndex ?? -1;

        public bool isLoaded => Data != null;

        public GameObject[] GetRootGameObjects() {
            int h = handle;
            return Engine.GameObjects.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }
    }

    public static class SceneManager {
        internal class SceneData {
            public int handle;
            public string name;
            public int buildIndex;
        }

        internal const int DontDestroyOnLoadHandle = -1;
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        private static readonly List<KeyValuePair<string, Action>> buildList = new List<KeyValuePair<string, Action>>();
        private static readonly List<Action> pending = new List<Action>();
        private static readonly Stack<int> building = new Stack<int>();
        private static int nextHandle = 1;
        private static int activeHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Registers a scene in build order; its callback builds the objects the scene holds.
        public static void AddToBuild(string name, Action build) => buildList.Add(new KeyValuePair<string, Action>(name, build));

        internal static SceneData Find(int handle) => scenes.FirstOrDefault(s => s.handle == handle);

        internal static int CurrentHandleForNewObjects => building.Count > 0 ? building.Peek() : activeHandle;

        public static Scene GetActiveScene() => new Scene(activeHandle);

        public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.name == name)?.handle ?? 0);

        /// <summary>
        /// The scene is built at once, inside this call, whereas Unity's LoadScene finishes loading
        /// in the next frame.
        /// </summary>
        public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Load(buildIndex, mode);

        // Loads at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            // A name missing from the build list gives index -1 here, so an operation is still
            // returned and the load fails only when it runs; Unity logs an error instead.
            return LoadSceneAsync(buildList.FindIndex(s => s.Key == sceneName), mode);
        }

        public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) {
            return Later(() => Load(buildIndex, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) {
            int handle = GetSceneByName(sceneName).handle;
            return Later(() => Unload(Find(handle)));
        }

        private static AsyncOperation Later(Action action) {
            AsyncOperation op = new AsyncOperation();
            pending.Add(() => {
                action();
                op.Complete();
            });
            return op;
        }

        internal static void CompletePendingLoads() {
            Action[] due = pending.ToArray();
            pending.Clear();
            Array.ForEach(due, a => a());
        }

        private static void Load(int buildIndex, LoadSceneMode mode) {
            if (mode == LoadSceneMode.Single) {
                scenes.ToList().ForEach(Unload);
            }
            SceneData data = new SceneData { handle = nextHandle++, name = buildList[buildIndex].Key, buildIndex = buildIndex };
            scenes.Add(data);
            if (mode == LoadSceneMode.Single || scenes.All(s => s.handle != activeHandle)) {
                activeHandle = data.handle;
            }
            Debug.Log("[SceneManager] Loading scene " + data.name + " (" + mode + ")");
            building.Push(data.handle);
            try {
                Engine.Build(buildList[buildIndex].Value);
            } finally {
                building.Pop();
            }
            if (mode == LoadSceneMode.Single) {
                Time.MarkLevelLoad();
            }
            sceneLoaded?.Invoke(new Scene(data.handle), mode);
        }

        private static void Unload(SceneData data) {
            if (data == null) {
                return;
            }
            new Scene(data.handle).GetRootGameObjects().ToList().ForEach(Engine.DestroyNow);
            scenes.Remove(data);
            if (activeHandle == data.handle) {
                activeHandle = scenes.FirstOrDefault()?.handle ?? 0;
            }
        }

        internal static void Clear() {
            buildList.Clear();
            scenes.Clear();
            pending.Clear();
            building.Clear();
            nextHandle = 1;
            activeHandle = 0;
            sceneLoaded = null;
        }
    }
}
