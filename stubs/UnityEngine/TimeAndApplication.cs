// Stand-in for UnityEngine.Time, Application, SystemInfo, Debug and AsyncOperation.
using System;
using System.IO;

namespace UnityEngine {
    public static class Time {
        private static float scale = 1f;
        private static float levelLoadTime;

        public static float timeScale {
            get => scale;
            set => scale = Mathf.Max(0f, value);
        }

        public static float unscaledDeltaTime { get; private set; }

        public static float deltaTime => unscaledDeltaTime * scale;

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float timeSinceLevelLoad => time - levelLoadTime;

        internal static void Advance(float frame) {
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            time += frame * scale;
        }

        internal static void MarkLevelLoad() => levelLoadTime = time;

        internal static void Clear() {
            scale = 1f;
            levelLoadTime = unscaledDeltaTime = time = unscaledTime = 0f;
        }
    }

    public static class Application {
        public static string identifier => "com.example.colorjump";

        public static int targetFrameRate { get; set; } = -1;

        // The Assets folder of the working directory, so Screenshots/ lands in the working directory.
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        // PERSISTENT_DATA_PATH when set, so each test or try can have its own.
        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColorJump");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Engine.Quit();

        // No browser here: the URL asked for is printed.
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
    }

    public static class SystemInfo {
        // Made once and kept in the data folder, as the id stays the same on one device.
        public static string deviceUniqueIdentifier {
            get {
                string file = Path.Combine(Application.persistentDataPath, "deviceUniqueIdentifier.txt");
                if (!File.Exists(file)) {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file);
            }
        }
    }

    // Each call prints one line to standard output.
    public static class Debug {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));


        public static void LogError(object message) => Log("[Error] " + message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception) => Log("[Exception] " + exception);
    }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }

        public event Action<AsyncOperation> completed;

        internal void Complete() {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
