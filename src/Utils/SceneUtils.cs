using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalsaLio.Utils {
    public static class SceneUtils {
        public static bool IsSceneLoaded(string sceneName) => SceneManager.GetSceneByName(sceneName).isLoaded;

        /// <summary>
        /// Loads the scene after the active one in build order, in place of every loaded scene.
        /// </summary>
        public static void LoadNextScene() {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    public static class GameName {
        /// <summary>
        /// The last part of the bundle ID, e.g. "colorjump" for "com.example.colorjump"; a database key
        /// cannot hold dots.
        /// </summary>
        public static string FromBundleID => Application.identifier.Substring(Application.identifier.LastIndexOf('.') + 1);
    }

    public static class HPlayerPrefs {
        public static void SetBool(string key, bool value) => UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0);

        public static bool GetBool(string key, bool defaultValue) => UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;

        public static bool HasKey(string key) => UnityEngine.PlayerPrefs.HasKey(key);
    }
}
