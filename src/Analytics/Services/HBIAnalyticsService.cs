/*
 * Passes events to the dorrania analytics client built from the project name and SKU. It hands
 * over the raw parameter dictionary and, for monetization events, the cents value.
 */
using dorrania;

namespace CalsaLio.Analytics.Services {
    public class HBIAnalyticsService : IAnalyticsService {
        private readonly dorrania.Analytics hbi;

        public HBIAnalyticsService(HBIAnalyticsConfig config) {
            hbi = new dorrania.Analytics(config.projectName, config.sku, false, string.Empty);
        }

        public void LogEvent(AnalyticsEvent e) {
            hbi.LogEvent(e.parameters);
        }

        public void LogMonetizationEvent(MonetizationAnalyticsEvent e) {
            hbi.LogMonetizeEvent(e.parameters, e.Cents);
        }
    }
}
