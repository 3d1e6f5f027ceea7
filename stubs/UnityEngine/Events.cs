// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners (not copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase {
        [NonSerialized] protected List<Delegate> listeners = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        /// <summary>
        /// Unity's UnityEvent also has RemoveListener and RemoveAllListeners; this stub has only
        /// AddListener and Invoke.
        /// </summary>
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() {
            foreach (Delegate d in listeners.ToArray()) {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0) {
            foreach (Delegate d in listeners.ToArray()) {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
