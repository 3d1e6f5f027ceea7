// Stand-in for UnityEngine.PlayerPrefs: int, float and string keys kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {
    public class PlayerPrefs {
        // A key holds one int, float or string at a time, like Unity's.
        static Dictionary<string, object> store;

        static PlayerPrefs() => Engine.Resetting += () => store = null;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Get<object>(key, null) != null;
        public static void DeleteAll() => Change(s => s.Clear());
        static void Set(string key, object value) => Change(s => s[key] = value);

        static T Get<T>(string key, T defaultValue) => Store().TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;

        // Every change is written at once. File shape: { "ints": { key: n }, "floats": { key: x }, "strings": { key: "s" } }.
        static void Change(System.Action<Dictionary<string, object>> change) {
            // Unity keeps prefs in a platform store and writes them to disk on Save or on quit;
            // this stub rewrites its JSON file after every Set or DeleteAll.
            change(Store());
            var root = new JsonObject { ["ints"] = Section<int>(), ["floats"] = Section<float>(), ["strings"] = Section<string>() };
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        static JsonObject Section<T>() => new JsonObject(store.Where(p => p.Value is T).Select(p => KeyValuePair.Create(p.Key, (JsonNode)JsonValue.Create((T)p.Value))));

        static Dictionary<string, object> Store() {
            if (store != null) return store;
            store = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return store;
            foreach (var section in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject()) {
                foreach (var pair in section.Value.AsObject()) {
                    store[pair.Key] = section.Key == "ints" ? pair.Value.GetValue<int>() : section.Key == "floats" ? pair.Value.GetValue<float>() : (object)(string)pair.Value;
                }
            }
            return store;
        }
    }
}
