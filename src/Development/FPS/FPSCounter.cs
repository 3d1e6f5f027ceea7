using UnityEngine;

namespace CalsaLio.Development.FPS {

    public class FPSCounter : MonoBehaviour {

        const float UPDATE_INTERVAL = 0.5f;

        float accum = 0;
        int frames = 0;
        float timeLeft = 0f;

        float fps;

        // Use this for initialization
        void Start() {
            timeLeft = UPDATE_INTERVAL;
        }

        // Update is called once per frame
        void Update() {
            CountFPS();
        }

        /// <summary>
        /// Averages per-frame rates over each 0.5 s interval; GetFPS returns the last finished
        /// average.
        /// </summary>
        private void CountFPS() {
            timeLeft -= Time.deltaTime;
            // Capped at targetFrameRate when one is set: 0.02 s at timeScale 1 gives 50, read as 30
            // with target 30; the default -1 sets no cap.
            float dFPS = Time.timeScale / Time.deltaTime;
            if (Application.targetFrameRate > 0)
                dFPS = Mathf.Min(Application.targetFrameRate, dFPS);
            accum += dFPS;
            frames++;

            // Interval ended - store the average and start new interval
            if (timeLeft <= 0.0) {
                fps = accum/frames;
                timeLeft = UPDATE_INTERVAL;
                accum = 0f;
                frames = 0;
            }
        }

        public float GetFPS() {
            return fps;
        }
    }
}
