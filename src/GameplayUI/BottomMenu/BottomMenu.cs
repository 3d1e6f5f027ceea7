/*
 * Drives the bottom menu bar. BottomMenuView turns groups and buttons on or off for each game
 * state and fades its canvas group in or out. Each button has a mediator that either dispatches a
 * game signal (pause, resume, restart) or opens a window (settings, customization, leaderboards,
 * quit). The pause mediator also pauses when the application is paused while its button is active,
 * and resumes when the app returns if it made that pause. The quit mediator also answers the
 * Escape key.
 */
using System;
using CalsaLio.Core.Signals;
using CalsaLio.Economy.Customization;
using CalsaLio.Leaderboards;
using CalsaLio.Quit;
using CalsaLio.Settings;
using CalsaLio.Strange;
using CalsaLio.Utils;
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace CalsaLio.GameplayUI.BottomMenu {
    /// <summary>
    /// Each state activates its groups and buttons and deactivates the rest; hidden is a faded out,
    /// non-interactable canvas group.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class BottomMenuView : View {
        private const float FadeTime = 0.25f;

        /// <summary>
        /// Settings, customization, leaderboard and quit buttons.
        /// </summary>
        [SerializeField] private GameObject menu;
        [SerializeField] private GameObject pauseButton;
        [SerializeField] private GameObject resumeButton;
        [SerializeField] private GameObject restartButton;
        [SerializeField] private GameObject replayButton;
        /// <summary>
        /// Continue and no-thanks buttons.
        /// </summary>
        [SerializeField] private GameObject continueButtons;

        /// <summary>
        /// Hiding leaves the objects as they were; only the canvas group fades out and stops taking
        /// input.
        /// </summary>
        public void Hide(bool animated) => Fade(0f, animated);

        /// <summary>
        /// Lays out the menu and leaves it hidden.
        /// </summary>
        public void SetStartState() => SetActive(menu);

        public void SetRestartState() => Show(menu);

        public void SetGameplayState() => Show(pauseButton);

        public void SetPauseState() => Show(menu, resumeButton, restartButton);

        public void SetResultState() => Show(menu, replayButton);

        public void SetContinueState() => Show(continueButtons);

        /// <summary>
        /// Every state except the start state fades in with an animation.
        /// </summary>
        private void Show(params GameObject[] shown) {
            SetActive(shown);
            Fade(1f, true);
        }

        private void SetActive(params GameObject[] shown) {
            // The array covers all six objects, so each state turns off whatever it does not name.
            // For example, SetPauseState leaves menu, resume and restart on, and pause, replay and
            // continue off.
            foreach (GameObject o in new[] { menu, pauseButton, resumeButton, restartButton, replayButton, continueButtons }) {
                o.SetActive(Array.IndexOf(shown, o) >= 0);
            }
        }

        private void Fade(float alpha, bool animated) {
            CanvasGroup group = GetComponent<CanvasGroup>();
            // Input is switched at once, even while an animated fade is still running: fading out
            // stops clicks immediately, and fading in allows them before the alpha is full.
            group.interactable = group.blocksRaycasts = alpha > 0f;
            // Stops any running fade first, so a quick Show after Hide ends at the newer target.
            group.DOKill();
            if (animated) {
                // SetUpdate(true) runs the tween on unscaled time, so it still plays when
                // timeScale is 0.
                group.DOFade(alpha, FadeTime).SetUpdate(true);
            } else {
                group.alpha = alpha;
            }
        }
    }

    public class PauseButton : HButton { }

    public class ResumeButton : HButton { }

    public class RestartButton : HButton { }

    public class ReplayButton : HButton { }

    public class SettingsButton : HButton { }

    public class QuitButton : HButton { }

    public class CustomizationButton : HButton { }

    public class LeaderboardButton : HButton { }

    /// <summary>
    /// Mediators that only dispatch one parameterless signal per click; subclasses just pick the
    /// button and signal types.
    /// </summary>
    public abstract class SignalButtonMediator<TView, TSignal> : HButtonMediator<TView> where TView : HButton where TSignal : HSignal {
        [Inject] private TSignal signal;

        protected override void OnClick() => signal.Dispatch();
    }

    /// <summary>
    /// Every click asks WindowFactory for a window and calls Show(0f) on it.
    /// </summary>
    public abstract class WindowButtonMediator<TView, TWindow> : HButtonMediator<TView> where TView : HButton where TWindow : Window {
        [Inject] private WindowFactory windowFactory;

        protected override void OnClick() => windowFactory.CreateWindow<TWindow>().Show(0f);
    }

    /// <summary>
    /// Leaving the application mid-game pauses it as the button does; coming back resumes it.
    /// </summary>
    public class PauseButtonMediator : SignalButtonMediator<PauseButton, GamePauseSignal> {
        [Inject] private GameResumeSignal gameResume;
        /// <summary>
        /// Set only for a pause this mediator made for the application, so returning to the app
        /// never resumes a game the player paused by hand.
        /// </summary>
        private bool pausedByApplication;

        public override void OnRegister() {
            base.OnRegister();
            PauseManager.OnPause += OnAppPause;
        }

        public override void OnRemove() {
            base.OnRemove();
            PauseManager.OnPause -= OnAppPause;
        }

        private void OnAppPause(bool paused) {
            // Acts only while the pause button is active in the hierarchy, which the view's
            // gameplay state sets; in menus an app pause sends nothing.
            if (paused && view.gameObject.activeInHierarchy) {
                pausedByApplication = true;
                // Reuses the click path, so the same GamePauseSignal goes out as for a tap.
                OnClick();
            } else if (!paused && pausedByApplication) {
                pausedByApplication = false;
                // Resumes by dispatching the signal directly instead of going through a resume
                // button.
                gameResume.Dispatch();
            }
        }
    }

    public class ResumeButtonMediator : SignalButtonMediator<ResumeButton, GameResumeSignal> { }

    public class RestartButtonMediator : SignalButtonMediator<RestartButton, GameRestartSignal> { }

    /// <summary>
    /// Replay after a result and restart from pause send the same GameRestartSignal.
    /// </summary>
    public class ReplayButtonMediator : SignalButtonMediator<ReplayButton, GameRestartSignal> { }

    public class SettingsButtonMediator : WindowButtonMediator<SettingsButton, SettingsWindow> { }

    public class CustomizationButtonMediator : WindowButtonMediator<CustomizationButton, CustomizationWindow> { }

    public class LeaderboardButtonMediator : WindowButtonMediator<LeaderboardButton, LeaderboardsWindow> { }

    /// <summary>
    /// The back key opens the quit window too.
    /// </summary>
    public class QuitButtonMediator : WindowButtonMediator<QuitButton, QuitWindow> {
        /// <summary>
        /// Checked every frame while the mediator is enabled, and each press calls CreateWindow
        /// again. Unity reports Android's back button as Escape.
        /// </summary>
        private void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                OnClick();
            }
        }
    }
}
