/*
 * Reports a pause to HApi.OnGamePause by dispatching it with true.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands {
    public class HApiPauseCommand : HCommand {
        public override void Execute() {
            HApi.OnGamePause.Dispatch(true);
        }
    }
}
