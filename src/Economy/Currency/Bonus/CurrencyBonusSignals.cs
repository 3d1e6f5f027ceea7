/*
 * Signals carrying the collected bonus amount and the readiness flag.
 */
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus {
  public class CollectCurrencyBonusSignal : HSignal<int> { }
  public class OnCurrencyBonusStatusSignal : HSignal<bool> { }
}
