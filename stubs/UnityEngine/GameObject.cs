// Stand-in for UnityEngine.GameObject: components, activation, messages, scene membership.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab;
        internal int sceneHandle;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            components.Add(new Transform { gameObjectField = this });
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] componentTypes) : this(name) {
            foreach (Type t in componentTypes) {
                AddComponent(t);
            }
        }

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity rejects a tag that is not defined in
        /// its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        internal bool IsPrefabAsset => transform.root.gameObject.isPrefab;

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy {
            get {
                if (destroyed || !activeSelfField) {
                    return false;
                }
                Transform p = transform.parent;
                return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value) {
            if (activeSelfField != value) {
                Engine.ChangeHierarchy(this, () => activeSelfField = value);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            if (typeof(Transform).IsAssignableFrom(type)) {
                return type == typeof(RectTransform) && !(transform is RectTransform) ? ReplaceTransform() : transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                foreach (Type required in rc.types) {
                    if (GetComponent(required) == null) {
                        AddComponent(required);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        private RectTransform ReplaceTransform() {
            Transform old = transform;
            RectTransform rt = new RectTransform { gameObjectField = this };
            rt.CopyFrom(old);
            components[0] = rt;
            old.MarkDestroyed();
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy || g.IsPrefabAsset)
                .SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// Inactive objects are searched here too, whereas Unity's overload without includeInactive
        /// returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) {
                    return c;
                }
            }
            return default;
        }

        // Calls the named method, any visibility, on every MonoBehaviour of the object.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            bool received = false;
            foreach (Component c in components.ToArray()) {
                if (c is MonoBehaviour && !c.destroyed) {
                    received |= value == null ? Engine.CallMessage(c, methodName) : Engine.CallMessage(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
