/*
 * Reference-counts requests to show the loading overlay. The first TryShow, or any TryShow with
 * fullFade, opens a fresh AsyncLoaderWindow. Each TryHide lowers the count, and the window closes
 * when the count reaches zero. Every TryShow also restarts a three-second timer that closes the
 * window and zeroes the count regardless, so a TryHide that never comes cannot keep it open.
 */
using System.Collections;
using CalsaLio.Utils;
using CalsaLio.Windows.Factory;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.AsyncLoader {
    [UsedImplicitly]
    public class AsyncLoaderModel : IAsyncLoaderModel {
        private const float ASYNC_LOADER_DURATION = 3f;

        private readonly WindowFactory windowFactory;
        private readonly Windows.IWindowModel windowModel;

        public AsyncLoaderModel(WindowFactory windowFactory, Windows.IWindowModel windowModel) {
            this.windowFactory = windowFactory;
            this.windowModel = windowModel;
        }
        
        private Coroutine hideCor;
        private int count;

        public void TryShow(bool fullFade = false) {
            Count++;
            
            if (Count == 1 || fullFade) {
                Show(fullFade);
            }

            StartHideCor();
        }

        /// <summary>
        /// Count cannot drop below zero, so an extra TryHide still hides: from 0 the count stays 0
        /// and Hide runs again.
        /// </summary>
        public void TryHide() {
            Count--;

            if (Count == 0) {
                Hide();
            }
        }

        private IEnumerator HideCor() {
            yield return new WaitForSeconds(ASYNC_LOADER_DURATION);
            Hide();
        }

        /// <summary>
        /// Any open loader window is closed first, so a fullFade request replaces a partial one
        /// instead of stacking on top of it.
        /// </summary>
        private void Show(bool fullFade) {
            windowModel.Hide<AsyncLoaderWindow>();

            AsyncLoaderWindowConstructor constructor = new AsyncLoaderWindowConstructor(fullFade);
            windowFactory.CreateWindow<AsyncLoaderWindow, AsyncLoaderWindowConstructor>(constructor).Show(0);
        }

        private void Hide() {
            StopHideCor();
            Count = 0;
            windowModel.Hide<AsyncLoaderWindow>();
        }

        private void StartHideCor() {
            StopHideCor();
            hideCor = CoroutineManager.StartCoroutine(HideCor());
        }

        private void StopHideCor() {
            if (hideCor != null) {
                CoroutineManager.StopCoroutine(hideCor);
                hideCor = null;
            }
        }
        
        private int Count {
            get {
                return count;
            }
            set {
                count = Mathf.Clamp(value, 0, int.MaxValue);
            }
        }
    }
}
