/*
 * Reports a resume through the same HApi.OnGamePause handler by dispatching false.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands {
    public class HApiResumeCommand : HCommand {
        public override void Execute() {
            HApi.OnGamePause.Dispatch(false);
        }
    }
}
