/*
 * Logs an about clicked event under menu and options when the about button is clicked.
 */
using CalsaLio.Settings;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class AboutAnalyticsMediator : HButtonMediator<AboutButton>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        protected override void OnClick()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Options.ABOUT_CLICKED)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.OPTIONS));
        }
    }
}
