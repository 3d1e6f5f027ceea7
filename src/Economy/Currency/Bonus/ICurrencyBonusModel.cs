namespace CalsaLio.Economy.Currency.Bonus {
    public interface ICurrencyBonusModel {
        CollectCurrencyBonusSignal OnCollect { get; }
        OnCurrencyBonusStatusSignal OnStatusChanged { get; }
        int Amount { get; }
        void Init();
        /// <summary>
        /// Dispatches OnStatusChanged with whether the bonus is ready.
        /// </summary>
        void RefreshStatus();
        /// <summary>
        /// Dispatches OnCollect with the amount when the bonus is ready.
        /// </summary>
        void Collect();
    }
}
