/*
 * Logs music toggle changes under menu and options.
 */
using CalsaLio.Settings;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class MusicAnalyticsMediator : HToggleMediator<MusicToggle>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        /// <summary>
        /// True logs music turned on, and false logs music turned off.
        /// </summary>
        protected override void OnClick(bool value)
        {
            LogEvent(value
                ? AnalyticsCategory.Menu.Options.MUSIC_TURNED_ON
                : AnalyticsCategory.Menu.Options.MUSIC_TURNED_OFF);
        }

        private void LogEvent(string eventName)
        {
            analytics.LogEvent(factory.CreateEvent(eventName).ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.OPTIONS));
        }
    }
}
