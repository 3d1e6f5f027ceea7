// Stand-in for UnityEngine.UI (Graphic, Image, Text, Selectable, Button, Toggle, InputField, LayoutRebuilder) and Font: state and events, no rendering or layout.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public class Font : Object { }
}

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class Text : Graphic {
        [field: SerializeField] public virtual string text { get; set; } = "";
        [field: SerializeField] public Font font { get; set; }
    }

    public class Selectable : UIBehaviour {
        [field: SerializeField] public bool interactable { get; set; } = true;

        // Also false when an enabled CanvasGroup on this object or above it is not interactable.
        public virtual bool IsInteractable() {
            for (Transform t = transform; t != null; t = t.parent) {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return interactable;
        }

        protected bool Usable => isActiveAndEnabled && IsInteractable();
    }

    // Events are not serialized: each instance and Instantiate clone gets its own listeners.
    public class Button : Selectable, IPointerClickHandler {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Any click counts here, since the event data carries no button, whereas Unity's Button
        /// ignores clicks that are not made with the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (Usable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn {
            get => m_IsOn;
            set { if (m_IsOn != value) { m_IsOn = value; onValueChanged.Invoke(value); } }
        }

        public virtual void OnPointerClick(PointerEventData eventData) { if (Usable) isOn = !isOn; }
    }

    public class InputField : Selectable {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] private string m_Text = "";
        [field: SerializeField] public int characterLimit { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        // Cut to characterLimit (0: none); onValueChanged only on a change.
        public string text {
            get => m_Text;
            set {
                value ??= "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (value != m_Text) { m_Text = value; onValueChanged.Invoke(value); }
            }
        }
    }

    public static class LayoutRebuilder {
        /// <summary>
        /// Does nothing here, whereas Unity rebuilds the layout under layoutRoot at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
