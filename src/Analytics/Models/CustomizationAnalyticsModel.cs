using strange.extensions.injector.api;
using JetBrains.Annotations;

using CalsaLio.Config;
using CalsaLio.API;
using CalsaLio.Analytics.Extensions;
using CalsaLio.Economy;
using CalsaLio.Economy.Customization;

namespace CalsaLio.Analytics.Models {
    [UsedImplicitly]
    public class CustomizationAnalyticsModel {
        [Inject] private IAnalyticsService analytics;
        [Inject] private AnalyticsEventFactory factory;
        [Inject] private IConfigService config;
        [Inject] private OnCustomizationActivatedSignal onCustomizationActivated;
        [Inject] private OnCustomizationUnlockedSignal onCustomizationUnlocked;
        [Inject] private OnCustomizationUnlockFailedSignal onCustomizationUnlockFailed;

        public void Init() {
            onCustomizationActivated.AddListener(LogPresetChosen);
            onCustomizationUnlocked.AddListener(LogPresetUnlocked);
            onCustomizationUnlockFailed.AddListener(LogPresetLocked);
        }

        /// <summary>
        /// Choosing a preset always reports a value of 1, whatever its price.
        /// </summary>
        private void LogPresetChosen(CustomizationID customizationID) {
            analytics.LogEvent(factory.CreateEvent("preset_chosen")
                                      .ST1("menu").ST2("custom").Value(1)
                                      .Parameter("preset_id", customizationID.ToAnalytics()));
        }

        /// <summary>
        /// Reports the configured price of the item as the event value, read at log time.
        /// </summary>
        private void LogPresetUnlocked(CustomizationID customizationID) {
            analytics.LogEvent(factory.CreateEvent("preset_unlocked")
                                      .ST1("menu").ST2("custom").Value(config.GetConfig<EconomyConfig>().GetItemData(customizationID).price)
                                      .Parameter("preset_id", customizationID.ToAnalytics()));
        }

        /// <summary>
        /// Same price lookup as an unlock, so a failed unlock reports what the item would have
        /// cost.
        /// </summary>
        private void LogPresetLocked(CustomizationID customizationID) {
            analytics.LogEvent(factory.CreateEvent("preset_locked")
                                      .ST1("menu").ST2("custom").Value(config.GetConfig<EconomyConfig>().GetItemData(customizationID).price)
                                      .Parameter("preset_id", customizationID.ToAnalytics()));
        }
    }
}
