/*
 * Holds the sfx and music on/off settings in an AudioSwitch and mirrors them into the audio mixer.
 * The constructor loads AudioMixerConfig from Resources and applies the current state at once.
 * Each setter updates the switch, passing its save flag through, then calls RefreshMixer so the
 * mixer snapshot keeps matching the settings.
 */
using CalsaLio.Audio.API;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Audio.Implementation {
    [UsedImplicitly]
    public class AudioSettingsModel : IAudioSettingsModel {
        private readonly AudioMixerConfig audioMixerConfig;
        private readonly AudioSwitch audioSwitch;

        public AudioSettingsModel() {
            audioMixerConfig = Resources.Load<AudioMixerConfig>("AudioMixerConfig");
            audioSwitch = new AudioSwitch();

            RefreshMixer();
        }

        private void RefreshMixer() {
            this.audioMixerConfig.Refresh(audioSwitch.GetSfxEnabled(), audioSwitch.GetMusicEnabled());
        }

        /// <summary>
        /// Reached only through IAudioSettingsModel; the save flag goes to AudioSwitch unchanged.
        /// </summary>
        void IAudioSettingsModel.SwitchSfx(bool mode, bool save) {
            SetSfxEnabled(mode, save);
        }

        void IAudioSettingsModel.SwitchMusic(bool mode, bool save) {
            SetMusicEnabled(mode, save);
        }

        bool IAudioSettingsModel.SfxEnabled { get { return GetSfxEnabled(); } }
        bool IAudioSettingsModel.MusicEnabled { get { return GetMusicEnabled(); } }

        private bool GetSfxEnabled() {
            return audioSwitch.GetSfxEnabled();
        }

        private void SetSfxEnabled(bool value, bool save) {
            audioSwitch.SetSfxEnabled(value, save);
            RefreshMixer();
        }

        private bool GetMusicEnabled() {
            return audioSwitch.GetMusicEnabled();
        }

        private void SetMusicEnabled(bool value, bool save) {
            audioSwitch.SetMusicEnabled(value, save);
            RefreshMixer();
        }
    }
}
