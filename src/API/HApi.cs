/*
 * Static facade that lets game code reach the app's services without injection. Init resolves the
 * save, score, config, audio and economy models from the binder once and keeps them in static
 * fields, so it must run before any other member. The signal-based calls resolve their signal from
 * the stored binder on every call. The three UnityAction properties work the other way round: game
 * code assigns handlers, and commands elsewhere dispatch pause, continue and customization events
 * into them. Save access falls back to defaults when no custom save model was resolved.
 */
using System;
using CalsaLio.Audio.API;
using UnityEngine;
using CalsaLio.Core.Signals;
using CalsaLio.Config;
using CalsaLio.Development;
using CalsaLio.Economy;
using CalsaLio.Save;
using CalsaLio.Score;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using UnityEngine.Events;

namespace CalsaLio.API {
    public static class HApi {
        public static UnityAction<bool> OnGamePause { get; set; }

        public static UnityAction OnGameContinue { get; set; }

        public static UnityAction<CustomizationID> OnCustomizationItemActivated { get; set; }

        /// <summary>
        /// Resolves the start signal anew on each call, so it dispatches through whatever instance
        /// the binder holds at that moment.
        /// </summary>
        public static void StartGame() {
            injectionBinder.GetInstance<GameStartSignal>().Dispatch();
        }

        public static void LoseGame() {
            injectionBinder.GetInstance<GameLostSignal>().Dispatch();
        }

        public static T GetConfig<T>() where T : AbstractConfig {
            return configService.GetConfig<T>();
        }

        /// <summary>
        /// Without a custom save model, a fresh default T is returned but not stored, so changes
        /// made to it are lost.
        /// </summary>
        public static T GetCustomSave<T>() where T : new() {
            return customSaveModel == null ? new T() : customSaveModel.GetCustom<T>();
        }

        /// <summary>
        /// Does nothing when no custom save model was resolved.
        /// </summary>
        public static void SetCustomSave<T>(T save) {
            if (customSaveModel != null) {
                customSaveModel.SetCustom(save);
            }
        }

        public static void SetCurrentScore(int score) {
            scoreModel.CurrentScore = score;
        }

        public static int GetBestScore() {
            return customSaveModel == null ? 0 : scoreModel.BestScore;
        }

        /// <summary>
        /// The amount is added as given, with no range check.
        /// </summary>
        public static void AddSoftCurrency(int amount) {
            economyModel.SoftCurrency += amount;
        }

        /// <summary>
        /// Deducts only when the balance covers the whole amount. With 30 held, removing 50 returns
        /// false and leaves 30, while removing 30 returns true and leaves 0.
        /// </summary>
        public static bool TryRemoveSoftCurrency(int amount) {
            if (economyModel.SoftCurrency >= amount) {
                economyModel.SoftCurrency -= amount;
                return true;
            }

            return false;
        }

        public static int GetSoftCurrency() {
            return economyModel.SoftCurrency;
        }

        public static string GetActiveCustomizationItemID(string category) {
            return economyModel.GetActiveCustomizationItemID(category);
        }

        #region Audio

        [PublicAPI]
        public static AudioSource PlaySfx(AudioClip clip) {
            return audioPlayer.PlaySfx(clip);
        }

        [PublicAPI]
        public static AudioSource PlayMusic(AudioClip clip) {
            return audioPlayer.PlayMusic(clip);
        }

        #endregion

        #region Development methods

        public static IDevPanel DevPanel {
            // Found lazily in the scene and then cached. It is searched again while no live
            // DevPanel is cached: Unity's null check also catches a destroyed one.
            get { return devPanel != null ? devPanel : (devPanel = UnityEngine.Object.FindObjectOfType<DevPanel>()); }
        }

        private static DevPanel devPanel;

        #endregion

        #region DI

        private static IInjectionBinder injectionBinder;
        private static ICustomSaveModel customSaveModel;
        private static IScoreModel scoreModel;
        private static IConfigService configService;
        private static IAudioPlayerModel audioPlayer;
        private static IEconomyModel economyModel;

        /// <summary>
        /// Stores the binder and resolves every model once. Calling it again replaces all cached
        /// references with fresh resolutions.
        /// </summary>
        public static void Init(IInjectionBinder newInjectionBinder) {
            injectionBinder = newInjectionBinder;
            customSaveModel = injectionBinder.GetInstance<ICustomSaveModel>();
            scoreModel = injectionBinder.GetInstance<IScoreModel>();
            configService = injectionBinder.GetInstance<IConfigService>();
            audioPlayer = injectionBinder.GetInstance<IAudioPlayerModel>();
            economyModel = injectionBinder.GetInstance<IEconomyModel>();
        }

        #endregion
    }
}
