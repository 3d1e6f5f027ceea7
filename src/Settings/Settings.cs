/*
 * Settings window controls. The sfx and music toggles start from the audio settings and switch
 * them on click, and the about button opens its serialized URL.
 */
using CalsaLio.Audio.API;
using CalsaLio.Strange;
using CalsaLio.Windows;
using UnityEngine;

namespace CalsaLio.Settings {
    public class SettingsWindow : Window { }

    public class SfxToggle : HToggle { }

    public class MusicToggle : HToggle { }

    public class AdsConsentToggle : HToggle { }

    public class SfxToggleMediator : HToggleMediator<SfxToggle> {
        [Inject] private IAudioSettingsModel audioSettings;

        public override void OnRegister() {
            // Setup runs before base.OnRegister subscribes to clicks, so the first state is set
            // before OnClick is attached.
            Setup(audioSettings.SfxEnabled);
            base.OnRegister();
        }

        protected override void OnClick(bool value) => audioSettings.SwitchSfx(value, true);
    }

    public class MusicToggleMediator : HToggleMediator<MusicToggle> {
        [Inject] private IAudioSettingsModel audioSettings;

        public override void OnRegister() {
            Setup(audioSettings.MusicEnabled);
            base.OnRegister();
        }

        protected override void OnClick(bool value) => audioSettings.SwitchMusic(value, true);
    }

    public class AboutButton : HButton {
        [SerializeField] private string url;

        public string Url => url;
    }

    public class AboutButtonMediator : HButtonMediator<AboutButton> {
        protected override void OnClick() => Application.OpenURL(view.Url);
    }
}
