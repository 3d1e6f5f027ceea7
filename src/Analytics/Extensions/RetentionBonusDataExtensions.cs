/*
 * Tells whether a retention bonus is the soft currency bonus, by comparing its ID with a fixed
 * constant.
 */
using CalsaLio.Economy.RetentionBonus.Data;

namespace CalsaLio.Analytics.Extensions
{
    public static class RetentionBonusDataExtensions
    {
        public static bool IsSoftCurrencyBonus(this IRetentionBonusData data)
        {
            return data.ID == RetentionSoftCurrencyBonusData.CURRENCY_BONUS_ID;
        }
    }
}
