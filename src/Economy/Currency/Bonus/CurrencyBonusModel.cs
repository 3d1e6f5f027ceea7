/*
 * Decides when the soft currency bonus may be claimed. Init must run first to load the config;
 * until then Amount is 0 and the bonus is never ready. RefreshStatus broadcasts readiness. When
 * the bonus is ready, Collect dispatches the amount and records the current lifetime game count.
 */
using CalsaLio.Config;
using CalsaLio.Statistics.API;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;

namespace CalsaLio.Economy.Currency.Bonus {
  [UsedImplicitly]
  public class CurrencyBonusModel : ICurrencyBonusModel {
    [Inject] private IConfigService configService;
    [Inject] private ILifetimeStatistics lifetimeStatistics;
    [Inject] private ISessionStatistics sessionStatistics;

    private CurrencyBonusConfig config;

    /// <summary>
    /// Persisted under this key with a default of 0, so the count survives restarts.
    /// </summary>
    private readonly IntPP lastBonusGamesPlayed = new IntPP("CalsaLio.Game.LastBonusGamesPlayed", 0);

    [Inject] public CollectCurrencyBonusSignal OnCollect { get; private set; }
    [Inject] public OnCurrencyBonusStatusSignal OnStatusChanged { get; private set; }

    public int LastBonusGamesPlayed {
      get => lastBonusGamesPlayed;
      set => lastBonusGamesPlayed.Value = value;
    }

    public int Amount => config == null ? 0 : config.amount;

    private bool IsReady {
      get {
        // Example: with gameplaysBetweenBonus 3 and the last bonus at 10 games, the bonus is ready
        // from 14 games on, once the last game lasted at least minGameplayDuration.
        return config != null && config.isEnabled && Amount > 0 && lifetimeStatistics.GamesPlayed > LastBonusGamesPlayed + config.gameplaysBetweenBonus && sessionStatistics.LastGameDuration >= config.minGameplayDuration;
      }
    }

    public void Init() {
      config = configService.GetConfig<CurrencyBonusConfig>();
    }

    public void RefreshStatus() {
      OnStatusChanged.Dispatch(IsReady);
    }

    public void Collect() {
      if (IsReady) {
        OnCollect.Dispatch(Amount);
        // Stored after dispatch, so the next bonus needs another gameplaysBetweenBonus plus one
        // games.
        LastBonusGamesPlayed = lifetimeStatistics.GamesPlayed;
      }
    }
  }
}
