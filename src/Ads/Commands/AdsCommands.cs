using System;
using CalsaLio.Ads.Configs;
using CalsaLio.Ads.Data;
using CalsaLio.Config;
using CalsaLio.Statistics.API;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Ads.Commands {
    /// <summary>
    /// The clock of LastAdTime: seconds since 2025 (small enough for a float), taken at the session's start and
    /// advanced by the game's unscaled time, so it holds within a session and across sessions.
    /// </summary>
    public static class AdClock {
        private static readonly double sessionStart = (DateTime.UtcNow - new DateTime(2025, 1, 1)).TotalSeconds - Time.unscaledTime;

        public static float Now => (float)(sessionStart + Time.unscaledTime);
    }

    public class UpdateLastAdTimeCommand : HCommand {
        [Inject] private ILifetimeStatistics lifetime;

        public override void Execute() => lifetime.LastAdTime = AdClock.Now;
    }

    /// <summary>
    /// Shows the interstitial only when AdsConfig.InterstitialSpacing has passed since the last ad.
    /// </summary>
    public abstract class TryShowInterstitialCommand : HCommand {
        [Inject] private IAdsModel ads;
        [Inject] private IConfigService config;
        [Inject] private ILifetimeStatistics lifetime;

        protected abstract AdPlacement Placement { get; }

        public override void Execute() {
            if (AdClock.Now - lifetime.LastAdTime >= config.GetConfig<AdsConfig>().InterstitialSpacing) {
                ads.TryShowAd(Placement);
            }
        }
    }

    public class TryShowDeathAdCommand : TryShowInterstitialCommand {
        protected override AdPlacement Placement => AdPlacement.Death;
    }

    public class TryShowRestartAdCommand : TryShowInterstitialCommand {
        protected override AdPlacement Placement => AdPlacement.Restart;
    }
}
