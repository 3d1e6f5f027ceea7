/*
 * Forwards analytics events to the AppsFlyer SDK. The constructor sets the SDK up with the device
 * identifier as user ID, the app identifier and the configured dev key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalsaLio.Analytics.Services {
    public class AppsFlyerAnalyticsService : IAnalyticsService {
        public AppsFlyerAnalyticsService(AFAnalyticsConfig config) {
            AppsFlyer.setCustomerUserID(SystemInfo.deviceUniqueIdentifier);
            AppsFlyer.setIsDebug(false);
            AppsFlyer.setAppID(Application.identifier);
            AppsFlyer.init(config.devKey);
        }

        public void LogEvent(AnalyticsEvent e) {
            AppsFlyer.trackRichEvent(e.EventName, GetParameters(e));
        }

        public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
            AppsFlyer.trackRichEvent(e.EventName, GetParameters(e));
        }

        /// <summary>
        /// Every parameter value is sent as its ToString text, whatever its type.
        /// </summary>
        private static Dictionary<string, string> GetParameters(AnalyticsEvent e) {
            return e.parameters.ToDictionary(q => q.Key, q => q.Value.ToString());
        }
    }
}
