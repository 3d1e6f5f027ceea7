/*
 * Runs the one-time continue offer. The timer model counts down a configured number of real-time
 * seconds, sends the seconds left each second and sends a completion signal at zero. The button
 * mediator shows each count and asks the ads model for the Continue ad. The skip mediator ends the
 * offer and the game. An offer can be made once until Reset, and Init must run before Start,
 * because Start reads the config.
 */
using System.Collections;
using CalsaLio.Ads;
using CalsaLio.Ads.Data;
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.Strange;
using CalsaLio.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.GameplayUI.Continue {
    public class OnContinueStartSignal : HSignal { }

    /// <summary>
    /// Payload: the seconds left.
    /// </summary>
    public class OnContinueUpdateSignal : HSignal<int> { }

    public class OnContinueCompleteSignal : HSignal { }

    public class ContinueConfig : AbstractConfig {
        /// <summary>
        /// These are the seconds counted down. With 0 the loop never runs, so the completion signal
        /// is sent with no update before it.
        /// </summary>
        public int duration = 5;
    }

    public interface IContinueTimerModel {
        void Init();

        /// <summary>
        /// True until the offer is started; a continue is offered once per game.
        /// </summary>
        bool CanContinue { get; }

        void Start();

        void Stop();

        void Resume();

        /// <summary>
        /// Ends the offer without completing it.
        /// </summary>
        void End();

        void Reset();
    }

    /// <summary>
    /// Counts the offer down each real-time second; Stop pauses it (during an ad), Resume goes on if it was
    /// paused. Running out dispatches OnContinueCompleteSignal.
    /// </summary>
    [UsedImplicitly]
    public class ContinueTimerModel : IContinueTimerModel {
        [Inject] private IConfigService configService;
        [Inject] private OnContinueStartSignal onStart;
        [Inject] private OnContinueUpdateSignal onUpdate;
        [Inject] private OnContinueCompleteSignal onComplete;

        private ContinueConfig config;
        private Coroutine routine;
        /// <summary>
        /// Kept across Stop and Resume, so a resumed count goes on from where it paused instead of
        /// starting over.
        /// </summary>
        private int secondsLeft;
        private bool offered;
        /// <summary>
        /// Set only when Stop really halted a running count, and Resume restarts only from that
        /// state.
        /// </summary>
        private bool paused;

        public bool CanContinue => !offered;

        public void Init() => config = configService.GetConfig<ContinueConfig>();

        public void Start() {
            // Set before counting starts, so CanContinue turns false even if the offer is stopped
            // or ended at once.
            offered = true;
            secondsLeft = config.duration;
            onStart.Dispatch();
            Run();
        }

        public void Stop() {
            // With no running count (never started, ended, or already completed), Stop does
            // nothing and leaves paused false.
            if (routine != null) {
                CoroutineManager.StopCoroutine(routine);
                routine = null;
                paused = true;
            }
        }

        public void Resume() {
            if (paused) {
                paused = false;
                Run();
            }
        }

        public void End() {
            // Clearing paused after Stop means no later Resume restarts the count. The offered
            // flag stays true, so CanContinue stays false until Reset.
            Stop();
            paused = false;
        }

        public void Reset() {
            End();
            offered = false;
        }

        private void Run() => routine = CoroutineManager.StartCoroutine(Count());

        private IEnumerator Count() {
            // Each pass sends the current number before it waits. A duration of 5 sends 5, 4, 3,
            // 2, 1 and completes about five seconds after Start. Real-time waiting keeps counting
            // while Time.timeScale is 0.
            while (secondsLeft > 0) {
                onUpdate.Dispatch(secondsLeft);
                yield return new WaitForSecondsRealtime(1f);
                secondsLeft--;
            }
            // Cleared before the dispatch, so a Stop called from a completion listener finds
            // nothing to stop.
            routine = null;
            onComplete.Dispatch();
        }
    }

    public class ContinueButton : HButton {
        [SerializeField] private Text secondsText;

        public void SetSeconds(int seconds) => secondsText.text = seconds.ToString();
    }

    public class ContinueButtonMediator : HButtonMediator<ContinueButton> {
        [Inject] private OnContinueUpdateSignal onUpdate;
        [Inject] private IAdsModel ads;

        public override void OnRegister() {
            base.OnRegister();
            // Only updates reach the label, so it keeps its scene text until the first update
            // arrives.
            onUpdate.AddListener(view.SetSeconds);
        }

        public override void OnRemove() {
            base.OnRemove();
            onUpdate.RemoveListener(view.SetSeconds);
        }

        /// <summary>
        /// This only asks for the ad. Whether play continues is decided later, when the ad result
        /// reaches the ad command.
        /// </summary>
        protected override void OnClick() => ads.TryShowAd(AdPlacement.Continue);
    }

    /// <summary>
    /// "No thanks": ends the offer and the game.
    /// </summary>
    public class SkipContinueButton : HButton { }

    public class SkipContinueButtonMediator : HButtonMediator<SkipContinueButton> {
        [Inject] private IContinueTimerModel continueTimer;
        [Inject] private GameEndSignal gameEnd;

        protected override void OnClick() {
            // End runs before the game-end signal, so the countdown cannot complete afterwards and
            // send its own completion.
            continueTimer.End();
            gameEnd.Dispatch();
        }
    }
}
