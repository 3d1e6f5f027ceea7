// Stand-in for UnityEngine.Transform and RectTransform: parents, children, position and scale (no rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        internal void CopyLocal(Transform other) {
            localPosition = other.localPosition;
            localScale = other.localScale;
        }

        internal void CopyFrom(Transform other) {
            CopyLocal(other);
            parentField = other.parentField;
            if (parentField != null) {
                parentField.children[parentField.children.IndexOf(other)] = this;
            }
            children.AddRange(other.children);
            children.ForEach(c => c.parentField = this);
        }

        public Transform parent {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p, bool worldPositionStays = true) {
            if (p == parentField) {
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            int scene = root.gameObject.sceneHandle;
            Engine.ChangeHierarchy(gameObject, () => {
                parentField?.children.Remove(this);
                parentField = p;
                p?.children.Add(this);
                gameObject.sceneHandle = scene;
                if (worldPositionStays) {
                    position = worldPosition;
                    Vector3 s = p == null ? Vector3.one : p.lossyScale;
                    localScale = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
                }
            });
        }

        public Transform root => parentField == null ? this : parentField.root;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

        public Vector3 position {
            // Parent rotation is not modelled, so this matches Unity's result only while no
            // ancestor is rotated.
            get => parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition);
            set {
                if (parentField == null) {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentField.lossyScale;
                Vector3 d = value - parentField.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public class RectTransform : Transform {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // sizeDelta plus the stretched share of the parent rect; there is no layout engine.
        public Rect rect {
            get {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p) {
                    Rect pr = p.rect;
                    size += new Vector2(pr.width * (anchorMax.x - anchorMin.x), pr.height * (anchorMax.y - anchorMin.y));
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
