/*
 * Small shared helpers. They provide a lazily found scene singleton, a serializable float range
 * with clamping, and the horizontal range the main orthographic camera sees. They also give travel
 * time from speed and distance, a few GameObject and ParticleSystem extensions, and a component
 * that forwards the pause state to registered actions.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ColorJump.Utilities {
    /// <summary>
    /// The scene's T, found on first use; null once it is destroyed.
    /// </summary>
    public abstract class ColorJumpSingleton<T> : MonoBehaviour where T : MonoBehaviour {
        static T instance;

        /// <summary>
        /// The cached reference is tested with Unity's bool conversion, which is false for a
        /// destroyed object, so that case searches the scene again. When no T exists,
        /// FindObjectOfType returns null and the next call searches again.
        /// </summary>
        public static T Instance => instance ? instance : (instance = FindObjectOfType<T>());
    }

    [System.Serializable]
    public class MinMax {
        public float Min, Max;

        public static float Clamp(float value, MinMax range) => Mathf.Clamp(value, range.Min, range.Max);
    }

    public static class BoundsCalculator {
        /// <summary>
        /// The x range the main orthographic camera sees.
        /// </summary>
        public static MinMax GetBoundsRange() {
            Camera cam = Camera.main;
            // Half the visible width is orthographicSize (half the height) times the aspect. For
            // example, size 5 and aspect 0.5 at x = 0 give -2.5..2.5.
            float x = cam.transform.position.x, half = cam.orthographicSize * cam.aspect;
            return new MinMax { Min = x - half, Max = x + half };
        }
    }

    public static class DevUtils {
        /// <summary>
        /// Float division, so a speed of 0 gives infinity rather than throwing.
        /// </summary>
        public static float GetTime(float speed, float distance) => distance / speed;

        public static float GetTime(Vector2 velocity, float distance) => GetTime(((Vector3)velocity).magnitude, distance);
    }

    public static class Extensions {
        public static Vector3 SetX(this Vector3 v, float x) => new Vector3(x, v.y, v.z);

        public static T GetOrAddComponent<T>(this GameObject go) where T : Component {
            T c = go.GetComponent<T>();
            // Unity's bool conversion treats a destroyed component as missing, so a new one is
            // added.
            return c ? c : go.AddComponent<T>();
        }

        public static void Deactivate(this GameObject go) => go.SetActive(false);

        public static void SetStartColor(this ParticleSystem ps, Color color) {
            // main is a struct handle, but setting startColor through this local copy still writes
            // to the particle system.
            ParticleSystem.MainModule main = ps.main;
            main.startColor = color;
        }
    }

    /// <summary>
    /// Its actions hear the game's pause state (true: paused).
    /// </summary>
    public class PauseListener : MonoBehaviour {
        UnityAction<bool> actions;

        public void AddPauseAction(UnityAction<bool> action) => actions += action;

        /// <summary>
        /// With no actions added, reporting a pause does nothing.
        /// </summary>
        public void OnPause(bool paused) => actions?.Invoke(paused);
    }
}
