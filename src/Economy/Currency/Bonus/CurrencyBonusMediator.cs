/*
 * Drives a currency-bonus button. It hides the button on registration, on game restart and on
 * bonus collection. It shows the model's Amount only when the bonus status turns enabled while a
 * Currency-placement ad is ready. A click requests that ad, or hides the button if the ad is no
 * longer ready. Each listener added in OnRegister is removed in OnRemove, so the two must stay
 * paired.
 */
using CalsaLio.Ads;
using CalsaLio.Ads.Data;
using CalsaLio.Core.Signals;
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency.Bonus {

    public class CurrencyBonusMediator : HButtonMediator<CurrencyBonusButton> {

        [Inject]
        private ICurrencyBonusModel
            currencyBonus;

        [Inject]
        private IAdsModel
            adsModel;

        [Inject]
        private GameRestartSignal
            gameRestart;

        public override void OnRegister() {
            base.OnRegister();
            gameRestart.AddListener(view.Hide);
            currencyBonus.OnCollect.AddListener(OnCollectBonus);
            currencyBonus.OnStatusChanged.AddListener(RefreshView);
            // The button starts hidden until the model reports a status change.
            view.Hide();
        }

        private void OnCollectBonus(int amount) {
            view.Hide();
        }

        private void RefreshView(bool isEnabled) {
            // An enabled bonus with no ready ad still hides the button.
            if (isEnabled && adsModel.IsAdReady(AdPlacement.Currency)) {
                view.Show(currencyBonus.Amount);
            } else {
                view.Hide();
            }
        }

        protected override void OnClick() {
            if (adsModel.IsAdReady(AdPlacement.Currency)) {
                // The button is not hidden here. It goes away only on collection, a status change
                // or a restart.
                adsModel.TryShowAd(AdPlacement.Currency);
            } else {
                view.Hide();
            }
        }

        public override void OnRemove() {
            base.OnRemove();
            gameRestart.RemoveListener(view.Hide);
            currencyBonus.OnCollect.RemoveListener(OnCollectBonus);
            currencyBonus.OnStatusChanged.RemoveListener(RefreshView);
        }
    }
}
