/*
 * Fades the loader's CanvasGroup in or out over 0.2 seconds and returns that duration to the
 * caller. SetUpdate(true) makes the tween run on unscaled time, so it still plays while timeScale
 * is 0.
 */
using CalsaLio.Windows;
using UnityEngine;
using DG.Tweening;

namespace CalsaLio.AsyncLoader {
    public class AsyncLoaderWindowAnimation : IWindowAnimation {
        private readonly CanvasGroup canvasGroup;
        private const float FADE_DURATION = 0.2f;

        public AsyncLoaderWindowAnimation(CanvasGroup canvasGroup) {
            this.canvasGroup = canvasGroup;
        }

        public float Show() {
            canvasGroup.DOFade(1f, FADE_DURATION).SetUpdate(true);
            return FADE_DURATION;
        }

        public float Hide() {
            canvasGroup.DOFade(0f, FADE_DURATION).SetUpdate(true);
            return FADE_DURATION;
        }
    }
}
