/*
 * Shows the FPSCounter's averaged reading in a UI Text and keeps the text's visibility in a BoolPP
 * preference that defaults to false. Awake applies the stored state. ToggleActive flips visibility
 * based on whether the text object is currently active in the hierarchy.
 */
using CalsaLio.Utils.PlayerPrefs;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Development.FPS {

    public class FPSCounterText : MonoBehaviour {
        [SerializeField]
        private FPSCounter
            counter;

        [SerializeField]
        private Text
            uiText;

        private readonly BoolPP
            isActive = new BoolPP("CalsaLio.Development.FPS.Text", false);

        void Awake() {
            SetActive(isActive);
        }

        void Update() {
            if (counter != null) {
                // The f2 format keeps two decimals, so 59.5 shows as "FPS: 59.50".
                uiText.text = string.Format("FPS: {0:f2}", counter.GetFPS());
            }
        }

        public void ToggleActive() {
            SetActive(!uiText.gameObject.activeInHierarchy);
        }

        private void SetActive(bool active) {
            uiText.gameObject.SetActive(active);
            isActive.Value = active;
        }
    }
}
