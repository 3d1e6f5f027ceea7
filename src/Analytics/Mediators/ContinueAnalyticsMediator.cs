/*
 * Logs continue button events under gameplay continue. A click is logged every time, but shown
 * only when allowed.
 */
using CalsaLio.Analytics.Models;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class ContinueAnalyticsMediator : HButtonMediator<ContinueButton>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private ContinueAnalyticsModel continueAnalytics;

        protected override void OnClick()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.Continue.CONTINUE_BUTTON_CLICK)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .ST2(AnalyticsCategory.Gameplay.CONTINUE));
        }

        /// <summary>
        /// Unity calls this each time the button object is enabled. The model's CanLogContinue flag
        /// decides whether that showing is logged.
        /// </summary>
        private void OnEnable()
        {
            if (continueAnalytics.CanLogContinue)
            {
                analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.Continue.CONTINUE_BUTTON_SHOWN)
                    .ST1(AnalyticsCategory.GAMEPLAY)
                    .ST2(AnalyticsCategory.Gameplay.CONTINUE));
            }
        }
    }
}
