/*
 * Creates AudioSources on new GameObjects parented under one shared "Audio" object and routes each
 * into the sfx or music mixer group. The parent and the AudioMixerConfig are each created or
 * loaded on first use and cached in static fields.
 */
using CalsaLio.Utils;
using UnityEngine;
using UnityEngine.Audio;

namespace CalsaLio.Audio.Implementation {
    public static class AudioSourceFactory {
        private static Transform audioParent;
        private static AudioMixerConfig mixerConfig;

        private static Transform AudioParent {
            get {
                // Unity's null check also treats a destroyed parent as null, so a new "Audio"
                // object is made in that case too.
                if (audioParent == null) {
                    GameObject go = new GameObject("Audio");
                    go.AddComponent<DontDestroyOnLoad>();
                    audioParent = go.transform;
                }

                return audioParent;
            }
        }

        private static AudioMixerConfig MixerConfig {
            get {
                AudioMixerConfig config;

                // Loaded from Resources only while nothing is cached; after that the same asset is
                // returned.
                if (mixerConfig != null) {
                    config = mixerConfig;
                } else {
                    config = Resources.Load<AudioMixerConfig>("AudioMixerConfig");
                    mixerConfig = config;
                }

                return config;
            }
        }

        public static AudioSource CreateMusicAudioSource() {
            return CreateAudioSourceObject("Music", MixerConfig.MusicMixer);
        }

        public static AudioSource CreateSfxAudioSource() {
            return CreateAudioSourceObject("SFX", MixerConfig.SfxMixer);
        }

        private static AudioSource CreateAudioSourceObject(string name, AudioMixerGroup mixerGroup) {
            GameObject newAudioSource = new GameObject(name);
            newAudioSource.transform.SetParent(AudioParent);
            AudioSource audioSource = newAudioSource.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = mixerGroup;
            return audioSource;
        }
    }
}
