/*
 * Typed wrappers over PlayerPrefs keys. Each subclass maps Value onto the matching PlayerPrefs
 * getter and setter, and the getter returns the default while the key is unset.
 */
namespace CalsaLio.Utils.PlayerPrefs {
    /// <summary>
    /// A value kept in PlayerPrefs under its key: read as the plain type, saved at once when set.
    /// </summary>
    public abstract class PlayerPrefsValue<T> {
        protected readonly string key;
        protected readonly T defaultValue;

        protected PlayerPrefsValue(string key, T defaultValue) {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public abstract T Value { get; set; }

        /// <summary>
        /// Lets a wrapper stand where a plain value is expected, as in int best = bestScore, and
        /// each conversion reads PlayerPrefs again.
        /// </summary>
        public static implicit operator T(PlayerPrefsValue<T> pp) => pp.Value;
    }

    public class IntPP : PlayerPrefsValue<int> {
        public IntPP(string key, int defaultValue) : base(key, defaultValue) { }

        public override int Value {
            get => UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
            set => UnityEngine.PlayerPrefs.SetInt(key, value);
        }
    }

    public class FloatPP : PlayerPrefsValue<float> {
        public FloatPP(string key, float defaultValue) : base(key, defaultValue) { }

        public override float Value {
            get => UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
            set => UnityEngine.PlayerPrefs.SetFloat(key, value);
        }
    }

    public class BoolPP : PlayerPrefsValue<bool> {
        public BoolPP(string key, bool defaultValue) : base(key, defaultValue) { }

        public override bool Value {
            // Bools go through HPlayerPrefs because PlayerPrefs has no bool methods.
            get => HPlayerPrefs.GetBool(key, defaultValue);
            set => HPlayerPrefs.SetBool(key, value);
        }
    }
}
