/*
 * Serializable description of one sound effect: its type, clip, start delay and volume from 0 to
 * 1.
 */
using System;
using UnityEngine;

namespace CalsaLio.Audio.API {
    [Serializable]
    public class SfxData {
        public SfxType type;
        public AudioClip clip;
        public float delay;
        [Range(0, 1)] public float volume = 1f;
    }
}
