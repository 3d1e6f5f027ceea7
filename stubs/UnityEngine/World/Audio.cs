// Stand-in for Unity's audio (AudioClip, AudioSource, UnityEngine.Audio mixer): no sound, one printed line per start or snapshot.
using UnityEngine.Audio;

namespace UnityEngine {
    // A blank placeholder.
    public class AudioClip : Object {
        [field: SerializeField] public float length { get; private set; } = 1f;
    }

    public class AudioSource : Behaviour {
        bool m_Playing;
        float m_Start, m_OneShotEnd;
        int m_Generation;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying => isActiveAndEnabled && (Time.unscaledTime < m_OneShotEnd
            || m_Playing && (loop || Time.unscaledTime < m_Start + (clip ? clip.length : 0f)));

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay) {
            int generation = ++m_Generation;
            AudioClip started = clip;
            if (m_Playing = started && isActiveAndEnabled) {
                m_Start = Time.unscaledTime + delay;
                if (delay > 0f) {
                    Engine.Delay(delay, () => {
                        if (this && generation == m_Generation) {
                            Say(started);
                        }
                    });
                } else {
                    Say(started);
                }
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
            if (clip && isActiveAndEnabled) {
                m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + clip.length);
                Say(clip);
            }
        }

        void Say(AudioClip played) => Debug.Log("[Audio] " + gameObject.name + " plays " + played.name);
    }
}

namespace UnityEngine.Audio {
    public class AudioMixerSnapshot : Object {
        /// <summary>
        /// timeToReach is ignored here, whereas Unity blends the mixer into the snapshot over that
        /// time.
        /// </summary>
        public void TransitionTo(float timeToReach) => Debug.Log("[Audio] Mixer snapshot " + name);
    }

    public class AudioMixerGroup : Object { }
}
