/*
 * Command that adds one show request, always with a partial fade.
 */
using CalsaLio.Strange;

namespace CalsaLio.AsyncLoader.Commands {
    public class ShowAsyncLoaderCommand : HCommand {
        [Inject] private IAsyncLoaderModel asyncLoader;

        public override void Execute() {
            asyncLoader.TryShow();
        }
    }
}
