/*
 * Fans each analytics event out to the HBI, AppsFlyer and Firebase services, in that order, after
 * writing it to the Unity log. The services are built lazily from AnalyticsConfig when the first
 * event arrives.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using JetBrains.Annotations;

using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Analytics.Services {
    [UsedImplicitly]
    public class MainAnalyticsService : IAnalyticsService {
        [Inject] private IConfigService config;

        /// <summary>
        /// Set by Init; TryInit runs the setup only while this is false.
        /// </summary>
        private bool initialized;
        private readonly List<IAnalyticsService> services = new List<IAnalyticsService>();

        public void LogEvent(AnalyticsEvent e) {
            TryInit();
            
            Debug.LogFormat("[Analytics] Sending analytics event: {0}.", e);

            foreach (var service in services) {
                service.LogEvent(e);
            }
        }

        public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
            TryInit();

            Debug.LogFormat("[Analytics] Sending monetization analytics event: {0}.", e);

            foreach (var service in services) {
                service.LogMonetizationEvent(e);
            }
        }

        private void TryInit() {
            if (!initialized) {
                Init();
            }
        }

        /// <summary>
        /// Marks itself initialized even when the config is missing, so setup is not retried. In
        /// that case the service list stays empty and events are only written to the log.
        /// </summary>
        private void Init() {
            var analyticsConfig = config.GetConfig<AnalyticsConfig>();
            if (analyticsConfig != null) {
                services.Add(new HBIAnalyticsService(analyticsConfig.HBI));
                services.Add(new AppsFlyerAnalyticsService(analyticsConfig.AppsFlyer));
                services.Add(new FirebaseAnalyticsService());
            } else {
                Debug.LogError("[Init] Analytics config not found.");
            }

            initialized = true;
        }
    }
}
