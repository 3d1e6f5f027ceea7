using strange.extensions.signal.impl;

namespace CalsaLio.Strange {
    public class HSignal : Signal { }

    /// <summary>
    /// The payload type T is what commands bound to the signal get injected.
    /// </summary>
    public class HSignal<T> : Signal<T> { }
}
