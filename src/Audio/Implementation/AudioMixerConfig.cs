/*
 * Asset holding the audio mixer's four snapshots and its two output groups. Refresh picks a
 * snapshot from the sfx and music flags: both on, only sfx, only music, or neither. It then blends
 * to that snapshot over transitionDuration seconds, 0.1 by default.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace CalsaLio.Audio.Implementation {
    [CreateAssetMenu(fileName = "AudioMixerConfig", menuName = "CalsaLio/Audio/AudioMixerConfig", order = 1)]
    public class AudioMixerConfig : ScriptableObject {
        [SerializeField] private AudioMixerSnapshot both;
        [SerializeField] private AudioMixerSnapshot sfx;
        [SerializeField] private AudioMixerSnapshot music;
        [SerializeField] private AudioMixerSnapshot none;
        /// <summary>
        /// Exposed so AudioSourceFactory can route new sources into the sfx or music group.
        /// </summary>
        [SerializeField] private AudioMixerGroup sfxMixer;
        [SerializeField] private AudioMixerGroup musicMixer;
        [SerializeField] private float transitionDuration = 0.1f;

        public AudioMixerGroup SfxMixer {
            get { return sfxMixer; }
        }

        public AudioMixerGroup MusicMixer {
            get { return musicMixer; }
        }

        public void Refresh(bool sfxEnabled, bool musicEnabled) {
            if (sfxEnabled && musicEnabled) {
                both.TransitionTo(transitionDuration);
            } else if (sfxEnabled) {
                sfx.TransitionTo(transitionDuration);
            } else if (musicEnabled) {
                music.TransitionTo(transitionDuration);
            } else {
                none.TransitionTo(transitionDuration);
            }
        }
    }
}
