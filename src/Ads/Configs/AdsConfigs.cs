using System;
using System.Collections.Generic;
using CalsaLio.Ads.Data;
using CalsaLio.Config;

namespace CalsaLio.Ads.Configs {
    public class AdsConfig : AbstractConfig {
        public AdsProviderConfig MoPub;
        /// <summary>
        /// Least time in seconds from the last ad to a Death or Restart interstitial.
        /// </summary>
        public float InterstitialSpacing;
    }

    /// <summary>
    /// Provider ids in the order the ads model asks them.
    /// </summary>
    public class AdsWaterfallConfig : AbstractConfig {
        public List<string> Providers;
    }

    [Serializable]
    public class AdsProviderConfig {
        public string AppID;
        public List<AdPlacementData> Placements;

        public AdPlacementData GetAdPlacementData(AdPlacement placement) => Placements.Find(p => p.Placement == placement);

        public AdPlacementData GetAdPlacementData(string unitId) => Placements.Find(p => p.ID == unitId);
    }

    /// <summary>
    /// An ad unit id and the placement it serves.
    /// </summary>
    [Serializable]
    public class AdPlacementData {
        public string ID;
        public AdPlacement Placement;
    }
}
