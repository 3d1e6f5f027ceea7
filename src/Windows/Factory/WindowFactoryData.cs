namespace CalsaLio.Windows.Factory {
    public interface IWindowConstructor<T> where T : Window {
        void Construct(T window);
    }

    public class NullWindowConstructor<T> : IWindowConstructor<T> where T : Window {
        public void Construct(T window) { }
    }

    /// <summary>
    /// A created window, which is null when its prefab was not found; Show then does nothing.
    /// </summary>
    public class WindowFactoryData<T> where T : Window {
        private readonly T window;

        public WindowFactoryData(T window, IWindowModel windowModel) {
            this.window = window;
        }

        public T Show(float delay) {
            if (window != null) {
                window.Show(delay);
            }
            return window;
        }

        public static implicit operator T(WindowFactoryData<T> data) => data.window;
    }
}
