/*
 * Logs a video finished event when an ad completes, tagged with the placement, the provider and
 * whether the placement is rewarded.
 */
using CalsaLio.Ads.Data;
using CalsaLio.Analytics.Extensions;
using CalsaLio.Config;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class AdCompleteAnalyticsCommand : AnalyticsCommand
    {
        [Inject] private AdResultData resultData;
        [Inject] private IConfigService config;

        public override void Execute()
        {
            // Value defaults to 1. Only a finished Currency ad reports the configured bonus
            // amount, so an amount of 50 in the config gives Value 50.
            var amount = 1;
            if (resultData.placement == AdPlacement.Currency && resultData.result == AdResult.Finished)
            {
                amount = config.GetConfig<CurrencyBonusConfig>().amount;
            }
            
            analytics.LogEvent(Event(AnalyticsCategory.Monetization.VIDEO_FINISHED)
                .ST1(AnalyticsCategory.MONETIZATION)
                .ST2(resultData.placement.ToAnalytics())
                .ST3(resultData.provider)
                .Parameter(AnalyticsCategory.Monetization.Params.REWARDED, resultData.placement.IsRewarded())
                .Value(amount));
        }
    }
}
