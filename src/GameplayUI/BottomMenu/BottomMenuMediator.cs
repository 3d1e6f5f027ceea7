/*
 * Keeps the bottom menu view in step with the game's lifecycle. On registration it puts the view
 * in its start state and subscribes view state methods to game and app signals. On removal it
 * unsubscribes the same pairs, so signals stop calling into the view.
 */
using UnityEngine;
using CalsaLio.Strange;
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;

namespace CalsaLio.GameplayUI.BottomMenu
{
    public class BottomMenuMediator : HMediator<BottomMenuView>
    {
        [Inject] private OnContinueStartSignal continueStart;
        [Inject] private GameStartSignal gameStart;
        [Inject] private GamePauseSignal gamePause;
        [Inject] private GameResumeSignal gameResume;
        [Inject] private GameEndSignal gameEnd;
        [Inject] private GameRestartSignal gameRestart;
        [Inject] private GameContinueSignal gameContinue;
        [Inject] private AppStartSignal appStart;
        public override void OnRegister()
        {
            view.Hide(false);

            view.SetStartState();

            // Start, resume and continue all lead to the same gameplay state, while restart and
            // app start share the restart state.
            gameStart.AddListener(view.SetGameplayState);
            gamePause.AddListener(view.SetPauseState);
            gameResume.AddListener(view.SetGameplayState);
            gameEnd.AddListener(view.SetResultState);
            gameRestart.AddListener(view.SetRestartState);
            gameContinue.AddListener(view.SetGameplayState);
            appStart.AddListener(view.SetRestartState);
            continueStart.AddListener(view.SetContinueState);
        }

        public override void OnRemove()
        {
            // Each removal names the same view method as its AddListener call, so every listener
            // added on registration is taken off here.
            gameStart.RemoveListener(view.SetGameplayState);
            gamePause.RemoveListener(view.SetPauseState);
            gameResume.RemoveListener(view.SetGameplayState);
            gameEnd.RemoveListener(view.SetResultState);
            gameRestart.RemoveListener(view.SetRestartState);
            gameContinue.RemoveListener(view.SetGameplayState);
            appStart.RemoveListener(view.SetRestartState);
            continueStart.RemoveListener(view.SetContinueState);
        }
    }
}
