/*
 * A splash screen object that Hide simply deactivates.
 */
using UnityEngine;

namespace CalsaLio.Loader {
    public class SplashScreen : MonoBehaviour {
        public void Hide() => gameObject.SetActive(false);
    }
}
