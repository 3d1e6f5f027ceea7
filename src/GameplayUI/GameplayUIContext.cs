/*
 * Maps each gameplay UI view type to the mediators created for it, then adds analytics mediators
 * to some of those same bindings. mapBindings runs the groups in a fixed order so the analytics
 * step can extend bindings made earlier. It also registers the two analytics models as singletons
 * for the context's initializer.
 */
using CalsaLio.Analytics.Mediators;
using CalsaLio.Analytics.Models;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Economy.RetentionBonus;
using CalsaLio.GameplayUI.BottomMenu;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.GameplayUI.Currency;
using CalsaLio.GameplayUI.Score;
using CalsaLio.Strange;
using CalsaLio.Strange.Audio;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.GameplayUI
{
    [UsedImplicitly]
    public class GameplayUIContext : HContext
    {
        /// <summary>
        /// The view goes to the base context unchanged. Only the initializer's type is chosen here;
        /// its injected models come from the singletons bound in BindAnalytics.
        /// </summary>
        public GameplayUIContext(MonoBehaviour view) : base(view)
        {
            contextInitializer = new GameplayUIContextInitializer();
        }

        /// <summary>
        /// Order matters: the view groups and the UIColor and UIFont bindings are created first,
        /// and BindAnalytics runs last because it fetches existing view bindings with GetBinding
        /// and adds to them.
        /// </summary>
        protected override void mapBindings()
        {
            Debug.Log("[GameplayUIContext] mapBindings()");
            BindBottomBar();
            BindScoreViews();
            BindCurrencyViews();
            mediationBinder.BindView<UIColor>().
                ToMediator<UIColorMediator>();
            mediationBinder.BindView<UIFont>().
                ToMediator<UIFontMediator>();
            BindAnalytics();
        }

        /// <summary>
        /// A second chained ToMediator gives each button two mediators: its own behaviour mediator
        /// and HButtonSoundMediator. RetentionBonusTimerView and BottomMenuView get only one.
        /// </summary>
        private void BindBottomBar()
        {
            mediationBinder.BindView<ContinueButton>().
                ToMediator<ContinueButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<CustomizationButton>().
                ToMediator<CustomizationButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<RetentionBonusTimerView>().
                ToMediator<RetentionBonusTimerMediator>();
            mediationBinder.BindView<LeaderboardButton>().
                ToMediator<LeaderboardButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<PauseButton>().
                ToMediator<PauseButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<RestartButton>().
                ToMediator<RestartButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<ReplayButton>().
                ToMediator<ReplayButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<ResumeButton>().
                ToMediator<ResumeButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<SettingsButton>().
                ToMediator<SettingsButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<SkipContinueButton>().
                ToMediator<SkipContinueButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<QuitButton>().
                ToMediator<QuitButtonMediator>().
                ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<BottomMenuView>().
                ToMediator<BottomMenuMediator>();
        }

        private void BindScoreViews()
        {
            mediationBinder.BindView<CurrentScoreView>().
                ToMediator<CurrentScoreMediator>();
            mediationBinder.BindView<GameplayBestScoreView>().
                ToMediator<GameplayBestScoreMediator>();
        }

        private void BindCurrencyViews()
        {
            mediationBinder.BindView<SoftCurrencyIcon>().
                ToMediator<SoftCurrencyIconMediator>();
            mediationBinder.BindView<SoftCurrencyView>().
                ToMediator<SoftCurrencyMediator>();
            mediationBinder.BindView<CurrencyBonusButton>().
                ToMediator<CurrencyBonusMediator>();
        }

        /// <summary>
        /// The models are bound as singletons so every analytics mediator and the context
        /// initializer receive the same instance within this context.
        /// </summary>
        private void BindAnalytics()
        {
            injectionBinder.Bind<BottomMenuAnalyticsModel>().
                        ToSingleton();
            injectionBinder.Bind<ContinueAnalyticsModel>().
                ToSingleton();
            // GetBinding returns the binding made in BindBottomBar or BindCurrencyViews, and To
            // adds one more mediator. For example, RestartButton ends up with three:
            // RestartButtonMediator, HButtonSoundMediator and RestartAnalyticsMediator. The Pause,
            // Resume, Replay and Quit buttons get none.
            mediationBinder.GetBinding<RestartButton>().
                To<RestartAnalyticsMediator>();
            mediationBinder.GetBinding<CurrencyBonusButton>().
                To<CurrencyBonusAnalyticsMediator>();
            mediationBinder.GetBinding<LeaderboardButton>().
                To<LeaderboardAnalyticsMediator>();
            mediationBinder.GetBinding<SettingsButton>().
                To<SettingsAnalyticsMediator>();
            mediationBinder.GetBinding<CustomizationButton>().
                To<CustomizationAnalyticsMediator>();
            mediationBinder.GetBinding<ContinueButton>().
                To<ContinueAnalyticsMediator>();
            mediationBinder.GetBinding<SkipContinueButton>().
                To<SkipContinueAnalyticsMediator>();
        }
    }
}
