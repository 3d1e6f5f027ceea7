/*
 * Plays music and sound effects through AudioSources created by AudioSourceFactory. Music uses one
 * looping source that is created on first use. Effects draw from a pool: an idle source is reused,
 * otherwise a new one is made and kept, so the pool grows to the largest number of overlapping
 * effects. SfxType requests look up clip, volume and delay in SfxClipsConfig, which the
 * constructor loads from Resources.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Audio.API;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Audio.Implementation {
    [UsedImplicitly]
    public class AudioPlayerModel : IAudioPlayerModel {
        private AudioSource musicSource;
        private AudioSource sfxSource;
        private readonly List<AudioSource> sfxSources = new List<AudioSource>();
        private float lastTapUpSoundTime;

        private readonly SfxClipsConfig sfxClipsConfig;

        public AudioPlayerModel() {
            sfxClipsConfig = Resources.Load<SfxClipsConfig>("SfxClipsConfig");
        }

        private AudioSource MusicSource {
            get {
                if (musicSource == null) {
                    musicSource = AudioSourceFactory.CreateMusicAudioSource();
                }

                return musicSource;
            }
        }

        private AudioSource PlaySfx(SfxData sfxData) {
            AudioSource audioSource = GetSfxAudioSource();
            audioSource.volume = sfxData.volume;
            audioSource.clip = sfxData.clip;
            audioSource.PlayDelayed(sfxData.delay);
            return audioSource;
        }

        AudioSource IAudioPlayerModel.PlaySfx(AudioClip clip) {
            AudioSource audioSource = GetSfxAudioSource();
            audioSource.PlayOneShot(clip);
            return audioSource;
        }

        AudioSource IAudioPlayerModel.PlaySfx(SfxType sfxType) {
            SfxData sfxData = this.sfxClipsConfig.SfxDictionary[sfxType];
            return PlaySfx(sfxData);
        }

        /// <summary>
        /// Reassigning the clip and calling Play restarts playback from the beginning, even if the
        /// same clip was already playing.
        /// </summary>
        AudioSource IAudioPlayerModel.PlayMusic(AudioClip clip) {
            MusicSource.loop = true;
            MusicSource.clip = clip;
            MusicSource.Play();
            return MusicSource;
        }

        /// <summary>
        /// Resets pitch and volume to 1 on the chosen source, so settings left by an earlier effect
        /// do not carry over. PlaySfx(SfxData) then sets its own volume.
        /// </summary>
        private AudioSource GetSfxAudioSource() {
            AudioSource audioSource = null;

            if (sfxSources.Count > 0) {
                audioSource = sfxSources.FirstOrDefault(x => !x.isPlaying);
            }

            if (audioSource == null) {
                audioSource = AudioSourceFactory.CreateSfxAudioSource();
                sfxSources.Add(audioSource);
            }

            audioSource.pitch = audioSource.volume = 1;
            return audioSource;
        }
    }
}
