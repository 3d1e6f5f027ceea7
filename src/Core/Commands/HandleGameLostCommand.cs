using CalsaLio.Ads;
using CalsaLio.Ads.Data;
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.Strange;

namespace CalsaLio.Core.Commands {
    /// <summary>
    /// Offers a continue once per game when a Continue ad is ready; otherwise the game ends.
    /// </summary>
    public class HandleGameLostCommand : HCommand {
        [Inject] private IContinueTimerModel continueTimer;
        [Inject] private IAdsModel ads;
        [Inject] private GameEndSignal gameEnd;

        public override void Execute() {
            if (continueTimer.CanContinue && ads.IsAdReady(AdPlacement.Continue)) {
                continueTimer.Start();
            } else {
                gameEnd.Dispatch();
            }
        }
    }
}
