// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: lifecycle state, enabling, coroutines.
using System;
using System.Collections;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject gameObjectField;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        public GameObject gameObject => gameObjectField;

        public Transform transform => gameObjectField.transform;

        public override string name {
            get => gameObjectField != null ? gameObjectField.name : base.name;
            set => gameObjectField.name = value;
        }

        /// <summary>
        /// This is read-only here, whereas Unity's Component.tag also has a setter that changes the
        /// GameObject's tag.
        /// </summary>
        public string tag => gameObjectField.tag;

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            gameObjectField.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled {
            get => m_Enabled;
            set {
                if (m_Enabled != value) {
                    m_Enabled = value;
                    Engine.OnEnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObjectField != null && gameObjectField.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public Coroutine StartCoroutine(string methodName) {
            return Coroutines.Start(this, (IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);
    }
}
