/*
 * Pairs each kind of game sound with the audio clip that plays for it, on top of AudioData.
 */
using UnityEngine;

namespace ColorJump.Sound {
    public enum SoundType { PlatformPass, ColorPlatformPass, Lose }

    [System.Serializable]
    public class SoundData : AudioData {
        public SoundType type;
        public AudioClip clip;
    }
}
