/*
 * Opens the developer panel when a square screen area gets clicksCount clicks within clicksDelays
 * seconds. Start sizes that area from the screen width and allocates a ring buffer of click
 * timestamps. Each click writes the next slot, and activation compares the oldest and newest
 * stored times. A scene load or a successful activation clears the buffer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;
using System.Linq;

namespace CalsaLio.Development {

    /// <summary>
    /// Shows DevPanel by predefined quick clicks on area
    /// </summary>
    public class DevPanelActivator : MonoBehaviour, IPointerClickHandler {

        [SerializeField]
        private DevPanel
            devPanel;

        [SerializeField]
        private float
            activateAreaSize = 0.1f;

        [SerializeField]
        private int
            clicksCount = 5;

        [SerializeField]
        private float
            clicksDelays = 2f;   //Max time in seconds between the first and the last click

        private float[]
            clickTimes;

        private int
            currentClickIndex;

        private void Start() {
            // Time.timeSinceLevelLoad restarts on each scene load, so times from a previous scene
            // would be later than new clicks; clearing on load avoids mixing them.
            SceneManager.sceneLoaded += ResetOnSceneLoad;
            // The buffer length is fixed here, so changing clicksCount after Start has no effect.
            clickTimes = new float[clicksCount];
            ResetClicks();
            InitGraphic();
        }

        private void OnDestroy() {
            SceneManager.sceneLoaded -= ResetOnSceneLoad;
        }

        private void InitGraphic() {
            var rectTransform = GetComponent<RectTransform>();
            float clickAreaSize = Screen.width * activateAreaSize;
            // The pixel size is divided by the canvas scale to get canvas units, e.g. 1080 px wide
            // at 0.1 gives 108 px, which is 54 units at scaleFactor 2.
            float clickAreaDesignSize = clickAreaSize / rectTransform.GetParentCanvas().scaleFactor;
            rectTransform.sizeDelta = Vector2.one * clickAreaDesignSize;
        }

        private void
            ResetOnSceneLoad(Scene scene, LoadSceneMode mode) {
            ResetClicks();
        }

        private void ResetClicks() {
            currentClickIndex = 0;
            for (int i = 0; i < clickTimes.Length; i++) {
                // float.MinValue marks an empty slot and makes the max-min spread huge, so
                // activation can't happen until every slot holds a real click.
                clickTimes[i] = float.MinValue;
            }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
            if (devPanel.IsActive) {
                return;
            }
            clickTimes[currentClickIndex] = Time.timeSinceLevelLoad;
            // The index wraps, so the newest click overwrites the oldest and the buffer always
            // holds the latest clicksCount times.
            currentClickIndex = (currentClickIndex + 1) % clickTimes.Length;

            if (ShouldActivate()) {
                devPanel.ShowDevButtons();
                ResetClicks();
            }
        }

        private bool ShouldActivate() {
            float firstClickTime = clickTimes.Min();
            float lastClickTime = clickTimes.Max();
            // With 5 clicks at 1.0, 1.4, 1.8, 2.2 and 2.6, the spread is 1.6, which is within 2,
            // so the panel opens.
            return lastClickTime - firstClickTime <= clicksDelays;
        }
    }

}
