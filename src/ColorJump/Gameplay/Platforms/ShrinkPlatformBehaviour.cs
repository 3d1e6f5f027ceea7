/*
 * Shrinks a platform's x scale to 1 on the first score update above the score recorded by SetUp.
 * It also reports through IsShrinked whether that has happened. The handler stays subscribed to
 * Score.OnScoreUpdate for as long as the component is enabled.
 */
using ColorJump.Utilities;
using DG.Tweening;
using UnityEngine;
using static ColorJump.CoreModules.Core;

namespace ColorJump.Gameplay.Platforms
{
    public class ShrinkPlatformBehaviour : MonoBehaviour
    {
        bool isQuitting;
        /// <summary>
        /// Starts at int.MaxValue, so no score can trigger a shrink before SetUp runs.
        /// </summary>
        int refScore = int.MaxValue;

        public bool IsShrinked { get; private set; }

        private void OnEnable()
        {
            Score.OnScoreUpdate += TryToShrink;
        }

        private void OnDisable()
        {
            // During shutdown, or once the Core singleton is gone, it skips touching Core's Score
            // to unsubscribe.
            if (!isQuitting && ColorJumpSingleton<CoreModules.Core>.Instance != null)
                Score.OnScoreUpdate -= TryToShrink;
        }

        private void TryToShrink(int score)
        {
            if(score > refScore)
                Shrink();
        }

        private void Shrink()
        {
            transform.DOScaleX(1, 0.2F);
            IsShrinked = true;
        }

        public void SetUp()
        {
            // Every score update after this that exceeds the recorded score calls Shrink.
            refScore = Score.CurrentScore;
            IsShrinked = false;
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }
    }
}
