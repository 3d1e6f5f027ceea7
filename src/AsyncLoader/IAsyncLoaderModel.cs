/*
 * Contract to try showing a loader, with fullFade false by default, and to hide it.
 */
namespace CalsaLio.AsyncLoader {
    public interface IAsyncLoaderModel {
        void TryShow(bool fullFade = false);

        void TryHide();
    }
}
