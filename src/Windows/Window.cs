using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Windows {
    public enum WindowFadeMode { FULL, PARTIAL }

    public interface IWindowAnimation {
        /// <summary>
        /// Starts the animation and returns its length in seconds.
        /// </summary>
        float Show();

        float Hide();
    }

    public class EmptyWindowAnimation : IWindowAnimation {
        public float Show() => 0f;

        public float Hide() => 0f;
    }

    /// <summary>
    /// A window view: shown after a real-time delay, hidden with its animation and then destroyed.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class Window : View {
        public WindowFadeMode fadeMode = WindowFadeMode.PARTIAL;

        /// <summary>
        /// Dims the screen behind the window: fully for FULL, by half for PARTIAL.
        /// </summary>
        [SerializeField] private Graphic fade;

        private CanvasGroup canvasGroup;
        private IWindowAnimation windowAnimation;
        private bool hiding;

        protected CanvasGroup CanvasGroup => canvasGroup != null ? canvasGroup : (canvasGroup = GetComponent<CanvasGroup>());

        private IWindowAnimation Animation => windowAnimation ?? (windowAnimation = GetAnimation());

        protected virtual IWindowAnimation GetAnimation() => new EmptyWindowAnimation();

        protected virtual void OnShow() { }

        public void Show(float delay) {
            if (delay > 0f) {
                StartCoroutine(ShowAfter(delay));
            } else {
                ShowNow();
            }
        }

        private IEnumerator ShowAfter(float delay) {
            yield return new WaitForSecondsRealtime(delay);
            ShowNow();
        }

        private void ShowNow() {
            if (fade != null) {
                Color color = fade.color;
                color.a = fadeMode == WindowFadeMode.FULL ? 1f : 0.5f;
                fade.color = color;
            }
            Animation.Show();
            OnShow();
        }

        /// <summary>
        /// A window already hiding ignores further calls.
        /// </summary>
        public void Hide(bool animated) {
            if (hiding) {
                return;
            }
            hiding = true;
            if (animated && gameObject.activeInHierarchy) {
                StartCoroutine(DestroyAfter(Animation.Hide()));
            } else {
                Destroy(gameObject);
            }
        }

        private IEnumerator DestroyAfter(float seconds) {
            yield return new WaitForSecondsRealtime(seconds);
            Destroy(gameObject);
        }
    }
}
