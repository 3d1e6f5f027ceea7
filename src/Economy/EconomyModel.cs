/*
 * Holds the player's soft currency and customization state in PlayerPrefs and announces changes
 * through signals. Init must run first: it loads EconomyConfig, unlocks each category's default
 * item, and makes that item active when no active item is saved. A purchase checks the balance,
 * subtracts the price through SoftCurrency (which dispatches the new balance) and unlocks the
 * item. Activation only writes the category's active item id. Saved keys are built from category
 * and item ids, so those ids must stay stable for saved progress to be found.
 */
using System.Collections.Generic;
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Customization;
using CalsaLio.Strange;
using CalsaLio.Utils;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Economy {
    public interface IEconomyModel {
        void Init();
        int SoftCurrency { get; set; }
        Sprite SoftCurrencyIcon { get; }
        bool IsCustomizationItemUnlocked(CustomizationID id);
        /// <summary>
        /// Pays the item's price and unlocks it; short of funds it dispatches OnCustomizationUnlockFailedSignal.
        /// </summary>
        bool TryUnlockCustomizationItem(CustomizationID id);
        /// <summary>
        /// Unlocks without paying (e.g. a gift).
        /// </summary>
        void UnlockCustomizationItem(CustomizationID id);
        void ActivateCustomizationItem(CustomizationID id);
        string GetActiveCustomizationItemID(string category);
        CustomizationItemData GetCustomizationItem(CustomizationID id);
    }

    public class OnCustomizationActivatedSignal : HSignal<CustomizationID> { }
    public class OnCustomizationUnlockedSignal : HSignal<CustomizationID> { }
    public class OnCustomizationUnlockFailedSignal : HSignal<CustomizationID> { }

    public class EconomyConfig : AbstractConfig {
        public bool shouldHideSoftCurrency;
        public List<CustomizationCategoryData> categories;

        /// <summary>
        /// Null when the category or the item is not there.
        /// </summary>
        public CustomizationItemData GetItemData(CustomizationID id) =>
            categories.Find(c => c.id == id.categoryID)?.items.Find(i => i.id == id.itemID);
    }

    public class EconomyAssetsConfig : AbstractConfig {
        public Sprite softCurrencyIcon;
    }

    /// <summary>
    /// Balance, unlocked items and the active item of each category are kept in PlayerPrefs.
    /// </summary>
    [UsedImplicitly]
    public class EconomyModel : IEconomyModel {
        [Inject] private IConfigService configService;
        [Inject] private OnSoftCurrencySignal onSoftCurrency;
        [Inject] private OnCustomizationActivatedSignal onActivated;
        [Inject] private OnCustomizationUnlockedSignal onUnlocked;
        [Inject] private OnCustomizationUnlockFailedSignal onUnlockFailed;

        /// <summary>
        /// The balance is stored under this key with 0 as its default; SoftCurrency reads it back
        /// as an int through IntPP's conversion.
        /// </summary>
        private readonly IntPP softCurrency = new IntPP("CalsaLio.Economy.SoftCurrency", 0);
        private EconomyConfig config;

        /// <summary>
        /// Each category's default item is unlocked, and active until another is chosen.
        /// </summary>
        public void Init() {
            config = configService.GetConfig<EconomyConfig>();
            foreach (var c in config.categories) {
                // defaultItemIndex must be a valid index into items, or Init throws.
                var id = new CustomizationID { categoryID = c.id, itemID = c.items[c.defaultItemIndex].id };
                // Written on every Init, so the default item is unlocked even on a first run.
                HPlayerPrefs.SetBool(UnlockedKey(id), true);
                // Written only when absent, so an item the player chose survives restarts.
                if (!HPlayerPrefs.HasKey(ActiveKey(c.id))) {
                    PlayerPrefs.SetString(ActiveKey(c.id), id.itemID);
                }
            }
        }

        public int SoftCurrency {
            get => softCurrency;
            set {
                // The value is saved before it is dispatched, so listeners that read SoftCurrency
                // see the new balance. Any int is accepted here, negatives included.
                softCurrency.Value = value;
                onSoftCurrency.Dispatch(value);
            }
        }

        public Sprite SoftCurrencyIcon => configService.GetConfig<EconomyAssetsConfig>().softCurrencyIcon;

        public bool IsCustomizationItemUnlocked(CustomizationID id) => HPlayerPrefs.GetBool(UnlockedKey(id), false);

        public bool TryUnlockCustomizationItem(CustomizationID id) {
            // Throws when the id is not in the config, because GetItemData then returns null.
            int price = GetCustomizationItem(id).price;
            // An equal balance is enough: 100 coins buy a 100-coin item and leave 0.
            if (SoftCurrency < price) {
                onUnlockFailed.Dispatch(id);
                return false;
            }
            // Goes through the setter, so the new balance is saved and dispatched before the
            // unlocked signal fires.
            SoftCurrency -= price;
            UnlockCustomizationItem(id);
            return true;
        }

        public void UnlockCustomizationItem(CustomizationID id) {
            HPlayerPrefs.SetBool(UnlockedKey(id), true);
            onUnlocked.Dispatch(id);
        }

        /// <summary>
        /// Does not check the unlock state; the item mediator checks it before calling this.
        /// </summary>
        public void ActivateCustomizationItem(CustomizationID id) {
            PlayerPrefs.SetString(ActiveKey(id.categoryID), id.itemID);
            onActivated.Dispatch(id);
        }

        /// <summary>
        /// Returns null when no item has been saved for the category.
        /// </summary>
        public string GetActiveCustomizationItemID(string category) => PlayerPrefs.GetString(ActiveKey(category), null);

        public CustomizationItemData GetCustomizationItem(CustomizationID id) => config.GetItemData(id);

        /// <summary>
        /// For example, category "ball" and item "red" give CalsaLio.Economy.Unlocked.ball.red.
        /// </summary>
        private static string UnlockedKey(CustomizationID id) => "CalsaLio.Economy.Unlocked." + id.categoryID + "." + id.itemID;

        private static string ActiveKey(string category) => "CalsaLio.Economy.Active." + category;
    }
}
