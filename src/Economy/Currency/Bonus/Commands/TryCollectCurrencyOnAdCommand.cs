using CalsaLio.Ads.Data;
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus.Commands {
  public class TryCollectCurrencyOnAdCommand : HCommand {
    [Inject] private AdResultData resultData;
    [Inject] private ICurrencyBonusModel currencyBonus;

    /// <summary>
    /// Only a finished ad from the currency placement claims the bonus; every other ad result is
    /// ignored.
    /// </summary>
    public override void Execute() {
      if (resultData.placement == AdPlacement.Currency && resultData.result == AdResult.Finished) {
        currencyBonus.Collect();
      }
    }
  }
}
