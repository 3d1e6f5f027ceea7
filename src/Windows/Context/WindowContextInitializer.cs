/*
 * Initializes the injected window model when the context calls InitializeContext, so the field
 * must be injected before that call.
 */
using CalsaLio.Strange;

namespace CalsaLio.Windows.Context
{
    public class WindowContextInitializer : IContextInitializer
    {
        [Inject]
        private IWindowModel window;

        public WindowContextInitializer() { }

        public void InitializeContext()
        {
            window.Init();
        }
    }
}
