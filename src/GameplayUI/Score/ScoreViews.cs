/*
 * Two gameplay score labels. Each pairs a view type with a mediator that shows the current or best
 * score at register and then follows that score's change signal.
 */
using CalsaLio.Score;
using CalsaLio.Score.Model.Signals;

namespace CalsaLio.GameplayUI.Score {
    public class CurrentScoreView : ScoreView { }

    public class CurrentScoreMediator : ScoreMediator<CurrentScoreView, OnCurrentScoreChangeSignal> {
        protected override int Value => score.CurrentScore;
    }

    public class GameplayBestScoreView : ScoreView { }

    public class GameplayBestScoreMediator : ScoreMediator<GameplayBestScoreView, OnBestScoreChangeSignal> {
        protected override int Value => score.BestScore;
    }
}
