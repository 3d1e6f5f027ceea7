/*
 * Commands that run the continue offer. Three pass pause, resume and reset straight to the timer
 * model, and one turns the offer running out into the game ending. The last turns a finished
 * Continue ad into play going on. The commands keep no state: all of it lives in
 * IContinueTimerModel.
 */
using CalsaLio.Ads.Data;
using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI.Continue.Commands {
    /// <summary>
    /// The offer ran out: the game ends.
    /// </summary>
    public class HandleContinueCompleteCommand : HCommand {
        [Inject] private GameEndSignal gameEnd;

        public override void Execute() => gameEnd.Dispatch();
    }

    public class StopContinueTimerCommand : HCommand {
        [Inject] private IContinueTimerModel continueTimer;

        public override void Execute() => continueTimer.Stop();
    }

    public class ResumeContinueTimerCommand : HCommand {
        [Inject] private IContinueTimerModel continueTimer;

        public override void Execute() => continueTimer.Resume();
    }

    public class ResetContinueTimerCommand : HCommand {
        [Inject] private IContinueTimerModel continueTimer;

        public override void Execute() => continueTimer.Reset();
    }

    /// <summary>
    /// A finished Continue ad ends the offer and lets play go on.
    /// </summary>
    public class TryContinueGameplayOnAdCommand : HCommand {
        [Inject] private AdResultData resultData;
        [Inject] private IContinueTimerModel continueTimer;
        [Inject] private GameContinueSignal gameContinue;

        public override void Execute() {
            // Any other placement, or an ad that did not finish, leaves the timer as it is, so a
            // later Resume can go on counting.
            if (resultData.placement == AdPlacement.Continue && resultData.result == AdResult.Finished) {
                // This calls End rather than Stop so that the paused flag is cleared, and a later
                // Resume cannot restart the countdown.
                continueTimer.End();
                gameContinue.Dispatch();
            }
        }
    }
}
