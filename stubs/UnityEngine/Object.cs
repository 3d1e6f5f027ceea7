// Stand-in for UnityEngine.Object and ScriptableObject: Unity's null for destroyed objects, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        private static readonly HashSet<Object> registry = new HashSet<Object>();
        internal bool destroyed;

        public Object() {
            registry.Add(this);
        }

        // Every live object, assets included.
        public static IEnumerable<Object> Registry => registry.ToArray();

        public virtual string name { get; set; } = string.Empty;

        internal void MarkDestroyed() {
            destroyed = true;
            registry.Remove(this);
        }

        internal static void ClearRegistry() {
            foreach (Object o in registry) {
                o.destroyed = true;
            }
            registry.Clear();
        }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object {
            return (T)Engine.Clone(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj) {
            if (!IsNull(obj)) {
                Engine.ScheduleDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj) {
            if (!IsNull(obj)) {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target) {
            // The root of whatever object is passed is moved here, whereas Unity only warns and
            // does nothing for an object that is not a root.
            Transform t = Engine.TransformOf(target);
            if (t != null) {
                t.root.gameObject.sceneHandle = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Components (and objects) of active GameObjects only, as Unity's FindObjectsOfType.
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.GameObjects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallMessage(so, "Awake");
            Engine.CallMessage(so, "OnEnable");
            return so;
        }
    }
}
