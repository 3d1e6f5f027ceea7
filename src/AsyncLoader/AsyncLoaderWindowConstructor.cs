/*
 * Sets up a new loader window before it shows, from the constructor argument: fullFade true
 * selects WindowFadeMode.FULL and false selects PARTIAL.
 */
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;

namespace CalsaLio.AsyncLoader {
    public class AsyncLoaderWindowConstructor : IWindowConstructor<AsyncLoaderWindow> {
        private readonly bool fullFade;
        
        public AsyncLoaderWindowConstructor(bool fullFade) {
            this.fullFade = fullFade;
        }

        public void Construct(AsyncLoaderWindow window) {
            window.fadeMode = fullFade ? WindowFadeMode.FULL : WindowFadeMode.PARTIAL;
        }
    }
}
