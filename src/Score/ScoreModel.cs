/*
 * Holds the current score in memory and the best score in PlayerPrefs, and each setter sends its
 * own signal only on a real change. One command raises the best score to the current score when it
 * is beaten, and another sets the current score to zero. The generic mediator shows a score in a
 * Text at register, then every value its signal carries.
 */
using CalsaLio.Score.Model.Signals;
using CalsaLio.Strange;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Score {
    public interface IScoreModel {
        int CurrentScore { get; set; }
        int BestScore { get; set; }
    }

    public class OnBestScoreChangeSignal : HSignal<int> { }

    /// <summary>
    /// Each score dispatches its signal when it changes; the best score is saved in PlayerPrefs.
    /// </summary>
    [UsedImplicitly]
    public class ScoreModel : IScoreModel {
        [Inject] private OnCurrentScoreChangeSignal onCurrentScoreChange;
        [Inject] private OnBestScoreChangeSignal onBestScoreChange;

        /// <summary>
        /// Every read and write goes straight to PlayerPrefs, so the implicit int conversion in the
        /// getter and in the comparison reads the stored value each time.
        /// </summary>
        private readonly IntPP bestScore = new IntPP("CalsaLio.Score.BestScore", 0);
        private int currentScore;

        public int CurrentScore {
            get => currentScore;
            set {
                // An equal value sends nothing, so resetting a score that is already 0 sends no
                // update.
                if (currentScore != value) {
                    currentScore = value;
                    onCurrentScoreChange.Dispatch(value);
                }
            }
        }

        public int BestScore {
            get => bestScore;
            set {
                if (bestScore != value) {
                    bestScore.Value = value;
                    onBestScoreChange.Dispatch(value);
                }
            }
        }
    }

    public class UpdateBestScoreCommand : HCommand {
        [Inject] private IScoreModel score;

        public override void Execute() {
            // The test is strictly greater, so a tie leaves the best score alone and sends
            // nothing. A current score of 120 over a best of 100 sets the best to 120 and sends
            // 120.
            if (score.CurrentScore > score.BestScore) {
                score.BestScore = score.CurrentScore;
            }
        }
    }

    public class ResetCurrentScoreCommand : HCommand {
        [Inject] private IScoreModel score;

        public override void Execute() => score.CurrentScore = 0;
    }

    [RequireComponent(typeof(Text))]
    public class ScoreView : View {
        public void SetScore(int score) => GetComponent<Text>().text = score.ToString();
    }

    /// <summary>
    /// Shows Value at register, then every value the signal carries.
    /// </summary>
    public abstract class ScoreMediator<TView, TSignal> : HMediator<TView> where TView : ScoreView where TSignal : HSignal<int> {
        [Inject] protected IScoreModel score;
        [Inject] private TSignal signal;

        protected abstract int Value { get; }

        public override void OnRegister() {
            // Value is read from the model here because the signal only carries later changes.
            view.SetScore(Value);
            signal.AddListener(view.SetScore);
        }

        public override void OnRemove() => signal.RemoveListener(view.SetScore);
    }

    public class BestScoreView : ScoreView { }

    public class BestScoreMediator : ScoreMediator<BestScoreView, OnBestScoreChangeSignal> {
        protected override int Value => score.BestScore;
    }
}
