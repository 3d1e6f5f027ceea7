// Stand-in for Unity's rendering (Screen, Camera, renderers, Sprite, Animator, ParticleSystem): an orthographic view, sprite visibility, particle play state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Screen {
        static Screen() => Engine.Resetting += () => SetResolution(1080, 1920, true);
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        /// <summary>
        /// fullscreen is ignored in this stub, while Unity applies it to Screen.fullScreen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Behaviour {
        float m_Aspect;

        // An enabled camera, one tagged "MainCamera" first.
        public static Camera main => Object.Registry.OfType<Camera>().Where(c => c && c.isActiveAndEnabled)
            .OrderBy(c => c.tag != "MainCamera").FirstOrDefault();

        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        int W => targetTexture ? targetTexture.width : Screen.width;
        int H => targetTexture ? targetTexture.height : Screen.height;
        public float aspect { get => m_Aspect > 0f ? m_Aspect : (float)W / H; set => m_Aspect = value; }

        // Draws the background colour into the target texture.
        public void Render() {
            // This stub draws only the background, and nothing at all without a target texture,
            // while Unity draws the scene's renderers, to the screen when targetTexture is null.
            if (targetTexture) {
                targetTexture.Fill(backgroundColor);
            }
        }

        internal Rect View {
            get {
                Vector3 p = transform.position;
                float h = orthographicSize, w = h * aspect;
                return new Rect(p.x - w, p.y - h, 2f * w, 2f * h);
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) {
            Rect r = View;
            // The view here is always orthographic and unrotated, while Unity uses the camera's
            // projection and rotation.
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, transform.position.z + v.z);
        }

    }

    public class Renderer : Component {
        static Renderer() => Engine.AfterLateUpdate += UpdateVisibility;

        [field: SerializeField] public bool enabled { get; set; } = true;
        public bool isVisible { get; private set; }

        internal virtual Vector2 Size => Vector2.one;

        public Bounds bounds {
            get {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y), 0f));
            }
        }

        // After LateUpdate: a renderer entering or leaving the main camera's view hears of it.
        static void UpdateVisibility() {
            Camera cam = Camera.main;
            Rect v = cam ? cam.View : default;
            foreach (Renderer r in Object.Registry.OfType<Renderer>()) {
                if (!r) {
                    continue;
                }
                Bounds b = r.bounds;
                // Only the main camera counts here, while Unity's isVisible is true for any
                // camera, the scene view included.
                bool visible = cam && r.enabled && r.gameObject.activeInHierarchy
                    && b.min.x < v.x + v.width && b.max.x > v.x && b.min.y < v.y + v.height && b.max.y > v.y;
                if (visible != r.isVisible) {
                    r.isVisible = visible;
                    r.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public class SpriteRenderer : Renderer {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class TrailRenderer : Renderer {
        /// <summary>
        /// Empty: this stub keeps no trail, while Unity removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    // A blank placeholder.
    public class Sprite : Object { }

    public class Animator : Behaviour {
        /// <summary>
        /// Empty: no parameter is set, unlike Unity.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    // No particles: a system is alive for its duration in scaled seconds after its activation, when it plays on awake.
    public class ParticleSystem : Component {
        static ParticleSystem() => Engine.AfterLateUpdate += () => {
            foreach (ParticleSystem p in Object.Registry.OfType<ParticleSystem>()) {
                if (p) {
                    p.Sync();
                }
            }
        };

        [SerializeField] float m_Duration = 1f;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] MinMaxGradient m_StartColor = Color.white;
        float m_End;
        bool m_WasActive;

        public MainModule main => new MainModule(this);

        public bool IsAlive(bool withChildren = true) => Systems(withChildren).Any(p => {
            p.Sync();
            return Time.time < p.m_End;
        });

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        void Sync() {
            bool active = gameObject.activeInHierarchy;
            if (active != m_WasActive) {
                m_WasActive = active;
                m_End = active && m_PlayOnAwake ? Time.time + m_Duration : 0f;
            }
        }

        public struct MainModule {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) => this.s = s;
            public MinMaxGradient startColor { get => s.m_StartColor; set => s.m_StartColor = value; }
        }

        [Serializable]
        public struct MinMaxGradient {
            public Color color;
            public MinMaxGradient(Color color) => this.color = color;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
