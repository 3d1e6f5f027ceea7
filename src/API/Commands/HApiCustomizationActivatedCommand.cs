/*
 * Passes the injected customization ID on to the handler in HApi.OnCustomizationItemActivated,
 * which is this command's only step.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands {
    public class HApiCustomizationActivatedCommand : HCommand {
        [Inject] private CustomizationID customizationID;

        public override void Execute() {
            HApi.OnCustomizationItemActivated.Dispatch(customizationID);
        }
    }
}
