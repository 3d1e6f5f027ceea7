// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): RectTransform.GetParentCanvas.
namespace UnityEngine.UI.Extensions {
    public static class RectTransformExtension {
        // The first Canvas on rt's object or above it, or null.
        public static Canvas GetParentCanvas(this RectTransform rt) => rt.GetComponentInParent<Canvas>();
    }
}
