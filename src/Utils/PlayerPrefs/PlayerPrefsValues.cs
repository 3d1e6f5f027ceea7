namespace CalsaLio.Utils.PlayerPrefs {
    /// <summary>
    /// A value kept in PlayerPrefs under its key: read as the plain type, saved at once when set.
    /// </summary>
    public class IntPP {
        private readonly string key;
        private readonly int defaultValue;

        public IntPP(string key, int defaultValue) {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public int Value {
            get => UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
            set => UnityEngine.PlayerPrefs.SetInt(key, value);
        }

        public static implicit operator int(IntPP pp) => pp.Value;
    }

    public class FloatPP {
        private readonly string key;
        private readonly float defaultValue;

        public FloatPP(string key, float defaultValue) {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public float Value {
            get => UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
            set => UnityEngine.PlayerPrefs.SetFloat(key, value);
        }

        public static implicit operator float(FloatPP pp) => pp.Value;
    }

    public class BoolPP {
        private readonly string key;
        private readonly bool defaultValue;

        public BoolPP(string key, bool defaultValue) {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public bool Value {
            get => HPlayerPrefs.GetBool(key, defaultValue);
            set => HPlayerPrefs.SetBool(key, value);
        }

        public static implicit operator bool(BoolPP pp) => pp.Value;
    }
}
