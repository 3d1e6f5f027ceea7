/*
 * Serializable int and float ranges that each return a random value inside them.
 */
using System;
using UnityEngine;

namespace CalsaLio.Utils.MinMaxRange {
    /// <summary>
    /// Both ends included.
    /// </summary>
    [Serializable]
    public class MinMaxInt {
        public int min;
        public int max;

        public MinMaxInt(int min, int max) {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Unity's int Range excludes the maximum, so adding 1 includes it: a range of 1 to 3 gives
        /// 1, 2 or 3.
        /// </summary>
        public int GetRandomValue() => UnityEngine.Random.Range(min, max + 1);
    }

    [Serializable]
    public class MinMaxFloat {
        public float min;
        public float max;

        public MinMaxFloat(float min, float max) {
            this.min = min;
            this.max = max;
        }

        public float GetRandomValue() => UnityEngine.Random.Range(min, max);
    }
}
