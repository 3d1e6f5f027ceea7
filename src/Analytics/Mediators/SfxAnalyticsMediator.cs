/*
 * Logs sound effect toggle changes under menu and options.
 */
using CalsaLio.Settings;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class SfxAnalyticsMediator : HToggleMediator<SfxToggle>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        /// <summary>
        /// True logs sound turned on, and false logs sound turned off.
        /// </summary>
        protected override void OnClick(bool value)
        {
            LogEvent(value
                ? AnalyticsCategory.Menu.Options.SOUND_TURNED_ON
                : AnalyticsCategory.Menu.Options.SOUND_TURNED_OFF);
        }

        private void LogEvent(string eventName)
        {
            analytics.LogEvent(factory.CreateEvent(eventName).ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.OPTIONS));
        }
    }
}
