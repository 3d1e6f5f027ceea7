/*
 * Logs a rank clicked event for the leaderboard button, with ST3 set to the current bottom menu
 * state.
 */
using CalsaLio.Analytics.Models;
using CalsaLio.GameplayUI.BottomMenu;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class LeaderboardAnalyticsMediator : HButtonMediator<LeaderboardButton>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private BottomMenuAnalyticsModel bottomMenuAnalytics;

        protected override void OnClick()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Button.RANK_CLICKED)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.BUTTON)
                .ST3(bottomMenuAnalytics.State));
        }
    }
}
