// Stand-in for UnityEngine.Resources: assets are JSON files under "Resources" beside the program, read through JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public sealed class Resources {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static ILookup<string, Type> typesByName;
        static int assemblyCount;

        static Resources() => Engine.Resetting += loaded.Clear;

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance) => Get(path.Trim('/'), systemTypeInstance, true);

        public static T[] LoadAll<T>(string path) where T : Object {
            string folder = Path.Combine(Root, path.Trim('/'));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories) : new string[0];
            return files.Select(f => Path.GetRelativePath(Root, f)[..^5]).OrderBy(k => k, StringComparer.Ordinal)
                .Select(k => Get(k, typeof(T), false)).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.Registry.OfType<T>().Where(o => o != null).ToArray();

        // An unloaded asset is gone like in Unity: it compares equal to null and the next Load reads the file again.
        public static void UnloadAsset(Object assetToUnload) {
            foreach (string key in loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) {
                loaded.Remove(key);
                Object.DestroyImmediate(assetToUnload);
            }
        }

        // One asset per path, of the type named like the file if it fits the request, else (for Load) the requested one.
        static Object Get(string key, Type requested, bool fallBack) {
            if (loaded.TryGetValue(key, out Object asset) && asset != null) return requested.IsInstanceOfType(asset) ? asset : null;
            string file = Path.Combine(Root, key + ".json"), name = Path.GetFileName(key);
            Type type = TypeNamed(name, requested) ?? (fallBack && IsAsset(requested) && requested != typeof(Object) ? requested : null);
            if (type == null || !File.Exists(file)) return null;
            asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return loaded[key] = asset;
        }

        static bool IsAsset(Type t) => !t.IsAbstract && !t.ContainsGenericParameters && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject);

        static Type TypeNamed(string name, Type requested) {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length != assemblyCount) {
                assemblyCount = assemblies.Length;
                typesByName = assemblies.SelectMany(Types).Where(t => t != null && typeof(Object).IsAssignableFrom(t)).ToLookup(t => t.Name);
            }
            return typesByName[name].FirstOrDefault(t => requested.IsAssignableFrom(t) && IsAsset(t));
        }

        static Type[] Types(Assembly assembly) {
            try { return assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types; }
        }
    }
}
