/*
 * Signal type that carries an integer soft currency value.
 */
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency {
  public class OnSoftCurrencySignal : HSignal<int> { }
}
