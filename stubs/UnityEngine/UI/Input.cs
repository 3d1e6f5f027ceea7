// Stand-in for UnityEngine.Input, KeyCode and Touch: input fed by the start program, latched at the start of each frame.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        None, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public struct Touch {
        public Vector2 position { get; set; }
    }

    // The pointer is mouse button 0 and, while pressed, one touch.
    public static class Input {
        private static HashSet<KeyCode> pending = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        private static readonly Queue<(Vector2, bool)> pointer = new Queue<(Vector2, bool)>();
        private static Vector2 pos;
        private static bool held, down;

        static Input() {
            Engine.BeforeUpdate += Latch;
            Engine.Resetting += () => {
                pending.Clear();
                keys.Clear();
                pointer.Clear();
                pos = Vector2.zero;
                held = down = false;
            };
        }

        // Stand-in only: GetKeyDown is true during the next frame.
        public static void PressKey(KeyCode key) => pending.Add(key);

        // Stand-in only: one fed state is taken each frame, so a press then a release are each seen.
        public static void SetPointer(Vector2 screenPosition, bool pressed) => pointer.Enqueue((screenPosition, pressed));

        public static Vector3 mousePosition => pos;
        public static int touchCount => held ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { position = pos };
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        private static void Latch() {
            keys = pending;
            pending = new HashSet<KeyCode>();
            bool was = held;
            if (pointer.Count > 0) (pos, held) = pointer.Dequeue();
            down = held && !was;
        }
    }
}
