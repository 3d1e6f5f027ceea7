/*
 * Logs launch-funnel analytics. A launch event fires when the app starts, a launch-opened event
 * once the gameplay scenes are up, a back-opened event on each game restart, and a resume event
 * when the app returns from pause. Init wires all three sources.
 */
using System.Collections;
using strange.extensions.injector.api;
using JetBrains.Annotations;

using CalsaLio.Core.Signals;
using CalsaLio.Utils;

namespace CalsaLio.Analytics.Models {
    [UsedImplicitly]
    public class LaunchAnalyticsModel {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private AppStartSignal appStart;
        [Inject] private GameRestartSignal gameRestart;

        public void Init() {
            appStart.AddListener(OnAppStart);
            gameRestart.AddListener(OnGameRestart);
            PauseManager.OnPause += OnApplicationPause;
        }

        private void OnAppStart() {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Launch.LAUNCH).ST1(AnalyticsCategory.LAUNCH).Value(1));
            CoroutineManager.StartCoroutine(LogLaunchOpened());
        }

        private void OnGameRestart() {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Launch.BACK_OPENED).ST1(AnalyticsCategory.LAUNCH).Value(1));
        }

        /// <summary>
        /// Polls once per frame until both gameplay scenes report loaded, so launch-opened always
        /// comes after launch and never before the scenes exist.
        /// </summary>
        private IEnumerator LogLaunchOpened() {
            while (!CheckScenesLoaded()) {
                yield return null;
            }

            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Launch.LAUNCH_OPENED).ST1(AnalyticsCategory.LAUNCH).Value(1));
        }

        /// <summary>
        /// Only the unpause transition counts; the pause itself (true) is ignored.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) return;
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Launch.RESUME).ST1(AnalyticsCategory.LAUNCH).Value(1));
        }

        private bool CheckScenesLoaded() {
            return SceneUtils.IsSceneLoaded("Gameplay")
                && SceneUtils.IsSceneLoaded("GameplayUI");
        }
    }
}
