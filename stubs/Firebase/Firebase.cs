// Stand-in for the Firebase Unity SDK (App, Extensions, Auth, Analytics, RemoteConfig): in-memory, no network.
using System;
using System.Collections.Generic;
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

        public static FirebaseApp DefaultInstance => Create(new AppOptions());

        // An app of a name that exists already is returned as it is.
        public static FirebaseApp Create(AppOptions options, string name = "[DEFAULT]") =>
            apps.TryGetValue(name, out var app) ? app : apps[name] = new FirebaseApp();
    }
}

namespace Firebase.Extensions {
    // Continuations run on the engine's next frame (which logs what they throw).
    public static class TaskExtension {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> then) => Later(task, () => then(task));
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

    public sealed class FirebaseAuth {
        static FirebaseAuth instance;
        static FirebaseAuth() => Engine.Resetting += () => instance = null;

        public static FirebaseAuth DefaultInstance => instance ??= new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInAnonymouslyAsync() =>
            Task.FromResult(CurrentUser ??= new FirebaseUser(Guid.NewGuid().ToString("N")));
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
        public string StringValue => "";
    }

    public sealed class ConfigInfo {
        public DateTime FetchTime { get; internal set; } = DateTime.UnixEpoch;
    }

    // A fetch succeeds and brings no remote values.
    public sealed class FirebaseRemoteConfig {
        static FirebaseRemoteConfig instance;
        static FirebaseRemoteConfig() => Engine.Resetting += () => instance = null;

        public static FirebaseRemoteConfig DefaultInstance => instance ??= new FirebaseRemoteConfig();
        public ConfigInfo Info { get; } = new ConfigInfo();
        public IEnumerable<string> Keys => new string[0];
        public ConfigValue GetValue(string key) => default;

        public Task<bool> FetchAndActivateAsync() {
            Info.FetchTime = DateTime.UtcNow;
            return Task.FromResult(false);
        }
    }
}
