/*
 * Shows the soft currency amount in a Text. The mediator writes the economy model's current amount
 * at register, then every amount the signal carries until it is removed.
 */
using CalsaLio.Economy;
using CalsaLio.Economy.Currency;
using CalsaLio.Strange;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.GameplayUI.Currency {
    [RequireComponent(typeof(Text))]
    public class SoftCurrencyView : View {
        /// <summary>
        /// The Text is looked up on every call, and RequireComponent keeps it present.
        /// </summary>
        public void SetAmount(int amount) => GetComponent<Text>().text = amount.ToString();
    }

    public class SoftCurrencyMediator : HMediator<SoftCurrencyView> {
        [Inject] private IEconomyModel economy;
        [Inject] private OnSoftCurrencySignal onSoftCurrency;

        public override void OnRegister() {
            view.SetAmount(economy.SoftCurrency);
            onSoftCurrency.AddListener(view.SetAmount);
        }

        public override void OnRemove() => onSoftCurrency.RemoveListener(view.SetAmount);
    }
}
