/*
 * Calls Init on the two injected analytics models when the gameplay UI context initializes.
 */
using CalsaLio.Analytics.Models;
using CalsaLio.Economy.Currency;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    public class GameplayUIContextInitializer : IContextInitializer
    {
        [Inject]
        private BottomMenuAnalyticsModel bottomMenuAnalytics;
        [Inject]
        private ContinueAnalyticsModel continueAnalytics;
        
        /// <summary>
        /// Both fields must be injected before this runs; otherwise Init is called on null.
        /// </summary>
        public void InitializeContext()
        {
            bottomMenuAnalytics.Init();
            continueAnalytics.Init();
        }
    }
}
