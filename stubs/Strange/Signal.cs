// Stand-in for StrangeIoC's signals (strange.extensions.signal): typed listeners, one-shot listeners, and the hook the command binder listens on.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl {
    public class BaseSignal {
        readonly List<Delegate> on = new List<Delegate>(), once = new List<Delegate>();
        // Called after the listeners with the payload by its declared types (Type.Missing for others).
        internal Action<Func<Type, object>> commands;

        protected void Add(Delegate d, bool one) {
            var l = one ? once : on;
            if (d != null && !l.Contains(d)) l.Add(d);
        }

        protected void Remove(Delegate d) {
            on.Remove(d);
            once.Remove(d);
        }

        // Lists are copied first, so listeners may be added or removed meanwhile.
        protected void Fire<D>(Action<D> call, Func<Type, object> payload) where D : Delegate {
            var o = once.ToArray();
            once.Clear();
            foreach (D d in on.ToArray()) call(d);
            foreach (D d in o) call(d);
            commands?.Invoke(payload);
        }
    }

    public class Signal : BaseSignal {
        public void AddListener(Action a) => Add(a, false);
        public void AddOnce(Action a) => Add(a, true);
        public void RemoveListener(Action a) => Remove(a);
        public void Dispatch() => Fire<Action>(a => a(), null);
    }

    public class Signal<T> : BaseSignal {
        public void AddListener(Action<T> a) => Add(a, false);
        public void AddOnce(Action<T> a) => Add(a, true);
        public void RemoveListener(Action<T> a) => Remove(a);
        public void Dispatch(T t) => Fire<Action<T>>(a => a(t), x => x == typeof(T) ? t : Type.Missing);
    }

    public class Signal<T, U> : BaseSignal {
        public void AddListener(Action<T, U> a) => Add(a, false);
        public void AddOnce(Action<T, U> a) => Add(a, true);
        public void RemoveListener(Action<T, U> a) => Remove(a);
        public void Dispatch(T t, U u) => Fire<Action<T, U>>(a => a(t, u), x => x == typeof(T) ? t : x == typeof(U) ? u : Type.Missing);
    }
}
