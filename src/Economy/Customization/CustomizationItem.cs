/*
 * Builds the customization shop. CustomizationWindow reads EconomyConfig and, for each category,
 * instantiates a category view and one CustomizationItemButton per item, calling Setup with the
 * item's CustomizationID and data. Setup raises OnSetup, and the button's mediator then redraws it
 * from IEconomyModel; the mediator also redraws on the unlock and activation signals. Clicks go to
 * the economy model, which buys the item or makes it active.
 */
using System;
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Strange;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.Economy.Customization {
    [Serializable]
    public class CustomizationItemData {
        public string id;
        public int price;
        public Sprite icon;
    }

    /// <summary>
    /// Shows the item's icon, its price while locked, and a mark while active.
    /// </summary>
    public class CustomizationItemButton : HButton {
        [SerializeField] private Image icon;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject lockedMark;
        [SerializeField] private GameObject activeMark;

        public event UnityAction OnSetup;

        public CustomizationID ID { get; private set; }

        public void Setup(CustomizationID id, CustomizationItemData data) {
            ID = id;
            icon.sprite = data.icon;
            priceText.text = data.price.ToString();
            // The mediator's Refresh reads view.ID, which is null until Setup assigns it, so the
            // first draw happens here.
            OnSetup?.Invoke();
        }

        public void Show(bool unlocked, bool active) {
            // A locked item shows its price and lock mark, and an unlocked one shows neither. The
            // active mark is set separately from these two.
            priceText.gameObject.SetActive(!unlocked);
            lockedMark.SetActive(!unlocked);
            activeMark.SetActive(active);
        }
    }

    /// <summary>
    /// A click buys a locked item, or activates an unlocked one.
    /// </summary>
    public class CustomizationItemMediator : HButtonMediator<CustomizationItemButton> {
        [Inject] private IEconomyModel economy;
        [Inject] private OnCustomizationUnlockedSignal onUnlocked;
        [Inject] private OnCustomizationActivatedSignal onActivated;

        public override void OnRegister() {
            base.OnRegister();
            view.OnSetup += Refresh;
            onUnlocked.AddListener(Refresh);
            onActivated.AddListener(Refresh);
        }

        /// <summary>
        /// Removes the same handlers, so the signals stop calling a removed button.
        /// </summary>
        public override void OnRemove() {
            base.OnRemove();
            view.OnSetup -= Refresh;
            onUnlocked.RemoveListener(Refresh);
            onActivated.RemoveListener(Refresh);
        }

        /// <summary>
        /// Ignores which item changed and redraws every button, because activating one item also
        /// clears the active mark of another item in the same category.
        /// </summary>
        private void Refresh(CustomizationID changed) => Refresh();

        /// <summary>
        /// An item is active when the saved active id of its category equals its own item id.
        /// </summary>
        private void Refresh() => view.Show(economy.IsCustomizationItemUnlocked(view.ID),
            economy.GetActiveCustomizationItemID(view.ID.categoryID) == view.ID.itemID);

        protected override void OnClick() {
            // For a locked item, the click attempts a purchase. A failure goes out through the
            // model's failed signal, and a success comes back here through the unlocked signal,
            // which refreshes every button.
            if (economy.IsCustomizationItemUnlocked(view.ID)) {
                economy.ActivateCustomizationItem(view.ID);
            } else {
                economy.TryUnlockCustomizationItem(view.ID);
            }
        }
    }

    /// <summary>
    /// Lays out a category view per category of EconomyConfig under content, each with a button per item.
    /// </summary>
    public class CustomizationWindow : Windows.Window {
        [SerializeField] private CustomizationCategoryView categoryPrefab;
        [SerializeField] private Transform content;

        [Inject] private IConfigService configService;

        protected override void Awake() {
            base.Awake();
            // Buttons follow the order of the config lists. Each category view provides both the
            // item prefab and the parent transform for its buttons.
            foreach (var category in configService.GetConfig<EconomyConfig>().categories) {
                var categoryView = Instantiate(categoryPrefab, content, false);
                foreach (var item in category.items) {
                    Instantiate(categoryView.itemButtonPrefab, categoryView.CategoryTransform, false)
                        .Setup(new CustomizationID { categoryID = category.id, itemID = item.id }, item);
                }
            }
        }
    }
}
