/*
 * Finds and hides windows. Init caches the window context view's transform as the parent. Hide
 * either searches its children for windows of a type or hides one given window, and the close
 * button hides the window it sits in.
 */
using CalsaLio.Strange;
using CalsaLio.Windows.Context;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Windows {
    public interface IWindowModel {
        void Init();

        Transform WindowsParent { get; }

        void Hide<T>() where T : Window;

        void Hide(Window window, bool animated);
    }

    /// <summary>
    /// Windows live under the window context view, so the views inside them register with the window context.
    /// </summary>
    [UsedImplicitly]
    public class WindowModel : IWindowModel {
        public Transform WindowsParent { get; private set; }

        public void Init() {
            // A WindowContextView must exist in the scene first. With none, FindObjectOfType gives
            // null and reading .transform throws.
            WindowsParent = Object.FindObjectOfType<WindowContextView>().transform;
        }

        public void Hide<T>() where T : Window {
            // By default GetComponentsInChildren skips inactive objects, so windows already
            // inactive are not found.
            foreach (T window in WindowsParent.GetComponentsInChildren<T>()) {
                Hide(window, true);
            }
        }

        public void Hide(Window window, bool animated) {
            if (window != null) {
                window.Hide(animated);
            }
        }
    }

    public class CloseWindowButton : HButton { }

    public class CloseWindowMediator : HButtonMediator<CloseWindowButton> {
        [Inject] private IWindowModel windowModel;

        protected override void OnClick() {
            windowModel.Hide(view.GetComponentInParent<Window>(), true);
        }
    }
}
