// Stand-in for Unity's 2D physics: bodies fall under gravity, overlapping colliders send the collision messages, nothing is resolved.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Physics2D {
        static readonly Vector2 G = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D() {
            Engine.BeforeUpdate += Step;
            Engine.Resetting += () => { gravity = G; contacts.Clear(); };
        }

        public static Vector2 gravity { get; set; } = G;

        internal static void Touch() { }

        static void Step() {
            var all = Object.Registry;
            // Bodies advance once per frame by the frame's deltaTime here, whereas Unity steps 2D
            // physics by fixedDeltaTime in the fixed update.
            float dt = Time.deltaTime;
            foreach (Rigidbody2D b in all.OfType<Rigidbody2D>()) {
                if (b && b.simulated && b.gameObject.activeInHierarchy) {
                    b.velocity += gravity * (b.gravityScale * dt);
                    b.transform.position += (Vector3)(b.velocity * dt);
                }
            }
            // Trigger colliders are left out entirely, so no OnTrigger messages are ever sent,
            // unlike Unity.
            List<Collider2D> cs = all.OfType<Collider2D>().Where(c => c && c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy
                && c.GetComponentInParent<Rigidbody2D>()?.simulated != false).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++) {
                for (int j = i + 1; j < cs.Count; j++) {
                    Collider2D a = cs[i], b = cs[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null || ra != rb) && (ra != null || rb != null) && Overlaps(a, b)) {
                        now.Add((a, b));
                    }
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var p in now) {
                Send(p, Has(old, p) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
            foreach (var p in old.Where(p => !Has(now, p))) {
                Send(p, "OnCollisionExit2D");
            }
        }

        static bool Has(HashSet<(Collider2D, Collider2D)> s, (Collider2D a, Collider2D b) p) => s.Contains(p) || s.Contains((p.b, p.a));

        static void Send((Collider2D, Collider2D) p, string message) {
            foreach (var (self, other) in new[] { p, (p.Item2, p.Item1) }) {
                if (self) {
                    self.gameObject.SendMessage(message, new Collision2D(other), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        static bool Overlaps(Collider2D a, Collider2D b) {
            if (b is CircleCollider2D) {
                (a, b) = (b, a);
            }
            Vector3 pa = a.Center, pb = b.Center;
            Vector2 ha = a.Half, hb = b.Half;
            if (!(a is CircleCollider2D)) {
                return Mathf.Abs(pa.x - pb.x) < ha.x + hb.x && Mathf.Abs(pa.y - pb.y) < ha.y + hb.y;
            }
            float r = ha.x;
            if (b is CircleCollider2D) {
                r += hb.x;
                hb = Vector2.zero;
            }
            float dx = pa.x - Mathf.Clamp(pa.x, pb.x - hb.x, pb.x + hb.x), dy = pa.y - Mathf.Clamp(pa.y, pb.y - hb.y, pb.y + hb.y);
            return dx * dx + dy * dy < r * r;
        }
    }

    public class Rigidbody2D : Component {
        public Rigidbody2D() => Physics2D.Touch();
        public Vector2 velocity { get; set; }
        [field: SerializeField] public float gravityScale { get; set; } = 1f;
        [field: SerializeField] public bool simulated { get; set; } = true;
    }

    public class Collider2D : Behaviour {
        public Collider2D() => Physics2D.Touch();
        [field: SerializeField] public Vector2 offset { get; set; }
        [field: SerializeField] public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector3 Center => transform.position + Vector3.Scale(transform.lossyScale, offset);
        internal virtual Vector2 Half => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Half {
            get {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
            }
        }
    }

    public class CircleCollider2D : Collider2D {
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        internal override Vector2 Half {
            get {
                Vector3 s = transform.lossyScale;
                float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

    // A contact seen from one side: every member describes the other side.
    public class Collision2D {
        internal Collision2D(Collider2D other) => rigidbody = other ? other.attachedRigidbody : null;

        public Rigidbody2D rigidbody { get; }
    }
}
