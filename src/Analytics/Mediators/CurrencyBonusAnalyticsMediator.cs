/*
 * Logs when the currency bonus button is shown and when it is clicked. Both events go under
 * gameplay result, with the button's amount as Value.
 */
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Mediators
{
    public class CurrencyBonusAnalyticsMediator : HButtonMediator<CurrencyBonusButton>
    {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;

        public override void OnRegister()
        {
            base.OnRegister();

            // Subscribed on register and removed in OnRemove, so a removed mediator no longer logs
            // shows.
            view.OnShow += OnShowButton;
        }

        private void OnShowButton(int bonusAmount)
        {
            // The value is read from view.Amount at the time the event fires.
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.Result.REWARD_SHOWN)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .ST2(AnalyticsCategory.Gameplay.RESULT)
                .Value(view.Amount));
        }

        protected override void OnClick()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Gameplay.Result.REWARD_CLICKED)
                .ST1(AnalyticsCategory.GAMEPLAY)
                .ST2(AnalyticsCategory.Gameplay.RESULT)
                .Value(view.Amount));
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.OnShow -= OnShowButton;
        }
    }
}
