/*
 * Logs a gift claimed event when a retention bonus is collected. The event carries the bonus ID
 * and a numeric value for the bonus.
 */
using CalsaLio.Analytics.Extensions;
using CalsaLio.Economy;
using CalsaLio.Economy.RetentionBonus.Data;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public class RetentionBonusCollectedAnalyticsCommand : HCommand
    {
        [Inject] private IRetentionBonusData bonusData;
        [Inject] private IEconomyModel economy;
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;


        public override void Execute()
        {
            var itemValue = GetItemValue(bonusData);
            analytics.LogEvent(
                factory.CreateEvent(AnalyticsCategory.Menu.Custom.Retention.GIFT_CLAIMED)
                    .ST1(AnalyticsCategory.MENU)
                    .ST2(AnalyticsCategory.Menu.CUSTOM)
                    .ST3(AnalyticsCategory.Menu.Custom.RETENTION)
                    .Value(1)
                    .Parameter(AnalyticsCategory.Menu.Custom.Retention.Params.ITEM_ID, bonusData.ID)
                    .Parameter(AnalyticsCategory.Menu.Custom.Retention.Params.ITEM_VALUE, itemValue));
        }

        /// <summary>
        /// Finds the value in one of three ways. A soft currency bonus reports its Amount. An item
        /// bonus reports the price of its customization item, or 0 when the economy has no such
        /// item. Any other bonus type reports 0.
        /// </summary>
        private int GetItemValue(IRetentionBonusData retentionBonusData)
        {
            // The soft currency case is recognised by its ID, not by its type, so it is checked
            // before the type test.
            if (bonusData.IsSoftCurrencyBonus())
            {
                return bonusData.Amount;
            }

            if (retentionBonusData is RetentionItemBonusData itemBonusData)
            {
                var item = economy.GetCustomizationItem(itemBonusData.customizationID);
                return item == null ? 0 : item.price;
            }

            return 0;
        }
    }
}
