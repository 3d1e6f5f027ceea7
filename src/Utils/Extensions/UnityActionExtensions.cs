using UnityEngine.Events;

namespace CalsaLio.Utils.Extensions {
    public static class UnityActionExtensions {
        /// <summary>
        /// Invokes the action; it throws when no handler is set.
        /// </summary>
        public static void Dispatch(this UnityAction action) => action.Invoke();

        public static void Dispatch<T>(this UnityAction<T> action, T arg) => action.Invoke(arg);

        /// <summary>
        /// False for no action, or for one whose target object has been destroyed.
        /// </summary>
        public static bool IsValid(this UnityAction action) {
            return action != null && (action.Target is UnityEngine.Object o ? o != null : action.Target != null || action.Method.IsStatic);
        }
    }
}
