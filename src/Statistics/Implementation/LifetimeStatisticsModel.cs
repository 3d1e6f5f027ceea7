using CalsaLio.Statistics.API;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Statistics.Implementation
{
    /// <summary>
    /// Model containing statistics data, that is saved in <see cref="UnityEngine.PlayerPrefs"/>
    /// and <b>never</b> reset.
    /// </summary>
    /// <remarks>
    /// Changing key of item will reset values of corresponding stat for all users.
    /// </remarks>
    [UsedImplicitly]
    public class LifetimeStatisticsModel : ILifetimeStatistics
    {
        /// <summary>
        /// Each key is this prefix plus the field name, so renaming a field resets that stat for
        /// all users.
        /// </summary>
        private const string KEY_BASE = "CalsaLio.Statistics.";
        
        
        #region Stats
        
        private readonly IntPP gamesPlayed = new IntPP(KEY_BASE + nameof(gamesPlayed), 0);
        public int GamesPlayed
        {
            // Reads through the implicit conversion from IntPP to int.
            get => gamesPlayed;
            set => gamesPlayed.Value = value;
        }
        
        private readonly IntPP sessionsCount = new IntPP(KEY_BASE + nameof(sessionsCount), 0);
        public int SessionsCount
        {
            get => sessionsCount;
            set => sessionsCount.Value = value;
        }
        
        /// <summary>
        /// Reads 0 until a value has been saved.
        /// </summary>
        private readonly FloatPP lastAdTime = new FloatPP(KEY_BASE + nameof(lastAdTime), 0f);
        public float LastAdTime
        {
            get => lastAdTime;
            set => lastAdTime.Value = value;
        }
        
        
        #endregion
    }
}
