/*
 * Loads the Core scene additively, waits for a scene named Gameplay to load, then hides any splash
 * screen and destroys this loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalsaLio.Loader
{
    /// <summary>
    /// Script that loads the Core scene and hides the splashscreen once gameplay is loaded.
    /// </summary>
    public class LoadCalsaLio : MonoBehaviour
    {
        #region Fields

        SplashScreen splashScreen;
        #endregion


        #region Unity methods

        /// <summary>
        /// The handler is subscribed in Awake so it is already in place when Start requests the
        /// load.
        /// </summary>
        void Awake() => SceneManager.sceneLoaded += OnLoadScene;

        void Start()
        {
            splashScreen = FindObjectOfType<SplashScreen>();
            SceneManager.LoadSceneAsync("Core", LoadSceneMode.Additive);
        }

        void OnLoadScene( Scene scene , LoadSceneMode mode )
        {
            // Other scenes, including Core itself, are ignored.
            if(scene.name == "Gameplay")
            {
                TryHideSplashScreen();
                RemoveLoader();
            }
        }

        void TryHideSplashScreen()
        {
            // FindObjectOfType returns null when no SplashScreen exists, and hiding is then
            // skipped.
            if(splashScreen != null)
            {
                splashScreen.Hide();
            }
        }

        void RemoveLoader() => Destroy(gameObject);

        /// <summary>
        /// Unsubscribing stops the static sceneLoaded event from calling a destroyed loader.
        /// </summary>
        void OnDestroy() => SceneManager.sceneLoaded -= OnLoadScene;

        #endregion
    }
}
