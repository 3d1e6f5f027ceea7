/*
 * Forwards analytics events to Firebase Analytics, converting each parameter into a Firebase
 * Parameter. Monetization events take the same path as ordinary ones.
 */
using System;
using UnityEngine;
using Firebase.Analytics;

namespace CalsaLio.Analytics.Services {
    public class FirebaseAnalyticsService : IAnalyticsService {
        public void LogEvent(AnalyticsEvent e) {
            FirebaseAnalytics.LogEvent(e.EventName, GetParameters(e));
        }

        public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
            FirebaseAnalytics.LogEvent(e.EventName, GetParameters(e));
        }

        /// <summary>
        /// Maps each value by its runtime type. Booleans become their text ("True"/"False"),
        /// strings stay as they are, ints widen to long, and doubles stay doubles. Any other type
        /// only produces an error log.
        /// </summary>
        private static Parameter[] GetParameters(AnalyticsEvent e) {
            Parameter[] parameters = new Parameter[e.parameters.Count];
            int i = 0;

            foreach(var pair in e.parameters) {
                if (pair.Value is Boolean) {
                    parameters[i] = new Parameter(pair.Key, pair.Value.ToString());
                } else if (pair.Value is String) {
                    parameters[i] = new Parameter(pair.Key, (string)pair.Value);
                } else if (pair.Value is int) {
                    parameters[i] = new Parameter(pair.Key, (long)(int)pair.Value);
                } else if (pair.Value is double) {
                    parameters[i] = new Parameter(pair.Key, (double)pair.Value);
                } else {
                    Debug.LogErrorFormat("[FirebaseAnalytics] Incorrect type: {0}.", pair.Value.GetType());
                }

                i++;
            }

            return parameters;
        }
    }
}
