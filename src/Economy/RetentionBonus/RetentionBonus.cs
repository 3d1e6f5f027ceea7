/*
 * Runs a repeating gift timer. The model saves the Unix time of the next gift in PlayerPrefs and
 * ticks once a second, dispatching the seconds left and announcing readiness. Collect gives the
 * first listed item that is still locked, or soft currency when none is, then restarts the wait.
 * The timer view shows the time left, the button mediator shows its button only while a gift is
 * ready and collects on click, and RetentionBonusWindow shows what was received. Init must run
 * before TimeLeft means anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Economy.RetentionBonus.Data;
using CalsaLio.Strange;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Economy.RetentionBonus {
    public interface IRetentionBonusModel {
        void Init();
        int TimeLeft { get; }
        void Collect();
    }

    /// <summary>interval in seconds; locked listed items come before the currency.</summary>
    public class RetentionBonusConfig : AbstractConfig {
        public int interval, currencyAmount;
        public List<CustomizationID> items;
    }

    public class RetentionBonusTimerUpdateSignal : HSignal<int> { }
    /// <summary>True when the gift becomes ready, false once collected.</summary>
    public class RetentionBonusChangedSignal : HSignal<bool> { }
    public class RetentionBonusCollectedSignal : HSignal<IRetentionBonusData> { }

    /// <summary>Saves the next gift's time; its clock runs on unscaled game time.</summary>
    public class RetentionBonusModel : IRetentionBonusModel {
        private const string KEY = "CalsaLio.RetentionBonus.NextGift";
        [Inject] private IConfigService configs;
        [Inject] private IEconomyModel economy;
        [Inject] private RetentionBonusTimerUpdateSignal timerUpdate;
        [Inject] private RetentionBonusChangedSignal changed;
        [Inject] private RetentionBonusCollectedSignal collected;
        private RetentionBonusConfig config;
        private long nextGiftTime;
        /// <summary>
        /// Records whether readiness was already announced, so the ready signal fires once per
        /// wait.
        /// </summary>
        private bool wasReady;

        /// <summary>
        /// The wall clock at construction minus unscaled play time. Adding the current unscaled
        /// time then gives a Unix time that keeps moving even when Time.timeScale is 0. For
        /// example, with UtcNow 1,000,000 and 5 s of play, clock is 999,995, and 60 s later Now is
        /// 1,000,060.
        /// </summary>
        private readonly long clock = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.unscaledTime;
        private long Now => clock + (long)Time.unscaledTime;
        private bool IsReady => TimeLeft == 0;
        /// <summary>
        /// Clamped at 0, so an overdue gift reads as ready rather than negative. For example, a
        /// next gift at 1,000,100 with Now 1,000,060 leaves 40.
        /// </summary>
        public int TimeLeft => (int)Math.Max(0, nextGiftTime - Now);

        public void Init() {
            config = configs.GetConfig<RetentionBonusConfig>();
            // A missing key reads as 0 and starts a fresh wait. A saved time is kept as it is,
            // even if the config's interval changes.
            nextGiftTime = long.Parse(PlayerPrefs.GetString(KEY, "0"));
            if (nextGiftTime == 0) StartWait();
            // The loop never ends, so each call to Init starts another one.
            Utils.CoroutineManager.StartCoroutine(Tick());
        }

        private void StartWait() {
            // For example, Now 1,000,000 with interval 86,400 saves 1,086,400, one day later.
            nextGiftTime = Now + config.interval;
            PlayerPrefs.SetString(KEY, nextGiftTime.ToString());
        }

        private IEnumerator Tick() {
            while (true) {
                timerUpdate.Dispatch(TimeLeft);
                // The assignment inside the call sets wasReady and passes true, so the ready
                // signal is sent on the transition rather than on every tick.
                if (IsReady && !wasReady) changed.Dispatch(wasReady = true);
                yield return new WaitForSecondsRealtime(1f);
            }
        }

        public void Collect() {
            // Ignored while waiting, so repeated clicks cannot collect twice.
            if (!IsReady) return;
            // The first still-locked item in list order; null once every item is unlocked or the
            // list is empty.
            CustomizationID item = config.items.Find(i => !economy.IsCustomizationItemUnlocked(i));
            if (item != null) economy.UnlockCustomizationItem(item);
            else economy.SoftCurrency += config.currencyAmount;
            StartWait();
            // Sent after StartWait, so listeners already see the new full interval in TimeLeft;
            // false hides the button through its mediator.
            changed.Dispatch(wasReady = false);
            // Describes what was just given; an item gift always reports amount 1.
            collected.Dispatch(item != null ? new RetentionItemBonusData { customizationID = item } : new RetentionSoftCurrencyBonusData { Amount = config.currencyAmount });
        }
    }

    [RequireComponent(typeof(Text))]
    public class RetentionBonusTimerView : View {
        /// <summary>
        /// The hh format wraps at 24 hours and drops days, so a 25-hour wait shows 01:00:00.
        /// </summary>
        public void SetTimeLeft(int seconds) => GetComponent<Text>().text = TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
    }

    public class RetentionBonusTimerMediator : HMediator<RetentionBonusTimerView> {
        [Inject] private IRetentionBonusModel model;
        [Inject] private RetentionBonusTimerUpdateSignal timerUpdate;

        public override void OnRegister() {
            // Draws the current value at once instead of waiting up to a second for the next tick.
            view.SetTimeLeft(model.TimeLeft);
            timerUpdate.AddListener(view.SetTimeLeft);
        }

        public override void OnRemove() => timerUpdate.RemoveListener(view.SetTimeLeft);
    }

    public class RetentionBonusButton : HButton { }

    /// <summary>The button is shown while the gift is ready.</summary>
    public class RetentionBonusMediator : HButtonMediator<RetentionBonusButton> {
        [Inject] private IRetentionBonusModel model;
        [Inject] private RetentionBonusChangedSignal changed;

        public override void OnRegister() {
            base.OnRegister();
            // The signal's bool goes straight into SetActive: true shows the button and false
            // hides it.
            changed.AddListener(view.gameObject.SetActive);
            // Takes the initial state from the model, because the ready signal may have fired
            // before this mediator registered.
            view.gameObject.SetActive(model.TimeLeft == 0);
        }

        public override void OnRemove() {
            base.OnRemove();
            changed.RemoveListener(view.gameObject.SetActive);
        }

        protected override void OnClick() => model.Collect();
    }

    public class RetentionBonusWindow : Windows.Window {
        public Image icon;
        public Text amountText;
        [Inject] private IEconomyModel economy;

        public void Setup(IRetentionBonusData data) {
            // An item gift shows that item's icon from the config; any other gift shows the soft
            // currency icon.
            icon.sprite = data is RetentionItemBonusData item ? economy.GetCustomizationItem(item.customizationID).icon : economy.SoftCurrencyIcon;
            // For example, 50 coins show +50 and an item shows +1.
            amountText.text = "+" + data.Amount;
        }
    }
}
