using CalsaLio.Strange;

namespace CalsaLio.Windows.Context {
    /// <summary>
    /// CoreContextInitializer starts the window context, before any service.
    /// </summary>
    public class WindowContextView : HContextView<WindowContext> {
        protected override bool StartsContext => false;
    }
}
