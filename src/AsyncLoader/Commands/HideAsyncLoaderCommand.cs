/*
 * Command that releases one show request on the shared async loader model.
 */
using CalsaLio.Strange;

namespace CalsaLio.AsyncLoader.Commands {
    public class HideAsyncLoaderCommand : HCommand {
        [Inject] private IAsyncLoaderModel asyncLoader;

        public override void Execute() {
            asyncLoader.TryHide();
        }
    }
}
