using UnityEngine;

namespace CalsaLio.Utils {
    /// <summary>
    /// The scene's instance, or one made on first use on its own object that survives scene loads.
    /// </summary>
    public class HSingleton<T> : MonoBehaviour where T : HSingleton<T> {
        private static T instance;

        public static T Instance {
            get {
                if (instance == null) {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null) {
                    GameObject go = new GameObject(typeof(T).Name);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour.
    /// </summary>
    public class CoroutineManager : HSingleton<CoroutineManager> {
        public static new Coroutine StartCoroutine(System.Collections.IEnumerator routine) {
            return ((MonoBehaviour)Instance).StartCoroutine(routine);
        }

        public static new void StopCoroutine(Coroutine routine) {
            ((MonoBehaviour)Instance).StopCoroutine(routine);
        }
    }

    public class DontDestroyOnLoad : MonoBehaviour {
        private void Awake() {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
    }
}
