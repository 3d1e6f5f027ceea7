/*
 * Declares the audio settings and playback contracts, a config that maps each SfxType to its clip
 * data, and AudioSwitch, which holds the sfx and music flags. AudioSwitch copies the saved values
 * into fields when it is built, so later reads use the fields. A change updates the field at once
 * but reaches PlayerPrefs only when save is true, so an unsaved change is gone when a new
 * AudioSwitch is built.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Utils.PlayerPrefs;
using UnityEngine;

namespace CalsaLio.Audio.API {
    public enum SfxType { Click, Toggle, WindowOpen, WindowClose, CoinRewardIntro, CoinRewardExplode }

    public interface IAudioSettingsModel {
        bool SfxEnabled { get; }

        bool MusicEnabled { get; }

        void SwitchSfx(bool mode, bool save);

        void SwitchMusic(bool mode, bool save);
    }

    public interface IAudioPlayerModel {
        AudioSource PlaySfx(AudioClip clip);

        AudioSource PlaySfx(SfxType sfxType);

        AudioSource PlayMusic(AudioClip clip);
    }

    public class SfxClipsConfig : ScriptableObject {
        [SerializeField] private List<SfxData> clips = new List<SfxData>();

        private Dictionary<SfxType, SfxData> sfxDictionary;

        /// <summary>
        /// Built on first access and cached, so entries added to clips later are not seen;
        /// ToDictionary throws if two entries share a type.
        /// </summary>
        public Dictionary<SfxType, SfxData> SfxDictionary => sfxDictionary ?? (sfxDictionary = clips.ToDictionary(c => c.type));
    }

    /// <summary>
    /// The sfx and music flags: read from PlayerPrefs once, stored again only when a change asks to be saved.
    /// </summary>
    public class AudioSwitch {
        private readonly BoolPP savedSfx = new BoolPP("CalsaLio.Audio.SfxEnabled", true);
        private readonly BoolPP savedMusic = new BoolPP("CalsaLio.Audio.MusicEnabled", true);
        private bool sfx;
        private bool music;

        public AudioSwitch() {
            sfx = savedSfx;
            music = savedMusic;
        }

        public bool GetSfxEnabled() => sfx;

        public bool GetMusicEnabled() => music;

        public void SetSfxEnabled(bool value, bool save) {
            sfx = value;
            if (save) {
                savedSfx.Value = value;
            }
        }

        public void SetMusicEnabled(bool value, bool save) {
            music = value;
            if (save) {
                savedMusic.Value = value;
            }
        }
    }
}
