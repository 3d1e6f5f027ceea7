/*
 * Logs a game exit yes event under menu and exit when the close application button is clicked.
 */
using CalsaLio.Quit;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class CloseApplicationAnalyticsMediator : HButtonMediator<CloseApplicationButton>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        protected override void OnClick()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Exit.GAME_EXIT_YES)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.EXIT));
        }
    }
}
