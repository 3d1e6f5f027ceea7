/*
 * Records whether a game has started and logs a continue-time-end analytics event each time the
 * continue countdown completes. Init must be called to subscribe both listeners. CanLogContinue
 * stays false until the start signal fires, and nothing in this class sets it back.
 */
using strange.extensions.injector.api;
using JetBrains.Annotations;

using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;

namespace CalsaLio.Analytics.Models {
    [UsedImplicitly]
    public class ContinueAnalyticsModel {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private GameStartSignal gameStart;
        [Inject] private OnContinueCompleteSignal continueComplete;

        private bool gameStarted;

        public void Init() {
            gameStart.AddListener(OnGameStart);
            continueComplete.AddListener(OnTimerComplete);
        }

        private void OnGameStart() {
            gameStarted = true;
        }

        private void OnTimerComplete() {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.Continue.CONTINUE_TIME_END).ST1(AnalyticsCategory.GAMEPLAY).ST2(AnalyticsCategory.Gameplay.CONTINUE));
        }

        public bool CanLogContinue { get { return gameStarted; } }
    }
}
