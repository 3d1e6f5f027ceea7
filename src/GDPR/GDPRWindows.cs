/*
 * Three consent windows that each hide themselves when answered and report the answer through an
 * event. The terms window reports accept or decline, the ads window reports yes or no to
 * personalised ads, and the GDPR info window reports only that it was closed. Show just activates
 * the window's object. GDPRButton is a base for buttons whose Button click is wired to their own
 * Click in Awake.
 */
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.GDPR {
    [RequireComponent(typeof(Button))]
    public abstract class GDPRButton : MonoBehaviour {
        /// <summary>
        /// Adds the listener once per object, so Click runs on every press after Awake.
        /// </summary>
        protected void Awake() => GetComponent<Button>().onClick.AddListener(Click);

        protected abstract void Click();
    }

    /// <summary>
    /// The terms: OnPolicyUpdate(true) once accepted, (false) when declined. Either answer hides it.
    /// </summary>
    public class TermsUpdateWindow : MonoBehaviour {
        [SerializeField] private TermsAccept acceptButton;
        [SerializeField] private Button declineButton;

        public event UnityAction<bool> OnPolicyUpdate;

        private void Awake() {
            // Acceptance arrives through TermsAccept's own OnPolicyAccept event, while decline
            // comes from a plain Button.
            acceptButton.OnPolicyAccept += () => Answer(true);
            declineButton.onClick.AddListener(() => Answer(false));
        }

        public void Show() => gameObject.SetActive(true);

        private void Answer(bool accepted) {
            // The window hides before the answer is reported, so a listener that opens another
            // window finds this one already gone.
            gameObject.SetActive(false);
            OnPolicyUpdate.Dispatch(accepted);
        }
    }

    /// <summary>
    /// Asks for personalised ads: OnAdsPolicyButtonClicked(true) from yes, (false) from no.
    /// </summary>
    public class AdsPolicyWindow : MonoBehaviour {
        [SerializeField] private Button yesButton;
        [SerializeField] private Button noButton;

        public event UnityAction<bool> OnAdsPolicyButtonClicked;

        private void Awake() {
            yesButton.onClick.AddListener(() => Answer(true));
            noButton.onClick.AddListener(() => Answer(false));
        }

        public void Show() => gameObject.SetActive(true);

        private void Answer(bool accepted) {
            // Same order as the terms window: the window hides first, then the answer is reported.
            gameObject.SetActive(false);
            OnAdsPolicyButtonClicked.Dispatch(accepted);
        }
    }

    /// <summary>
    /// Tells why consent is needed; closing it raises OnHide.
    /// </summary>
    public class GDPRWindow : MonoBehaviour {
        [SerializeField] private Button closeButton;

        public event UnityAction OnHide;

        private void Awake() => closeButton.onClick.AddListener(Hide);

        public void Show() => gameObject.SetActive(true);

        private void Hide() {
            gameObject.SetActive(false);
            OnHide.Dispatch();
        }
    }
}
