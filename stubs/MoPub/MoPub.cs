// Stand-in for the MoPub Unity plugin (MoPubBase, MoPubManager, MoPubAndroid): simulated init, loads and shows on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase {
    public struct SdkConfiguration {
        public string AdUnitId;
        public RewardedNetwork[] NetworksToInit;
    }

    public class RewardedNetwork {
        public static readonly RewardedNetwork Unity = new(), Facebook = new();
    }
}

// Holds the simulation too, since only it can raise its events.
public static class MoPubManager {
    public static event Action<string> OnSdkInitalizedEvent, OnInterstitialLoadedEvent, OnInterstitialShownEvent,
        OnInterstitialDismissedEvent, OnRewardedVideoLoadedEvent, OnRewardedVideoShownEvent, OnRewardedVideoClosedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent, OnRewardedVideoFailedEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static bool initialized;
    internal static readonly HashSet<(bool, string)> loading = new(), loaded = new();

    static MoPubManager() => Engine.Resetting += () => {
        initialized = false;
        loading.Clear();
        loaded.Clear();
        OnSdkInitalizedEvent = OnInterstitialLoadedEvent = OnInterstitialShownEvent = OnInterstitialDismissedEvent =
            OnRewardedVideoLoadedEvent = OnRewardedVideoShownEvent = OnRewardedVideoClosedEvent = null;
        OnInterstitialFailedEvent = OnRewardedVideoFailedEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
    };

    internal static void Init(string id) => Engine.NextFrame(() => {
        initialized = true;
        OnSdkInitalizedEvent?.Invoke(id);
    });

    internal static void Request(bool rewarded, string id) {
        if (loading.Add((rewarded, id))) Engine.NextFrame(() => {
            loading.Remove((rewarded, id));
            loaded.Add((rewarded, id));
            (rewarded ? OnRewardedVideoLoadedEvent : OnInterstitialLoadedEvent)?.Invoke(id);
        });
    }

    // Shown at once; after 1 s unscaled the reward and close (rewarded) or the dismissal (interstitial).
    internal static void Show(bool rewarded, string id) {
        if (!loaded.Remove((rewarded, id))) {
            (rewarded ? OnRewardedVideoFailedEvent : OnInterstitialFailedEvent)?.Invoke(id, "No ad loaded");
            return;
        }
        Debug.Log($"[MoPub] Showing {(rewarded ? "rewarded" : "interstitial")} ad {id}");
        (rewarded ? OnRewardedVideoShownEvent : OnInterstitialShownEvent)?.Invoke(id);
        Engine.Delay(1f, () => {
            if (!rewarded) OnInterstitialDismissedEvent?.Invoke(id);
            else {
                // The reward label is always empty and the amount always 1, whereas the plugin
                // reports the reward set up for the ad unit.
                OnRewardedVideoReceivedRewardEvent?.Invoke(id, "", 1f);
                OnRewardedVideoClosedEvent?.Invoke(id);
            }
        });
    }
}

public class MoPubAndroid : MoPubBase {
    public static bool IsSdkInitialized => MoPubManager.initialized;
    public static void InitializeSdk(SdkConfiguration config) => MoPubManager.Init(config.AdUnitId);
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }
    /// <summary>
    /// keywords and userDataKeywords are ignored, whereas the plugin passes them on for ad
    /// targeting.
    /// </summary>
    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "") =>
        MoPubManager.Request(false, adUnitId);
    public static void RequestRewardedVideo(string adUnitId) => MoPubManager.Request(true, adUnitId);
    public static bool HasRewardedVideo(string adUnitId) => MoPubManager.loaded.Contains((true, adUnitId));
    public static void ShowInterstitialAd(string adUnitId) => MoPubManager.Show(false, adUnitId);
    public static void ShowRewardedVideo(string adUnitId) => MoPubManager.Show(true, adUnitId);

    public static class PartnerApi {
        /// <summary>
        /// Both do nothing here, whereas in the plugin they pass the user's consent choice to the
        /// MoPub SDK.
        /// </summary>
        public static void GrantConsent() { }
        public static void RevokeConsent() { }
    }
}
