using strange.extensions.command.impl;

namespace CalsaLio.Strange {
    /// <summary>
    /// Base of the project's commands: created, injected and executed once per signal dispatch.
    /// </summary>
    public abstract class HCommand : Command {
        public abstract override void Execute();
    }
}
