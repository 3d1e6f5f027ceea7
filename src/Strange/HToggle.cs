/*
 * Drives a slide-style switch on top of a Unity Toggle. Each change of the Toggle's value is
 * forwarded to OnClick and slides the handle between two horizontal anchor positions, then shows
 * one of two handle children when the slide ends. Pressing the handle enlarges it and starts a
 * coroutine that, while input stays held and the pointer is outside the toggle, sets the value to
 * match the side of the toggle's center the pointer is on. Setup sets the value and snaps the
 * handle without animation, and inverted mirrors which side means on.
 */
using DG.Tweening;
using CalsaLio.Utils;
using CalsaLio.Utils.Extensions;
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CalsaLio.Strange
{
    [RequireComponent(typeof(Toggle))]
    public class HToggle : View, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        #region Fields

        [SerializeField]
        private RectTransform handle = null;
        [SerializeField]
        private bool inverted;

        private Toggle toggle;
        private Coroutine inputCoroutine;
        private bool isInputInsideToggle;
        private Sequence sequence;

        private float handleMoveDuration = 0.2f;

        public event UnityAction<bool> OnClick;

        #endregion Fields

        #region Properties

        private Toggle Toggle => toggle != null ? toggle : (toggle = GetComponent<Toggle>());

        #endregion Properties

        #region MonoBehaviour

        protected override void Awake()
        {
            // Both horizontal anchors start at the same x so that the handle's position comes only
            // from the anchors, which MoveSequence then moves together.
            handle.anchorMin = new Vector2(0.5f, handle.anchorMin.y);
            handle.anchorMax = new Vector2(0.5f, handle.anchorMax.y);
            base.Awake();
        }

        #endregion MonoBehaviour

        #region Methods

        public void Setup(bool value)
        {
            // If the listener is registered and the value changes, Toggle fires onValueChanged
            // here, which starts an animated move; the MoveToggle call below kills that slide and
            // snaps to the end.
            Toggle.isOn = value;
            MoveToggle(value, false);
        }

        #endregion Methods

        #region Private

        private void OnEnable()
        {
            Toggle.onValueChanged.AddListener(ClickHandler);
        }

        private void OnDisable()
        {
            Toggle.onValueChanged.RemoveListener(ClickHandler);
        }

        private void ClickHandler(bool value)
        {
            OnClick.Dispatch(value);
            MoveToggle(value, true);
        }

        #region IPointerDownHandler

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // The handle grows to 1.3 over 0.2 seconds while pressed; pointer up brings it back to
            // 1.
            handle.DOScale(1.3f, 0.2f);
            StartInputCoroutine();
        }

        #endregion IPointerDownHandler

        #region IPointerUpHandler

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            handle.DOScale(1, 0.2f);
            StopInputCoroutine();
        }

        #endregion IPointerUpHandler

        private void StartInputCoroutine()
        {
            // Stops any earlier run first, so at most one input coroutine polls at a time.
            StopInputCoroutine();
            inputCoroutine = StartCoroutine(ProcessInput());
        }

        #region IPointerEnterHandler

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            isInputInsideToggle = true;
        }

        #endregion IPointerEnterHandler

        #region IPointerExitHandler

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            isInputInsideToggle = false;
        }

        #endregion IPointerExitHandler

        private IEnumerator ProcessInput()
        {
            Transform toggleTransform = transform;

            // Runs once per frame until HInput reports the press has ended, even if no pointer-up
            // event reaches this view.
            while (HInput.IsInputPressed())
            {
                if (!isInputInsideToggle)
                {
                    // Example: not inverted, isOn false, pointer right of center gives true !=
                    // false, so the value flips on; with isOn already true the sides agree and
                    // nothing changes.
                    if ((HInput.GetInputPosition().x >= toggleTransform.position.x) != (inverted ? !toggle.isOn : toggle.isOn))
                    {
                        toggle.isOn = !toggle.isOn;
                    }
                }

                yield return null;
            }

            // Cleared so StopInputCoroutine does not try to stop a coroutine that has already
            // finished.
            inputCoroutine = null;
        }

        private void StopInputCoroutine()
        {
            if (inputCoroutine != null)
            {
                StopCoroutine(inputCoroutine);
                inputCoroutine = null;
            }
        }

        private void MoveToggle(bool value, bool useAnimation)
        {
            bool isValue = value;
            if (inverted)
                isValue = !isValue;

            // Example: value true with inverted set gives isValue false, so the handle goes to
            // 0.05, near the left edge.
            float endValue = isValue ? 0.95f : 0.05f;
            Sequence moveSequence = MoveSequence(endValue).SetEase(Ease.InCubic).OnComplete(()=> 
            {
                MoveComplete(value);
            }).Play();
            Sequence scaleSequence = ScaleSequence();

            if (!useAnimation)
            {
                // Passing true jumps both sequences to their end and runs their callbacks, so
                // MoveComplete still sets the handle children.
                moveSequence.Complete(true);
                scaleSequence.Complete(true);
            }
        }

        private void MoveComplete(bool value)
        {
            // Uses the value before inversion, so child 0 shows when on and child 1 when off; the
            // handle needs at least two children.
            handle.GetChild(0).gameObject.SetActive(value);
            handle.GetChild(1).gameObject.SetActive(!value);
        }

        private Sequence MoveSequence(float endValue)
        {
            // Killing the previous slide keeps two tweens from driving the anchors at once.
            if (sequence != null)
                sequence.Kill();

            sequence = DOTween.Sequence();
            sequence.Insert(0, handle.DOAnchorMin(new Vector2(endValue, handle.anchorMin.y), handleMoveDuration));
            sequence.Insert(0, handle.DOAnchorMax(new Vector2(endValue, handle.anchorMax.y), handleMoveDuration));

            return sequence;
        }

        private Sequence ScaleSequence()
        {
            // A local: the field keeps the slide, so the next MoveSequence can kill it.
            Sequence sequence = DOTween.Sequence();
            // With the 0.2 second duration the steps last 0.03, 0.14 and 0.03 seconds, so the
            // shrink, hold and regrow fit the slide's duration.
            sequence.Append(handle.DOScale(0.7f, handleMoveDuration * 0.15f));
            sequence.Append(handle.DOScale(0.7f, handleMoveDuration * 0.7f));
            sequence.Append(handle.DOScale(1, handleMoveDuration * 0.15f));
            sequence.Play();

            return sequence;
        }

        #endregion Private
    }
}
