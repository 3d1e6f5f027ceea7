/*
 * Builds the core injection context. mapBindings registers models, services and signals as
 * cross-context singletons and maps signals to command lists, group by group, with analytics
 * commands added last onto bindings that earlier groups created. CoreContextInitializer is created
 * in the constructor and its fields name types bound here. It starts the services in a fixed
 * order: config before the Firebase app, models before sign-in, and AppStartSignal dispatched last
 * so its commands run after every model has been initialized. CoreContextView is the view type
 * tied to this context.
 */
using System.Collections.Generic;
using CalsaLio.Ads;
using CalsaLio.Ads.Commands;
using CalsaLio.Ads.Configs;
using CalsaLio.Ads.Services;
using CalsaLio.Ads.Signals;
using CalsaLio.Analytics;
using CalsaLio.Analytics.Commands;
using CalsaLio.Analytics.Models;
using CalsaLio.Analytics.Services;
using CalsaLio.API;
using CalsaLio.API.Commands;
using CalsaLio.Audio.API;
using CalsaLio.Audio.Commands;
using CalsaLio.Audio.Implementation;
using CalsaLio.Auth;
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.Development;
using CalsaLio.Economy;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Economy.Currency.Bonus.Commands;
using CalsaLio.Economy.Customization;
using CalsaLio.Economy.RetentionBonus;
using CalsaLio.Economy.RetentionBonus.Commands;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.GameplayUI.Continue.Commands;
using CalsaLio.Init;
using CalsaLio.Leaderboards;
using CalsaLio.Loader;
using CalsaLio.Profile;
using CalsaLio.Profile.Avatars;
using CalsaLio.Profile.Nicknames;
using CalsaLio.Save;
using CalsaLio.Score;
using CalsaLio.Score.Model.Signals;
using CalsaLio.Statistics.API;
using CalsaLio.Statistics.Commands;
using CalsaLio.Statistics.Implementation;
using CalsaLio.Strange;
using CalsaLio.Windows.Context;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using UnityEngine;

namespace CalsaLio.Core
{
  [UsedImplicitly]
  public class CoreContext : HContext
  {
    /// <summary>
    /// The view goes to the base HContext. The initializer object is created here, and its [Inject]
    /// fields refer to types bound in mapBindings.
    /// </summary>
    public CoreContext(MonoBehaviour view) : base(view)
    {
      contextInitializer = new CoreContextInitializer();
    }

    /// <summary>
    /// Shared models are bound first, then the feature groups. BindAnalytics must stay last because
    /// it calls GetBinding on signal bindings made by BindAds, BindGameSignals, BindProfileSignals
    /// and BindEconomy.
    /// </summary>
    protected override void mapBindings()
    {
      Debug.Log("[CoreContext] mapBindings()");

      // CrossContext exposes these singletons to other contexts, so one profile model and one save
      // model instance are shared beyond this context.
      injectionBinder.Bind<IProfileModel>().To<ProfileModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<ICustomSaveModel>().To<CustomSaveModel>().ToSingleton().CrossContext();

      injectionBinder.Bind<IAudioSettingsModel>().To<AudioSettingsModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<IAudioPlayerModel>().To<AudioPlayerModel>().ToSingleton().CrossContext();

      // Binds an existing scene instance rather than creating one, so an AvatarsFactory must
      // already be in a loaded scene when mapBindings runs; otherwise FindObjectOfType returns
      // null.
      injectionBinder.Bind<AvatarsFactory>().ToValue(Object.FindObjectOfType<AvatarsFactory>()).CrossContext();

      injectionBinder.Bind<ILifetimeStatistics>().To<LifetimeStatisticsModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<ISessionStatistics>().To<SessionStatisticsModel>().ToSingleton().CrossContext();

      BindAuth();
      BindConfig();
      BindLeaderboards();
      BindScore();
      BindContinue();
      BindAds();
      BindAppSignals();
      BindProfileSignals();
      BindGameSignals();
      BindEconomy();
      BindAnalytics();
    }

    private void BindAuth()
    {
      injectionBinder.Bind<IAuthService>().To<AuthService>().ToSingleton().CrossContext();
    }

    private void BindConfig()
    {
      injectionBinder.Bind<OnConfigChangeSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<IConfigService>().To<ConfigService>().ToSingleton().CrossContext();
      injectionBinder.Bind<IRemoteConfigService>().To<FirebaseRemoteConfigService>().ToSingleton().CrossContext();
    }

    private void BindLeaderboards()
    {
      injectionBinder.Bind<OnLeaderboardChangeSignal>().ToSingleton().CrossContext();

      injectionBinder.Bind<ILeaderboardModel>().To<LeaderboardModel>().ToSingleton().CrossContext();
    }

    private void BindScore()
    {
      injectionBinder.Bind<OnCurrentScoreChangeSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnBestScoreChangeSignal>().ToSingleton().CrossContext();

      injectionBinder.Bind<IScoreModel>().To<ScoreModel>().ToSingleton().CrossContext();
    }

    private void BindContinue()
    {
      injectionBinder.Bind<OnContinueStartSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnContinueUpdateSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnContinueCompleteSignal>().ToSingleton().CrossContext();

      injectionBinder.Bind<IContinueTimerModel>().To<ContinueTimerModel>().ToSingleton().CrossContext();

      // Only the complete signal gets a command; the start and update signals are bound for
      // injection alone.
      commandBinder.Bind<OnContinueCompleteSignal>().To<HandleContinueCompleteCommand>();
    }

    private void BindAds()
    {
      injectionBinder.Bind<IAdsModel>().To<MoPubAdsModel>().ToSingleton().CrossContext();

      injectionBinder.Bind<OnAdShowSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnAdCompleteSignal>().ToSingleton().CrossContext();

      // While an ad shows, the continue timer is stopped and sound is muted. The complete list
      // below resumes the timer and restores sound, so the two lists must be changed together.
      commandBinder.Bind<OnAdShowSignal>()
        .To<StopContinueTimerCommand>()
        .To<MuteSoundOnAdCommand>();

      // Commands are bound in this order: record the ad time, resume the timer, try a gameplay
      // continue, try a currency collect, then restore sound.
      commandBinder.Bind<OnAdCompleteSignal>()
        .To<UpdateLastAdTimeCommand>()
        .To<ResumeContinueTimerCommand>()
        .To<TryContinueGameplayOnAdCommand>()
        .To<TryCollectCurrencyOnAdCommand>()
        .To<RestoreSoundAfterAdCommand>();
    }

    private void BindAppSignals()
    {
      injectionBinder.Bind<AppStartSignal>().ToSingleton().CrossContext();

      // Once removes this binding after its first dispatch, so the UI and gameplay load only at
      // launch; later rounds go through GameRestartSignal instead.
      commandBinder.Bind<AppStartSignal>()
        .To<LoadGameplayUICommand>()
        .To<LoadGameplayCommand>()
        .To<ResetCurrentScoreCommand>()
        .To<ResetContinueTimerCommand>()
        .Once();
    }

    private void BindProfileSignals()
    {
      // These three signals get only command lists here and no injection binding.
      commandBinder.Bind<OnAuthenticateSignal>().To<InitializeLeaderboardsCommand>();
      commandBinder.Bind<NicknameChangedSignal>().To<UpdateLeaderboardNicknameCommand>();
      commandBinder.Bind<AvatarChangedSignal>().To<UpdateLeaderboardAvatarCommand>();
    }

    private void BindGameSignals()
    {
      injectionBinder.Bind<GameStartSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<GamePauseSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<GameResumeSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<GameLostSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<GameEndSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<GameRestartSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<GameContinueSignal>().ToSingleton().CrossContext();

      commandBinder.Bind<GameStartSignal>()
        .To<UpdateLastGameStartTimeCommand>();

      commandBinder.Bind<GamePauseSignal>()
        .To<HApiPauseCommand>();

      commandBinder.Bind<GameResumeSignal>()
        .To<HApiResumeCommand>();

      // Both a lost game and an ended game run UpdateLastGameDurationCommand, so the duration is
      // written on either outcome.
      commandBinder.Bind<GameLostSignal>()
        .To<UpdateLastGameDurationCommand>()
        .To<Core.Commands.HandleGameLostCommand>()
        .To<TryShowDeathAdCommand>();

      commandBinder.Bind<GameEndSignal>()
        .To<UpdateBestScoreCommand>()
        .To<UpdateLastGameDurationCommand>()
        .To<UpdateGamesPlayedCommand>()
        .To<RefreshCurrencyBonusStatusCommand>();

      // Repeats the AppStart steps except LoadGameplayUICommand, then adds a restart ad attempt.
      commandBinder.Bind<GameRestartSignal>()
        .To<LoadGameplayCommand>()
        .To<ResetCurrentScoreCommand>()
        .To<ResetContinueTimerCommand>()
        .To<TryShowRestartAdCommand>();

      commandBinder.Bind<GameContinueSignal>()
        .To<HApiContinueCommand>();
    }

    private void BindEconomy()
    {
      injectionBinder.Bind<OnSoftCurrencySignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnCustomizationActivatedSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnCustomizationUnlockedSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnCustomizationUnlockFailedSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<OnCurrencyBonusStatusSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<RetentionBonusTimerUpdateSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<RetentionBonusChangedSignal>().ToSingleton().CrossContext();
      injectionBinder.Bind<RetentionBonusCollectedSignal>().ToSingleton().CrossContext();

      injectionBinder.Bind<IEconomyModel>().To<EconomyModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<IRetentionBonusModel>().To<RetentionBonusModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<ICurrencyBonusModel>().To<CurrencyBonusModel>().ToSingleton().CrossContext();

      // This binding must exist before BindAnalytics adds its analytics command through
      // GetBinding.
      commandBinder.Bind<RetentionBonusCollectedSignal>().To<OpenRetentionWindowCommand>();

      // This signal gets only a command list here: collect, show window, then analytics, bound in
      // that order.
      commandBinder.Bind<CollectCurrencyBonusSignal>()
        .To<CollectCurrencyBonusCommand>()
        .To<ShowCurrencyBonusWindowCommand>()
        .To<CurrencyBonusCollectedAnalyticsCommand>();

      commandBinder.Bind<OnCustomizationActivatedSignal>().To<HApiCustomizationActivatedCommand>();
    }

    private void BindAnalytics()
    {
      injectionBinder.Bind<IAnalyticsService>().To<MainAnalyticsService>().ToSingleton().CrossContext();
      injectionBinder.Bind<AnalyticsEventFactory>().ToSingleton().CrossContext();

      injectionBinder.Bind<CustomizationAnalyticsModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<HighScoreAnalyticsModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<LaunchAnalyticsModel>().ToSingleton().CrossContext();

      // GetBinding extends the lists created in BindAds, so each analytics command is bound after
      // the commands already on that list.
      commandBinder.GetBinding<OnAdShowSignal>().To<AdShowAnalyticsCommand>();
      commandBinder.GetBinding<OnAdCompleteSignal>().To<AdCompleteAnalyticsCommand>();

      commandBinder.GetBinding<GameStartSignal>().To<GameStartAnalyticsCommand>();
      commandBinder.GetBinding<GamePauseSignal>().To<GamePauseAnalyticsCommand>();
      commandBinder.GetBinding<GameResumeSignal>().To<GameResumeAnalyticsCommand>();
      commandBinder.GetBinding<GameEndSignal>().To<GameEndAnalyticsCommand>();

      commandBinder.GetBinding<NicknameChangedSignal>().To<NicknameChangedAnalyticsCommand>();
      commandBinder.GetBinding<AvatarChangedSignal>().To<AvatarChangedAnalyticsCommand>();

      commandBinder.GetBinding<RetentionBonusCollectedSignal>().To<RetentionBonusCollectedAnalyticsCommand>();
    }
  }

  /// <summary>
  /// Holds the services that the core context starts up; its one public method runs the whole
  /// startup sequence in order.
  /// </summary>
  public class CoreContextInitializer : IContextInitializer
  {
    [Inject] private IAuthService auth;
    [Inject] private IConfigService config;
    [Inject] private IRetentionBonusModel retentionBonus;
    [Inject] private IProfileModel profile;
    [Inject] private IEconomyModel economy;
    // Made at start-up, so the mixer takes the saved sound settings.
    [Inject] private IAudioSettingsModel audioSettings;

    [Inject] private AppStartSignal appStart;
    [Inject] private IInjectionBinder injectionBinder;
    [Inject] private IAdsModel ads;

    [Inject] private ILifetimeStatistics lifetimeStatistics;

    [Inject] private CustomizationAnalyticsModel customizationAnalytics;
    [Inject] private HighScoreAnalyticsModel hscoreAnalytics;
    [Inject] private LaunchAnalyticsModel launchAnalytics;

    [Inject] private IContinueTimerModel continueTimer;

    [Inject] private ICurrencyBonusModel currencyBonusModel;

    /// <summary>
    /// The session counter goes up once per call. config.Init runs before any GetConfig read, every
    /// model is initialized before HApi and the connection monitor, and sign-in and AppStartSignal
    /// come last.
    /// </summary>
    public void InitializeContext()
    {
      Application.targetFrameRate = 60;

      lifetimeStatistics.SessionsCount++;

      HContext.GetContext<WindowContext>().Start();

      config.Init();
      // ConnectionMonitor.Start below reads the database instance, so it is called only after the
      // app is created here.
      Firebase.HFirebaseApp.Create(config.GetConfig<Firebase.FirebaseConfig>());

      auth.Init();
      continueTimer.Init();
      economy.Init();
      currencyBonusModel.Init();
      retentionBonus.Init();
      profile.Init();
      InitAnalytics();
      InitAds();
      HApi.Init(injectionBinder);

      Database.ConnectionMonitor.Start();

      auth.SignIn();
      // This dispatch triggers the once-only AppStartSignal list, which loads the gameplay UI and
      // gameplay and resets score and timer.
      appStart.Dispatch();
    }

    private void InitAnalytics()
    {
      customizationAnalytics.Init();
      hscoreAnalytics.Init();
      launchAnalytics.Init();
    }

    /// <summary>
    /// Collects ad providers and passes them to the ads model together with the waterfall config.
    /// If AdsConfig is missing, an error is logged and ads.Init still runs, with an empty provider
    /// list.
    /// </summary>
    private void InitAds()
    {
      var waterfallConfig = config.GetConfig<AdsWaterfallConfig>();

      var providers = new List<IAdsProviderService>();

      // MoPub ad network
      {
        var mopubConfig = config.GetConfig<AdsConfig>();

        if (mopubConfig != null)
        {
          providers.Add(new MoPubAdsService(mopubConfig.MoPub));
        }
        else
        {
          Debug.LogError("[Init] Ads config not found.");
        }
      }

      ads.Init(waterfallConfig, providers);
    }
  }

  /// <summary>
  /// Pairs with CoreContext through its generic argument and adds no members.
  /// </summary>
  public class CoreContextView : HContextView<CoreContext>
  {
  }
}
