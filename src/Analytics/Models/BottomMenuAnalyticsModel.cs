/*
 * Tracks which screen the bottom menu is on for analytics, so that button clicks can report it as
 * ST3.
 */
using CalsaLio.Core.Signals;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    [UsedImplicitly]
    public class BottomMenuAnalyticsModel
    {
        [Inject] private GamePauseSignal gamePause;
        [Inject] private GameEndSignal gameEnd;
        [Inject] private GameRestartSignal gameRestart;

        /// <summary>
        /// Starts as "menu". It changes to "pause" on pause and to "game_end" at game end, and
        /// returns to "menu" on restart.
        /// </summary>
        private string state = AnalyticsCategory.MENU;

        public string State => state;

        /// <summary>
        /// Must be called before the state can change. Without it, the signals are never heard and
        /// State stays "menu".
        /// </summary>
        public void Init()
        {
            gamePause.AddListener(OnGamePause);
            gameEnd.AddListener(OnGameEnd);
            gameRestart.AddListener(OnGameRestart);
        }

        private void OnGamePause()
        {
            state = "pause";
        }

        private void OnGameEnd()
        {
            state = "game_end";
        }

        private void OnGameRestart()
        {
            state = AnalyticsCategory.MENU;
        }
    }
}
