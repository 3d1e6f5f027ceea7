/*
 * Formats a customization ID for analytics as the category and item joined by a dot.
 */
using CalsaLio.API;

namespace CalsaLio.Analytics.Extensions
{
    public static class CustomizationIDExtensions
    {
        public static string ToAnalytics(this CustomizationID customizationID)
        {
            // For example, a category "hats" and an item "cap" give "hats.cap".
            return customizationID.categoryID + "." + customizationID.itemID;
        }
    }
}
