/*
 * Creates the retention bonus window, shows it with Show(0f), and fills it from the bonus data
 * injected into this command.
 */
using CalsaLio.Economy.RetentionBonus.Data;
using CalsaLio.Strange;
using CalsaLio.Windows.Factory;

namespace CalsaLio.Economy.RetentionBonus.Commands {
    public class OpenRetentionWindowCommand : HCommand {
        [Inject] private IRetentionBonusData bonusData;
        [Inject] private WindowFactory windowFactory;

        public override void Execute() => windowFactory.CreateWindow<RetentionBonusWindow>().Show(0f).Setup(bonusData);
    }
}
