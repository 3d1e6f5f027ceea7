using CalsaLio.Statistics.API;
using JetBrains.Annotations;

namespace CalsaLio.Statistics.Implementation
{
    /// <summary>
    /// Model containing statistics data, that is refreshed every session. 
    /// </summary>
    [UsedImplicitly]
    public class SessionStatisticsModel : ISessionStatistics
    {
        /// <summary>
        /// Plain in-memory properties, so every value starts at zero each session.
        /// </summary>
        public float LastGameStartTime { get; set; }
        public float LastGameDuration { get; set; }
        
        public float LastInterstitialAdTime { get; set; }
    }
}
