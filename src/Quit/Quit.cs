/*
 * A quit window and a button whose click closes the application through Application.Quit.
 */
using CalsaLio.Strange;
using CalsaLio.Windows;
using UnityEngine;

namespace CalsaLio.Quit {
    public class QuitWindow : Window { }

    public class CloseApplicationButton : HButton { }

    public class CloseApplicationButtonMediator : HButtonMediator<CloseApplicationButton> {
        protected override void OnClick() => Application.Quit();
    }
}
