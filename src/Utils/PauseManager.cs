/*
 * Re-raises Unity's application pause and focus callbacks as static events. The static add and
 * remove accessors forward to the singleton instance's private events.
 */
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Utils
{
    public class PauseManager : HSingleton<PauseManager>
    {
        private event UnityAction<bool> onPause;
        public static event UnityAction<bool> OnPause
        {
            add { Instance.onPause += value; }
            remove { Instance.onPause -= value; }
        }

        private event UnityAction<bool> onFocus;
        public static event UnityAction<bool> OnFocus
        {
            add { Instance.onFocus += value; }
            remove { Instance.onFocus -= value; }
        }

        /// <summary>
        /// Unity calls this on the instance with the new pause state, which is then passed to each
        /// subscriber.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            onPause.Dispatch(pauseStatus);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            onFocus.Dispatch(hasFocus);
        }
    }
}
