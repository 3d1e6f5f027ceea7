/*
 * Turns customization signals into analytics events under the menu/custom category. After Init
 * subscribes, choosing an item logs a preset-chosen event with value 1. A successful unlock logs
 * preset-unlocked and a failed unlock logs preset-locked. Every event carries the item's ID,
 * converted by ToAnalytics, as the preset parameter.
 */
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

        /// <summary>
        /// Nothing is logged until this subscribes the three handlers.
        /// </summary>
        public void Init() {
            onCustomizationActivated.AddListener(LogPresetChosen);
            onCustomizationUnlocked.AddListener(LogPresetUnlocked);
            onCustomizationUnlockFailed.AddListener(LogPresetLocked);
        }

        private void LogPresetChosen(CustomizationID customizationID) {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Custom.PRESET_CHOSEN)
                                      .ST1(AnalyticsCategory.MENU).ST2(AnalyticsCategory.Menu.CUSTOM).Value(1)
                                      .Parameter(AnalyticsCategory.Menu.Custom.Params.PRESET_ID, customizationID.ToAnalytics()));
        }

        /// <summary>
        /// The event value is the item's price, read from EconomyConfig at the moment the signal
        /// fires.
        /// </summary>
        private void LogPresetUnlocked(CustomizationID customizationID) {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Custom.PRESET_UNLOCKED)
                                      .ST1(AnalyticsCategory.MENU).ST2(AnalyticsCategory.Menu.CUSTOM).Value(config.GetConfig<EconomyConfig>().GetItemData(customizationID).price)
                                      .Parameter(AnalyticsCategory.Menu.Custom.Params.PRESET_ID, customizationID.ToAnalytics()));
        }

        /// <summary>
        /// A failed unlock reports the same price value a success would, so the two events differ
        /// only in name.
        /// </summary>
        private void LogPresetLocked(CustomizationID customizationID) {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.Menu.Custom.PRESET_LOCKED)
                                      .ST1(AnalyticsCategory.MENU).ST2(AnalyticsCategory.Menu.CUSTOM).Value(config.GetConfig<EconomyConfig>().GetItemData(customizationID).price)
                                      .Parameter(AnalyticsCategory.Menu.Custom.Params.PRESET_ID, customizationID.ToAnalytics()));
        }
    }
}
