/*
 * Asks the currency bonus model to re-evaluate and broadcast its readiness.
 */
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus.Commands {
  public class RefreshCurrencyBonusStatusCommand : HCommand {
    [Inject] private ICurrencyBonusModel currencyBonus;

    public override void Execute() {
      currencyBonus.RefreshStatus();
    }
  }
}
