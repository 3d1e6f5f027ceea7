/*
 * Wraps the injected amount in a constructor object, has the window factory build the bonus window
 * with it, then shows it with 0.0f passed to Show.
 */
using CalsaLio.Strange;
using CalsaLio.Windows.Factory;

namespace CalsaLio.Economy.Currency.Bonus.Commands {
  public class ShowCurrencyBonusWindowCommand : HCommand {
    [Inject] private int amount;
    [Inject] private WindowFactory windowFactory;

    public override void Execute() {
      CurrencyBonusWindowConstructor constructor = new CurrencyBonusWindowConstructor(amount);
      CurrencyBonusWindow window = windowFactory.CreateWindow<CurrencyBonusWindow, CurrencyBonusWindowConstructor>(constructor);

      window.Show(0.0f);
    }
  }
}
