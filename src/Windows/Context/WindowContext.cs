/*
 * Sets up the injection and mediation bindings for the window layer of a StrangeIoC context. The
 * constructor installs an initializer. mapBindings registers shared models and the scene's window
 * factory across contexts, links ad signals to loader commands, and pairs each window view with
 * its mediators. It then adds analytics mediators onto bindings made earlier, which is why the
 * per-window helpers must run before BindAnalytics.
 */
using System;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using CalsaLio.Profile.Avatars;
using CalsaLio.Leaderboards;
using CalsaLio.Profile.Nicknames;
using CalsaLio.Score;
using CalsaLio.Settings;
using CalsaLio.Strange;
using CalsaLio.Strange.Audio;
using CalsaLio.Economy.RetentionBonus;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Customization;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Analytics.Mediators;
using CalsaLio.Quit;
using CalsaLio.Windows.Audio;

namespace CalsaLio.Windows.Context
{
    [UsedImplicitly]
    public class WindowContext : HContext
    {
        public WindowContext(MonoBehaviour view) : base(view)
        {
            // Gives the base context an initializer that calls Init on the injected window model.
            contextInitializer = new WindowContextInitializer();
        }

        protected override void mapBindings()
        {
            Debug.Log("[WindowContext] mapBindings()");
            // ToSingleton gives every injection point the same WindowModel instance, and
            // CrossContext shares it with other contexts, so the factory and the initializer see
            // one model.
            injectionBinder.Bind<IWindowModel>().To<WindowModel>().ToSingleton().CrossContext();
            // The factory is looked up only once, while bindings are mapped, so a WindowFactory
            // component must already be in a loaded scene; one spawned later is not picked up.
            injectionBinder.Bind<Factory.WindowFactory>().ToValue(UnityEngine.Object.FindObjectOfType<Factory.WindowFactory>()).CrossContext();
            BindAsyncLoader();

            // Chaining ToMediator attaches both mediators to every CloseWindowButton instance.
            mediationBinder.BindView<CloseWindowButton>().ToMediator<CloseWindowMediator>().ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<CurrentAvatarView>().ToMediator<CurrentAvatarMediator>();
            mediationBinder.BindView<WindowSound>().ToMediator<WindowSoundMediator>();
            mediationBinder.BindView<CurrencyBonusWindow>().ToMediator<CurrencyBonusWindowMediator>();

            BindSettingsWindow();
            BindLeaderboardsWindow();
            BindAvatarsWindow();
            BindCustomizationWindow();
            BindQuitWindow();

            BindAnalytics();
        }

        private void BindSettingsWindow()
        {
            mediationBinder.BindView<SfxToggle>().ToMediator<SfxToggleMediator>().ToMediator<HToggleSoundMediator>();
            mediationBinder.BindView<MusicToggle>().ToMediator<MusicToggleMediator>().ToMediator<HToggleSoundMediator>();
            mediationBinder.BindView<AboutButton>().ToMediator<AboutButtonMediator>().ToMediator<HButtonSoundMediator>();
            BindAdsToggle();
        }

        private void BindAdsToggle()
        {
            mediationBinder.BindView<AdsConsentToggle>().ToMediator<AdsConsentToggleMediator>();
        }

        private void BindLeaderboardsWindow()
        {
            mediationBinder.BindView<BestScoreView>().ToMediator<BestScoreMediator>();
            mediationBinder.BindView<CalsaLio.Profile.Nicknames.NicknameView>().ToMediator<CalsaLio.Profile.Nicknames.NicknameMediator>();
            mediationBinder.BindView<LeaderboardListView>().ToMediator<LeaderboardListMediator>();
            mediationBinder.BindView<LeaderboardNodeView>().ToMediator<LeaderboardNodeMediator>();
            mediationBinder.BindView<AvatarsWindowButton>().ToMediator<AvatarsWindowButtonMediator>().ToMediator<HButtonSoundMediator>();
        }

        private void BindAvatarsWindow()
        {
            mediationBinder.BindView<ChooseAvatarButton>().ToMediator<ChooseAvatarMediator>().ToMediator<HButtonSoundMediator>();
        }

        private void BindCustomizationWindow()
        {
            mediationBinder.BindView<CustomizationItemButton>().ToMediator<CustomizationItemMediator>().ToMediator<HButtonSoundMediator>();
            mediationBinder.BindView<SoftCurrencyIcon>().ToMediator<SoftCurrencyIconMediator>();
            mediationBinder.BindView<RetentionBonusButton>().ToMediator<RetentionBonusMediator>();
        }

        private void BindQuitWindow()
        {
            mediationBinder.BindView<CloseApplicationButton>().ToMediator<CloseApplicationButtonMediator>().ToMediator<HButtonSoundMediator>();
        }

        private void BindAsyncLoader()
        {
            injectionBinder.Bind<AsyncLoader.IAsyncLoaderModel>().To<AsyncLoader.AsyncLoaderModel>().ToSingleton().CrossContext();
            // Pairs the ad show and complete signals with the loader show and hide commands, so
            // the loader stays visible while an ad runs.
            commandBinder.Bind<Ads.Signals.OnAdShowSignal>().To<AsyncLoader.Commands.ShowAsyncLoaderCommand>();
            commandBinder.Bind<Ads.Signals.OnAdCompleteSignal>().To<AsyncLoader.Commands.HideAsyncLoaderCommand>();
        }

        private void BindAnalytics()
        {
            // GetBinding fetches the bindings made in the settings and quit helpers and adds an
            // analytics mediator to each, so this must run after those helpers.
            mediationBinder.GetBinding<SfxToggle>().To<SfxAnalyticsMediator>();
            mediationBinder.GetBinding<MusicToggle>().To<MusicAnalyticsMediator>();
            mediationBinder.GetBinding<AboutButton>().To<AboutAnalyticsMediator>();
            // QuitWindow has no earlier binding in this context, so Bind creates one that holds
            // only the analytics mediator.
            mediationBinder.Bind<QuitWindow>().To<QuitWindowAnalyticsMediator>();
            mediationBinder.GetBinding<CloseApplicationButton>().To<CloseApplicationAnalyticsMediator>();
        }
    }
}
