// Stand-in for StrangeIoC's signals (strange.extensions.signal): typed listeners and the hook the command binder listens on.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl {
    public class BaseSignal {
        readonly List<Delegate> on = new List<Delegate>();
        // Called after the listeners with the payload by its declared types (Type.Missing for others).
        internal Action<Func<Type, object>> commands;

        protected void Add(Delegate d) {
            if (d != null && !on.Contains(d)) on.Add(d);
        }

        protected void Remove(Delegate d) => on.Remove(d);

        // The list is copied first, so listeners may be added or removed meanwhile.
        protected void Fire<D>(Action<D> call, Func<Type, object> payload) where D : Delegate {
            foreach (D d in on.ToArray()) call(d);
            commands?.Invoke(payload);
        }
    }

    public class Signal : BaseSignal {
        public void AddListener(Action a) => Add(a);
        public void RemoveListener(Action a) => Remove(a);
        public void Dispatch() => Fire<Action>(a => a(), null);
    }

    public class Signal<T> : BaseSignal {
        public void AddListener(Action<T> a) => Add(a);
        public void RemoveListener(Action<T> a) => Remove(a);
        public void Dispatch(T t) => Fire<Action<T>>(a => a(t), x => x == typeof(T) ? t : Type.Missing);
    }
}
