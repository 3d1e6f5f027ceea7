/*
 * Logs how the quit window is used: once when it is shown, and once when it closes without the app
 * quitting.
 */
using CalsaLio.Quit;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Analytics.Mediators
{
    public class QuitWindowAnalyticsMediator : HMediator<QuitWindow>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        /// <summary>
        /// Set only by OnApplicationQuit, so closing the app is not counted as a no.
        /// </summary>
        private bool isQuitting;

        public override void OnRegister()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Exit.GAME_EXIT_DISPLAYED)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.EXIT));
        }
        public override void OnRemove()
        {
            // Removing the window during application quit skips the game exit no event.
            if (!isQuitting)
            {
                analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Exit.GAME_EXIT_NO)
                    .ST1(AnalyticsCategory.MENU)
                    .ST2(AnalyticsCategory.Menu.EXIT));
            }
        }

        /// <summary>
        /// Unity message sent before the application quits.
        /// </summary>
        private void OnApplicationQuit()
        {
            isQuitting = true;
        }
    }
}
