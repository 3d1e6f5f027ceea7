/*
 * Describes a collected retention gift. A soft-currency gift has a fixed ID and a settable amount,
 * while an item gift takes its ID from the item's id and always counts as one.
 */
using CalsaLio.API;

namespace CalsaLio.Economy.RetentionBonus.Data {
    public interface IRetentionBonusData {
        string ID { get; }
        int Amount { get; }
    }

    public class RetentionSoftCurrencyBonusData : IRetentionBonusData {
        public const string CURRENCY_BONUS_ID = "soft_currency";
        public string ID => CURRENCY_BONUS_ID;
        public int Amount { get; set; }
    }

    public class RetentionItemBonusData : IRetentionBonusData {
        public CustomizationID customizationID;
        public string ID => customizationID.itemID;
        public int Amount => 1;
    }
}
