/*
 * Forwards the continue event to whatever handler HApi.OnGameContinue holds.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands {
    public class HApiContinueCommand : HCommand {
        public override void Execute() {
            HApi.OnGameContinue.Dispatch();
        }
    }
}
