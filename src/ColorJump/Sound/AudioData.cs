/*
 * Sound settings set in the inspector: volume, a base pitch with a random spread, and a fade time.
 * MusicData adds the clip to play.
 */
using UnityEngine;

namespace ColorJump.Sound
{
    [System.Serializable]
    public class AudioData
    {
        [Header("SFX Properties")]
        [SerializeField] private float volume = 0.5f;
        
        [SerializeField] private float defaultPitch = 1;
        [SerializeField] private float pitchRandomizationValue = 0.2f;

        [SerializeField] private float fadeTime = 0.5f;
            
        public float Volume => volume;
        /// <summary>
        /// A new value is drawn on every read. With pitch 1 and spread 0.2 it falls between 0.8 and
        /// 1.2.
        /// </summary>
        public float RandomizedPitch => defaultPitch + Random.Range(-pitchRandomizationValue, pitchRandomizationValue);
        public float DefaultPitch => defaultPitch;
        public float FadeTime => fadeTime;
    }

    [System.Serializable]
    public class MusicData : AudioData
    {
        [Header("Music Clip")]
        [SerializeField] private AudioClip clip;
        
        public AudioClip Clip => clip;
    }
}
