/*
 * Declares the contract each ad provider meets and a base class that keeps that provider's config
 * for subclasses. Callers init with a consent flag, check readiness and try showing per placement,
 * and get AdResultData through OnAdComplete.
 */
using CalsaLio.Ads.Configs;
using CalsaLio.Ads.Data;
using UnityEngine.Events;

namespace CalsaLio.Ads.Services {
    public interface IAdsProviderService {
        event UnityAction<AdResultData> OnAdComplete;
        string ProviderID { get; }
        void Init(bool targetedAdsConsent = false);
        void SetConsent(bool consent);
        bool IsAdReady(AdPlacement placement);
        bool TryShowAd(AdPlacement placement);
    }

    public abstract class AbstractAdsService : IAdsProviderService {
        /// <summary>
        /// Set once in the constructor; subclasses read their provider settings from it.
        /// </summary>
        protected readonly AdsProviderConfig config;

        protected AbstractAdsService(AdsProviderConfig config) {
            this.config = config;
        }

        public abstract event UnityAction<AdResultData> OnAdComplete;
        public abstract string ProviderID { get; }
        public abstract void Init(bool targetedAdsConsent = false);
        public abstract void SetConsent(bool consent);
        public abstract bool IsAdReady(AdPlacement placement);
        public abstract bool TryShowAd(AdPlacement placement);
    }
}
