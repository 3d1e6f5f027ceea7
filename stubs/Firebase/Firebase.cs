// Stand-in for the Firebase Unity SDK (App, Extensions, Auth, Analytics, RemoteConfig): no network; the signed-in
// user is kept in the device's data folder, remote config values come from the file FIREBASE_REMOTE_CONFIG_PATH names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase {
    public sealed class AppOptions {
        public Uri DatabaseUrl { get; set; }
        public string ApiKey { get; set; }
        public string AppId { get; set; }
        public string ProjectId { get; set; }
    }

    public sealed class FirebaseApp {
        static readonly Dictionary<string, FirebaseApp> apps = new();
        static FirebaseApp() => Engine.Resetting += apps.Clear;

        // An app of a name that exists already is returned as it is.
        public static FirebaseApp Create(AppOptions options, string name = "[DEFAULT]") =>
            apps.TryGetValue(name, out var app) ? app : apps[name] = new FirebaseApp();
    }
}

namespace Firebase.Extensions {
    // Continuations run on the engine's next frame (which logs what they throw).
    public static class TaskExtension {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> then) => Later(task, () => then(task));

        static Task Later(Task task, Action run) {
            var done = new TaskCompletionSource<bool>();
            task.ContinueWith(_ => Engine.NextFrame(() => {
                run();
                done.SetResult(true);
            }), TaskContinuationOptions.ExecuteSynchronously);
            return done.Task;
        }
    }
}

namespace Firebase.Auth {
    public sealed class FirebaseUser {
        internal FirebaseUser(string id) => UserId = id;
        public string UserId { get; }
    }

    // The user, once signed in, is kept on the device and is the current user at the next start.
    public sealed class FirebaseAuth {
        static FirebaseAuth instance;
        static FirebaseAuth() => Engine.Resetting += () => instance = null;

        static string FilePath => Path.Combine(Application.persistentDataPath, "FirebaseUser.txt");

        public static FirebaseAuth DefaultInstance => instance ??= new FirebaseAuth {
            CurrentUser = File.Exists(FilePath) ? new FirebaseUser(File.ReadAllText(FilePath)) : null
        };
        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInAnonymouslyAsync() {
            if (CurrentUser == null) {
                CurrentUser = new FirebaseUser(Guid.NewGuid().ToString("N"));
                File.WriteAllText(FilePath, CurrentUser.UserId);
            }
            return Task.FromResult(CurrentUser);
        }
    }
}

namespace Firebase.Analytics {
    public sealed class Parameter {
        public Parameter(string name, string value) { }
        public Parameter(string name, long value) { }
        public Parameter(string name, double value) { }
    }

    public static class FirebaseAnalytics {
        public static void LogEvent(string name, params Parameter[] parameters) { }
    }
}

namespace Firebase.RemoteConfig {
    public struct ConfigValue {
        internal string value;
        public string StringValue => value ?? "";
    }

    public sealed class ConfigInfo {
        public DateTime FetchTime { get; internal set; } = DateTime.UnixEpoch;
    }

    // A fetch brings and activates the key -> string values of the JSON file FIREBASE_REMOTE_CONFIG_PATH names; unset, none.
    public sealed class FirebaseRemoteConfig {
        static FirebaseRemoteConfig instance;
        static FirebaseRemoteConfig() => Engine.Resetting += () => instance = null;

        Dictionary<string, string> values = new();

        public static FirebaseRemoteConfig DefaultInstance => instance ??= new FirebaseRemoteConfig();
        public ConfigInfo Info { get; } = new ConfigInfo();
        public IEnumerable<string> Keys => values.Keys;
        public ConfigValue GetValue(string key) => new() { value = values.GetValueOrDefault(key) };

        public Task<bool> FetchAndActivateAsync() {
            string path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG_PATH");
            values = string.IsNullOrEmpty(path) ? new() : JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
            Info.FetchTime = DateTime.UtcNow;
            return Task.FromResult(values.Count > 0);
        }
    }
}
