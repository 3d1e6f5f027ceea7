/*
 * Logs a reward collected event under gameplay result, using the injected collected amount as
 * Value.
 */
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class CurrencyBonusCollectedAnalyticsCommand : HCommand
    {
        [Inject] private int amount;
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        public override void Execute()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.Result.REWARD_COLLECTED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .ST2(AnalyticsCategory.Gameplay.RESULT)
                .Value(amount));
        }
    }
}
