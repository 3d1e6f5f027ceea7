/*
 * Connects Unity UI controls to mediators. HButton turns the Button's onClick into a C# event. The
 * base mediators subscribe to a view's event at register, unsubscribe at remove and pass each
 * click to an abstract handler.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.Strange {
    /// <summary>
    /// A view over a Button that raises OnClick for its mediators.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class HButton : View {
        public event UnityAction OnClick;

        protected override void Awake() {
            // The lambda reads OnClick at each click, so handlers added later are still called,
            // and with no handler the click does nothing.
            GetComponent<Button>().onClick.AddListener(() => OnClick?.Invoke());
            base.Awake();
        }
    }

    public abstract class HButtonMediator<T> : HMediator<T> where T : HButton {
        public override void OnRegister() {
            view.OnClick += OnClick;
        }

        public override void OnRemove() {
            view.OnClick -= OnClick;
        }

        protected abstract void OnClick();
    }

    public abstract class HToggleMediator<T> : HMediator<T> where T : HToggle {
        public override void OnRegister() {
            view.OnClick += OnClick;
        }

        public override void OnRemove() {
            view.OnClick -= OnClick;
        }

        protected abstract void OnClick(bool value);

        protected void Setup(bool value) {
            view.Setup(value);
        }
    }
}
