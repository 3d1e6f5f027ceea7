/*
 * Analytics event that also carries an amount in cents, stored as a regular parameter under the
 * cents key. Create is the only way to build one, and Cents reads the amount back, or 0 if it is
 * absent.
 */
using CalsaLio.Analytics.Extensions;

namespace CalsaLio.Analytics {
    public class MonetizationAnalyticsEvent : AnalyticsEvent {
        private const string CENTS_KEY = "cents";

        private MonetizationAnalyticsEvent(string eventName, int cents) : base(eventName) {
            parameters.Add(CENTS_KEY, cents);
        }

        public int Cents { get { return parameters.ContainsKey(CENTS_KEY) ? (int)parameters[CENTS_KEY] : 0; } }

        #region Static methods

        public static MonetizationAnalyticsEvent Create(string eventName, int cents) {
            return new MonetizationAnalyticsEvent(eventName, cents);
        }

        #endregion
    }
}
