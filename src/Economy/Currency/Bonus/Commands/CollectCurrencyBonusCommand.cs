/*
 * Adds the injected bonus amount to the economy model's soft currency.
 */
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus.Commands {
  public class CollectCurrencyBonusCommand : HCommand {
    [Inject] private int currencyAmount;
    [Inject] private IEconomyModel economy;

    public override void Execute() {
      economy.SoftCurrency += currencyAmount;
    }
  }
}
