/*
 * Converts an ad placement to its analytics label.
 */
using CalsaLio.Ads.Data;

namespace CalsaLio.Analytics.Extensions
{
    public static class AdPlacementExtensions
    {
        public static string ToAnalytics(this AdPlacement placement)
        {
            // Currency becomes "rewarded", and any other placement its lowercased enum name, so
            // Death becomes "death".
            return placement == AdPlacement.Currency ? "rewarded" : placement.ToString().ToLower();
        }
    }
}
