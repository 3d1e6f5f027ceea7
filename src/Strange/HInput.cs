using UnityEngine;

namespace CalsaLio.Strange {
    /// <summary>
    /// The first touch, or the mouse where there is no touch.
    /// </summary>
    public static class HInput {
        public static bool IsInputPressed() => Input.touchCount > 0 || Input.GetMouseButton(0);

        public static Vector2 GetInputPosition() => Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
    }
}
