using System.Collections.Generic;
using System.Linq;
using CalsaLio.Ads.Configs;
using CalsaLio.Ads.Data;
using CalsaLio.Ads.Services;
using CalsaLio.Ads.Signals;
using CalsaLio.GDPR;
using JetBrains.Annotations;

namespace CalsaLio.Ads {
    public interface IAdsModel {
        void Init(AdsWaterfallConfig waterfall, List<IAdsProviderService> providers);
        bool IsAdReady(AdPlacement placement);
        bool TryShowAd(AdPlacement placement);
        void SetConsent(bool consent);
    }

    /// <summary>
    /// Asks the providers in the waterfall's order; a provider the waterfall does not name goes last.
    /// </summary>
    [UsedImplicitly]
    public class MoPubAdsModel : IAdsModel {
        [Inject] private OnAdShowSignal onAdShow;
        [Inject] private OnAdCompleteSignal onAdComplete;

        private List<IAdsProviderService> providers = new List<IAdsProviderService>();

        public void Init(AdsWaterfallConfig waterfall, List<IAdsProviderService> providers) {
            this.providers = waterfall == null ? providers : providers.OrderBy(p => {
                int i = waterfall.Providers.IndexOf(p.ProviderID);
                return i < 0 ? int.MaxValue : i;
            }).ToList();

            foreach (var provider in this.providers) {
                provider.OnAdComplete += onAdComplete.Dispatch;
                provider.Init(GDPRController.GetAdsConsent());
            }
        }

        public bool IsAdReady(AdPlacement placement) => providers.Any(p => p.IsAdReady(placement));

        public bool TryShowAd(AdPlacement placement) {
            foreach (var provider in providers) {
                if (provider.TryShowAd(placement)) {
                    onAdShow.Dispatch(new AdShowData(placement, provider.ProviderID));
                    return true;
                }
            }
            return false;
        }

        public void SetConsent(bool consent) => providers.ForEach(p => p.SetConsent(consent));
    }
}
