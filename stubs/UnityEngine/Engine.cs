// Stand-in for the Unity player loop (stand-in-only API): objects, lifecycle messages, cloning, destroy queue, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> pendingStart = new List<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Stack<List<GameObject>> batches = new Stack<List<GameObject>>();
        private static readonly HashSet<GameObject> inBatch = new HashSet<GameObject>();
        private static readonly List<KeyValuePair<float, Action>> delays = new List<KeyValuePair<float, Action>>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static List<Action> nextFrame = new List<Action>();

        // Each frame: BeforeUpdate (physics, input), Update, coroutines, AfterUpdate (tweens), LateUpdate, AfterLateUpdate.
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        public static event Action AfterLateUpdate;
        public static event Action Resetting;

        public static bool QuitRequested { get; private set; }

        // Every live GameObject of every scene, active or not; prefab assets left out.
        public static IEnumerable<GameObject> GameObjects => objects.Where(g => !g.destroyed && !g.IsPrefabAsset).ToArray();

        public static void Boot() => SceneManager.LoadScene(0);

        public static void Step() {
            // Each step advances time by exactly FrameTime, however much real time has passed, so
            // 60 steps make one second. Unity instead measures each frame's real duration.
            Time.Advance(FrameTime);
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            due.AddRange(delays.Where(d => d.Key <= Time.unscaledTime + 0.0001f).Select(d => d.Value));
            delays.RemoveAll(d => d.Key <= Time.unscaledTime + 0.0001f);
            due.ForEach(Safe);
            SceneManager.CompletePendingLoads();
            RunStarts();
            Raise(BeforeUpdate);
            SendToStarted("Update");
            Coroutines.Tick();
            Raise(AfterUpdate);
            SendToStarted("LateUpdate");
            Raise(AfterLateUpdate);
            while (destroyQueue.Count > 0) {
                Object[] doomed = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in doomed) {
                    DestroyNow(o);
                }
            }
        }

        public static void Run(float seconds) {
            for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i > 0 && !QuitRequested; i--) {
                Step();
            }
        }

        public static void NextFrame(Action action) => nextFrame.Add(action);

        public static void Delay(float unscaledSeconds, Action action) {
            delays.Add(new KeyValuePair<float, Action>(Time.unscaledTime + unscaledSeconds, action));
        }

        private static void Raise(Action e) {
            foreach (Action a in e?.GetInvocationList().Cast<Action>() ?? Enumerable.Empty<Action>()) {
                Safe(a);
            }
        }

        private static void Safe(Action a) {
            try {
                a();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        public static void SetApplicationPaused(bool paused) => SendToActive("OnApplicationPause", paused);

        internal static void Quit() {
            if (!QuitRequested) {
                QuitRequested = true;
                SendToActive("OnApplicationQuit", null);
                Debug.Log("[Application] Quit");
            }
        }

        // Drops every object, scene, queue and time; stand-ins clear their own state on Resetting.
        public static void Reset() {
            Raise(Resetting);
            objects.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            batches.Clear();
            inBatch.Clear();
            nextFrame.Clear();
            delays.Clear();
            Coroutines.Clear();
            Object.ClearRegistry();
            SceneManager.Clear();
            Time.Clear();
            QuitRequested = false;
        }

        internal static void Register(GameObject go) {
            objects.Add(go);
            go.sceneHandle = SceneManager.CurrentHandleForNewObjects;
            if (batches.Count > 0) {
                batches.Peek().Add(go);
                inBatch.Add(go);
            }
        }

        // Runs the action with Awake/OnEnable held back, then wakes the active objects it made, as a
        // scene load or Instantiate does once every object and field is in place.
        public static void Build(Action build) {
            List<GameObject> created = new List<GameObject>();
            batches.Push(created);
            try {
                build();
            } finally {
                batches.Pop();
                inBatch.ExceptWith(created);
            }
            foreach (GameObject go in created.Where(g => g.activeInHierarchy)) {
                go.components.ToList().ForEach(Activate);
            }
        }

        // A prefab asset: in no scene, never awake, only a source for Instantiate.
        public static GameObject Prefab(string name, Action<GameObject> fill) {
            GameObject prefab = null;
            Build(() => {
                prefab = new GameObject(name) { isPrefab = true };
                fill(prefab);
            });
            return prefab;
        }

        internal static List<GameObject> Hierarchy(GameObject root) {
            List<GameObject> list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray()) {
                list.AddRange(Hierarchy(child.gameObject));
            }
            return list;
        }

        internal static void OnComponentAdded(Component c) {
            if (!inBatch.Contains(c.gameObject) && c.gameObject.activeInHierarchy) {
                Activate(c);
            }
        }

        private static void Activate(Component c) {
            if (!c.awoken && !c.destroyed) {
                c.awoken = true;
                CallMessage(c, "Awake");
            }
            if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && !c.enableCalled && c.gameObject.activeInHierarchy) {
                c.enableCalled = true;
                CallMessage(c, "OnEnable");
                pendingStart.Add(c);
            }
        }

        private static void Deactivate(Component c) {
            if (c.enableCalled) {
                c.enableCalled = false;
                CallMessage(c, "OnDisable");
            }
        }

        // Applies a change to a hierarchy, then sends OnEnable/OnDisable where activeInHierarchy changed.
        internal static void ChangeHierarchy(GameObject go, Action change) {
            List<GameObject> hierarchy = Hierarchy(go);
            bool[] before = hierarchy.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < hierarchy.Count; i++) {
                GameObject g = hierarchy[i];
                if (inBatch.Contains(g) || before[i] == g.activeInHierarchy) {
                    continue;
                }
                if (g.activeInHierarchy) {
                    g.components.ToList().ForEach(Activate);
                } else {
                    g.components.ToList().ForEach(Deactivate);
                    Coroutines.StopAll(c => c.owner.gameObject == g);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b) {
            if (b.gameObject != null && !inBatch.Contains(b.gameObject) && b.gameObject.activeInHierarchy) {
                if (b.enabled) {
                    Activate(b);
                } else {
                    Deactivate(b);
                }
            }
        }

        private static void RunStarts() {
            while (pendingStart.Count > 0) {
                Component[] due = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Component c in due.Where(c => !c.destroyed && !c.started && c.enableCalled)) {
                    c.started = true;
                    CallMessage(c, "Start");
                }
            }
        }

        private static void SendToStarted(string message) {
            foreach (GameObject go in objects.ToArray()) {
                foreach (Component c in go.components.ToArray()) {
                    if (c.started && c.enableCalled && !c.destroyed && go.activeInHierarchy) {
                        CallMessage(c, message);
                    }
                }
            }
        }

        private static void SendToActive(string message, object value) {
            foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToArray()) {
                foreach (Component c in go.components.ToArray()) {
                    if (value == null) {
                        CallMessage(c, message);
                    } else {
                        CallMessage(c, message, value);
                    }
                }
            }
        }

        internal static Transform TransformOf(Object o) => o is GameObject go ? go.transform : (o as Component)?.transform;

        // Calls a method of any visibility found by name; false when there is none. Exceptions are
        // logged, as Unity does, and the frame goes on.
        public static bool CallMessage(object target, string methodName, params object[] args) {
            MethodInfo method = FindMethod(target.GetType(), methodName, args.Length);
            if (method == null && args.Length == 1) {
                method = FindMethod(target.GetType(), methodName, 0);
                args = new object[0];
            }
            try {
                // For a method that returns IEnumerator, such as an IEnumerator Start, this only
                // creates the iterator and discards it, so the body never runs. Unity starts such
                // a Start as a coroutine.
                method?.Invoke(target, args);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
            return method != null;
        }

        internal static MethodInfo FindMethod(Type type, string methodName, int parameterCount) {
            string key = type.AssemblyQualifiedName + "|" + methodName + "|" + parameterCount;
            if (!methodCache.TryGetValue(key, out MethodInfo found)) {
                for (Type t = type; t != null && found == null; t = t.BaseType) {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameterCount);
                }
                methodCache[key] = found;
            }
            return found;
        }

        internal static void ScheduleDestroy(Object obj) {
            if (!destroyQueue.Contains(obj)) {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) {
                return;
            }
            if (obj is Component c) {
                Deactivate(c);
                if (c.awoken) {
                    CallMessage(c, "OnDestroy");
                }
                Coroutines.StopAll(co => co.owner == c);
                c.gameObject.components.Remove(c);
            } else if (obj is GameObject go) {
                List<GameObject> hierarchy = Hierarchy(go);
                List<Component> all = hierarchy.SelectMany(g => g.components).ToList();
                all.ForEach(Deactivate);
                all.Where(x => x.awoken).ToList().ForEach(x => CallMessage(x, "OnDestroy"));
                go.transform.parentField?.children.Remove(go.transform);
                Coroutines.StopAll(co => hierarchy.Contains(co.owner.gameObject));
                all.ForEach(x => x.MarkDestroyed());
                hierarchy.ForEach(g => objects.Remove(g));
                hierarchy.ForEach(g => g.MarkDestroyed());
            }
            obj.MarkDestroyed();
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays) {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (!(original is GameObject) && !(original is Component)) {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopySerialized(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Build(() => {
                GameObject root = CloneObject(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToArray()) {
                    CopySerialized(pair.Key, pair.Value, map, 0);
                }
                root.name = source.name + "(Clone)";
                if (parent != null) {
                    root.transform.SetParent(parent, worldPositionStays);
                }
            });
            return map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map) {
            GameObject clone = new GameObject(source.name) { activeSelfField = source.activeSelfField, tag = source.tag };
            map[source] = clone;
            if (source.transform is RectTransform) {
                clone.AddComponent<RectTransform>();
            }
            clone.transform.CopyLocal(source.transform);
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Skip(1)) {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectField = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) {
                Transform childClone = CloneObject(child.gameObject, map).transform;
                childClone.parentField = clone.transform;
                clone.transform.children.Add(childClone);
            }
            return clone;
        }

        // Unity's rule: public or [SerializeField]; not static, readonly, const, [NonSerialized] or a delegate.
        public static bool IsSerializedField(FieldInfo f) {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        // Serialized fields, base class first.
        public static IEnumerable<FieldInfo> SerializedFields(Type type) {
            if (type == null || type == typeof(object)) {
                return Enumerable.Empty<FieldInfo>();
            }
            return SerializedFields(type.BaseType).Concat(type.GetFields(BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerializedField));
        }

        private static void CopySerialized(object source, object target, Dictionary<Object, Object> map, int depth) {
            foreach (FieldInfo f in SerializedFields(source.GetType())) {
                if (TryCopy(f.GetValue(source), map, depth, out object copy)) {
                    f.SetValue(target, copy);
                }
            }
        }

        // Deep copy of serialized values; Object references inside the clone are remapped to their copies.
        private static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object copy) {
            copy = value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
            // A struct is kept as it is, so lists inside a [Serializable] struct stay shared with
            // the source and Object references in it are not remapped. Unity's serialization
            // copies and remaps such a struct field by field.
            if (value == null || value is string || value is Object || value.GetType().IsValueType) {
                return true;
            }
            Type type = value.GetType();
            if (depth > 10) {
                return false;
            }
            // Nested arrays and lists are copied element by element here. Unity does not serialize
            // an array or list of arrays or lists, and leaves such a field out of the clone.
            if (value is IList list && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) {
                IList result = type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++) {
                    // An element that TryCopy cannot copy (a class without [Serializable], or one
                    // past the depth limit) goes into the new list as the same reference. Unity
                    // does not serialize a list of a non-serializable class at all.
                    TryCopy(list[i], map, depth + 1, out object item);
                    if (type.IsArray) {
                        result[i] = item;
                    } else {
                        result.Add(item);
                    }
                }
                copy = result;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) {
                return false;
            }
            copy = Activator.CreateInstance(type, true);
            CopySerialized(value, copy, map, depth + 1);
            return true;
        }
    }
}
