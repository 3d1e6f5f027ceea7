/*
 * Wraps the MoPub Android SDK as an ads provider that plays interstitial and rewarded ads. Init
 * subscribes to SDK start-up, starts the SDK and loads network plugins. When start-up finishes,
 * OnInitComplete wires the SDK callbacks and requests an ad for every configured placement. The
 * load, show and fail callbacks keep AdsPlacementsStatus up to date, marking an ad unit ready or
 * not and requesting a new ad after each show or failure. IsAdReady reads that status, and
 * TryShowAd plays the ad. Results reach listeners through OnAdComplete, after an interstitial is
 * dismissed or a rewarded video grants its reward.
 */
using CalsaLio.Ads.Data;
using CalsaLio.Utils.Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using CalsaLio.Ads.Configs;

namespace CalsaLio.Ads.Services
{
    public class MoPubAdsService : AbstractAdsService
    {
        public const string PROVIDER_ID = "mopub";

        /// <summary>
        /// Ready flags keyed by MoPub ad unit ID. It is created in Init, so it is empty until
        /// OnInitComplete seeds it.
        /// </summary>
        private AdsPlacementsStatus adsPlacementsStatus;

        /// <summary>
        /// The caller's own rewarded placement. All rewarded ads share one ad unit, so the reward
        /// callback cannot recover the placement from the ID alone.
        /// </summary>
        private AdPlacement shownPlacement;

        /// <summary>
        /// Every rewarded placement is played through this placement's ad unit.
        /// </summary>
        private const AdPlacement DEFAULT_REWARDED_PLACEMENT = AdPlacement.Currency;

        public MoPubAdsService(AdsProviderConfig config) : base(config)
        {

        }

        public override event UnityAction<AdResultData> OnAdComplete;

        public override void Init(bool targetedAdsConsent = false)
        {
            // Subscribes before InitializeSdk so the start-up callback is not missed.
            MoPubManager.OnSdkInitalizedEvent += OnInitComplete;

            adsPlacementsStatus = new AdsPlacementsStatus();

            var sdkConfig = new MoPubBase.SdkConfiguration
            {
                AdUnitId = config.AppID,
                NetworksToInit = new[]
                {
                    MoPubBase.RewardedNetwork.Unity,
                    MoPubBase.RewardedNetwork.Facebook,
                }
            };

            MoPubAndroid.InitializeSdk(sdkConfig);
            // Only the Death and Restart ad units get interstitial plugins loaded here.
            MoPubAndroid.LoadInterstitialPluginsForAdUnits(new[]
            {
                config.GetAdPlacementData(AdPlacement.Death).ID,
                config.GetAdPlacementData(AdPlacement.Restart).ID
            });
            // Only the shared rewarded ad unit gets rewarded plugins loaded.
            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new[]
            {
                config.GetAdPlacementData(DEFAULT_REWARDED_PLACEMENT).ID
            });
        }

        public override void SetConsent(bool consent)
        {
            if (consent)
            {
                MoPubAndroid.PartnerApi.GrantConsent();
            }
            else
            {
                MoPubAndroid.PartnerApi.RevokeConsent();
            }
        }

        public override bool IsAdReady(AdPlacement placement)
        {
            // Until the SDK reports it is started, no placement counts as ready and no request is
            // made.
            if (!MoPubAndroid.IsSdkInitialized)
            {
                return false;
            }

            var moPubPlacement = GetMoPubPlacement(placement);
            var placementStatus = adsPlacementsStatus.GetPlacementStatus(config, moPubPlacement);

            if (placementStatus)
            {
                return true;
            }

            // A rewarded check that finds no ad also asks for a new one. Interstitials are
            // re-requested only from their show and fail callbacks.
            if (moPubPlacement.IsRewarded())
            {
                RequestRewardedVideo(config.GetAdPlacementData(moPubPlacement).ID);
            }

            return false;
        }

        public override bool TryShowAd(AdPlacement placement)
        {
            // Stored before the readiness check, so it is set even when the method then returns
            // false.
            if (placement.IsRewarded())
            {
                shownPlacement = placement;
            }

            var moPubPlacement = GetMoPubPlacement(placement);

            // Checks the collapsed placement, so any rewarded placement is tested against the
            // Currency ad unit.
            if (!IsAdReady(moPubPlacement))
            {
                return false;
            }

            ShowAdForPlacement(moPubPlacement);
            return true;
        }

        /// <summary>
        /// Runs once the SDK reports start-up. It marks each configured placement not ready before
        /// requesting it, so that IsAdReady stays false until the loaded callback arrives.
        /// </summary>
        private void OnInitComplete(string errorMsg)
        {
            AttachCallbacks();

            foreach (var data in config.Placements)
            {
                adsPlacementsStatus.SetPlacementStatus(data.ID, false);
                RequestAdForPlacement(data);
            }
        }

        private static void RequestAdForPlacement(AdPlacementData placementData)
        {
            if (placementData.Placement.IsRewarded())
            {
                MoPubAndroid.RequestRewardedVideo(placementData.ID);
            }
            else
            {
                MoPubAndroid.RequestInterstitialAd(placementData.ID, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Subscribes the handlers to SDK events. The same OnAdLoaded handles both interstitial and
        /// rewarded loads, because both simply mark the ad unit ready.
        /// </summary>
        private void AttachCallbacks()
        {
            MoPubManager.OnInterstitialShownEvent += OnInterstitialShown;
            MoPubManager.OnInterstitialLoadedEvent += OnAdLoaded;
            MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailed;
            MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissed;

            MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShown;
            MoPubManager.OnRewardedVideoLoadedEvent += OnAdLoaded;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceived;
            MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailed;
        }

        private void OnInterstitialShown(string adUnitID)
        {
            // An ad that has been shown is spent, so its unit is marked not ready and a new ad is
            // requested right away.
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            MoPubAndroid.RequestInterstitialAd(adUnitID, string.Empty, string.Empty);
        }

        private void OnAdLoaded(string adUnitID)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, true);
        }

        private void OnInterstitialFailed(string adUnitID, string message)
        {
            // A failed load is retried at once with the same ad unit.
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            MoPubAndroid.RequestInterstitialAd(adUnitID, string.Empty, string.Empty);
        }

        private void OnInterstitialDismissed(string adUnitID)
        {
            // Interstitial results are reported on dismissal, always as Finished, with the
            // placement found from the ad unit ID.
            OnAdComplete.Dispatch(new AdResultData(GetPlacement(config, adUnitID), AdResult.Finished, ProviderID));
        }

        private void OnRewardedVideoShown(string adUnitID)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            RequestRewardedVideo(adUnitID);
        }

        private void RequestRewardedVideo(string adUnitID)
        {
            // Maps the ad unit back to its placement and collapses it to the default rewarded one.
            // Any rewarded unit therefore requests the shared Currency unit.
            var moPubPlacement = GetMoPubPlacement(GetPlacement(config, adUnitID));
            MoPubAndroid.RequestRewardedVideo(GetPlacementID(config, moPubPlacement));
        }

        private void OnRewardedVideoFailed(string adUnitID, string message)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            RequestRewardedVideo(adUnitID);
        }

        private void OnRewardedVideoReceived(string adUnitID, string message, float reward)
        {
            // Reports the placement saved in TryShowAd rather than one looked up from the ad unit
            // ID.
            OnAdComplete.Dispatch(new AdResultData(shownPlacement, AdResult.Finished, ProviderID));
        }

        private void ShowAdForPlacement(AdPlacement placement)
        {
            // Interstitial placements use ShowInterstitialAd, and every other placement is shown
            // as a rewarded video.
            var placementID = GetPlacementID(config, placement);

            if (placement.IsInterstitial())
            {
                MoPubAndroid.ShowInterstitialAd(placementID);
                return;
            }

            MoPubAndroid.ShowRewardedVideo(placementID);
        }

        public override string ProviderID { get { return PROVIDER_ID; } }

        private static string GetPlacementID(AdsProviderConfig config, AdPlacement placement)
        {
            return config.GetAdPlacementData(placement).ID;
        }

        private static AdPlacement GetPlacement(AdsProviderConfig config, string placementID)
        {
            return config.GetAdPlacementData(placementID).Placement;
        }

        private static AdPlacement GetMoPubPlacement(AdPlacement placement)
        {
            // For example, a rewarded placement becomes Currency, while Death stays Death.
            return placement.IsRewarded() ? DEFAULT_REWARDED_PLACEMENT : placement;
        }
    }

    /// <summary>
    /// Tracks whether each ad unit ID has a loaded ad. The last SetPlacementStatus call for an ID
    /// wins.
    /// </summary>
    public class AdsPlacementsStatus
    {
        private readonly Dictionary<string, bool> placementStatuses = new Dictionary<string, bool>();

        public void SetPlacementStatus(string placement, bool status)
        {
            placementStatuses[placement] = status;
        }

        public bool GetPlacementStatus(AdsProviderConfig config, AdPlacement adPlacement)
        {
            var placementID = config.GetAdPlacementData(adPlacement).ID;
            // When the ID is absent, FirstOrDefault returns a pair with a null key, which
            // IsPlacementReady treats as not ready.
            var placementPair = placementStatuses.FirstOrDefault(x => x.Key == placementID);

            if (adPlacement.IsRewarded())
            {
                // A rewarded unit must also be confirmed by the SDK itself, not only by the cached
                // flag.
                return IsPlacementReady(placementPair) && MoPubAndroid.HasRewardedVideo(placementID);
            }

            return IsPlacementReady(placementPair);
        }

        private static bool IsPlacementReady(KeyValuePair<string, bool> pair)
        {
            return !string.IsNullOrEmpty(pair.Key) && pair.Value;
        }
    }
}
