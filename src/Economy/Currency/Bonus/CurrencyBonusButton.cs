/*
 * Button that offers the bonus amount. Show stores the amount, activates the object, writes the
 * amount as a plain integer and then raises OnShow with it. Hide only deactivates the object.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CalsaLio.Economy.Currency.Bonus {
  public class CurrencyBonusButton : HButton {
    [SerializeField] private Text amountField;

    public event UnityAction<int> OnShow;

    public int Amount { get; private set; }

    public void Show(int currencyAmount) {
      Amount = currencyAmount;
      gameObject.SetActive(true);
      amountField.text = currencyAmount.ToString("0");

      OnShow.Dispatch(currencyAmount);
    }

    public void Hide() {
      gameObject.SetActive(false);
    }
  }
}
