/*
 * Logs one analytics event per score milestone, the first time the best score reaches it. The
 * highest milestone already logged is kept in an IntPP under a fixed key (default 0), and
 * milestones at or below it are skipped.
 */
using strange.extensions.injector.api;
using JetBrains.Annotations;

using CalsaLio.Score;
using CalsaLio.Utils.PlayerPrefs;

namespace CalsaLio.Analytics.Models {
    [UsedImplicitly]
    public class HighScoreAnalyticsModel {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private OnBestScoreChangeSignal onBestScoreChange;

        private readonly int[] highScoresToLog = {10, 25, 50, 75, 100, 150, 200, 250, 500, 1000};
        private const string HIGHEST_SCORE_LOGGED_KEY = "CalsaLio.Analytics.Model.HighestScoreLogged";
        private readonly IntPP highestScoreLogged = new IntPP(HIGHEST_SCORE_LOGGED_KEY, 0);

        public void Init() {
            onBestScoreChange.AddListener(OnBestScore);
        }

        /// <summary>
        /// Walks the thresholds in ascending order and logs each one that is reached and above the
        /// stored mark, raising the mark as it goes. For example, with 10 stored and a new best of
        /// 60, it logs 25 and 50 and stores 50.
        /// </summary>
        private void OnBestScore(int newBestScore) {
            for (var i = 0; i < highScoresToLog.Length; i++) {
                if (highScoresToLog[i] <= newBestScore) {
                    var thresholdHit = highScoresToLog[i];
                    if (thresholdHit > highestScoreLogged) {
                        LogHighScore(thresholdHit);
                    }
                }
            }
        }

        private void LogHighScore(int value) {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.HSCORE_ + value).ST1(AnalyticsCategory.GAMEPLAY));
            highestScoreLogged.Value = value;
        }
    }
}
