using System;
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Strange;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Config {
    /// <summary>
    /// A config asset in Resources; its ConfigID is also its key in the remote config.
    /// </summary>
    public abstract class AbstractConfig : ScriptableObject {
        public string ConfigID => GetType().Name;
    }

    public interface IConfigService {
        void Init();

        T GetConfig<T>() where T : AbstractConfig;
    }

    public interface IRemoteConfigService {
        void Fetch(IEnumerable<AbstractConfig> configs);
    }

    public class OnConfigChangeSignal : HSignal { }

    /// <summary>
    /// Loads every config in Resources, then asks the remote config to overwrite them. GetConfig gives null
    /// for a config that is not there.
    /// </summary>
    [UsedImplicitly]
    public class ConfigService : IConfigService {
        [Inject] private IRemoteConfigService remoteConfig;

        private readonly Dictionary<Type, AbstractConfig> configs = new Dictionary<Type, AbstractConfig>();

        public void Init() {
            foreach (AbstractConfig config in Resources.LoadAll<AbstractConfig>(string.Empty)) {
                configs[config.GetType()] = config;
            }
            remoteConfig.Fetch(configs.Values);
        }

        public T GetConfig<T>() where T : AbstractConfig => configs.TryGetValue(typeof(T), out AbstractConfig config) ? (T)config : null;
    }

    /// <summary>
    /// Each remote value whose key is a ConfigID is JSON that overwrites that config.
    /// </summary>
    [UsedImplicitly]
    public class FirebaseRemoteConfigService : IRemoteConfigService {
        public static string LastFetchTime { get; private set; } = "never";

        [Inject] private OnConfigChangeSignal onConfigChange;

        public void Fetch(IEnumerable<AbstractConfig> configs) {
            FirebaseRemoteConfig remote = FirebaseRemoteConfig.DefaultInstance;
            remote.FetchAndActivateAsync().ContinueWithOnMainThread(task => {
                LastFetchTime = remote.Info.FetchTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                foreach (AbstractConfig config in configs.Where(c => remote.Keys.Contains(c.ConfigID))) {
                    JsonUtility.FromJsonOverwrite(remote.GetValue(config.ConfigID).StringValue, config);
                }
                onConfigChange.Dispatch();
            });
        }
    }
}
