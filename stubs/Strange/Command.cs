// Stand-in for StrangeIoC's commands (strange.extensions.command): binders that run the bound commands in order when a signal is dispatched.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api {
    public interface ICommand {
        void Execute();
    }

    public interface ICommandBinding {
        ICommandBinding To<T>();
        ICommandBinding Once();
    }

    public interface ICommandBinder {
        ICommandBinding Bind<T>();
        ICommandBinding GetBinding<T>();
    }
}

namespace strange.extensions.command.impl {
    using strange.extensions.command.api;

    public class Command : ICommand {
        public virtual void Execute() { }
    }

    public class CommandBinding : ICommandBinding {
        internal readonly List<Type> commands = new List<Type>();
        internal bool once;

        public ICommandBinding To<T>() {
            commands.Add(typeof(T));
            return this;
        }

        public ICommandBinding Once() {
            once = true;
            return this;
        }
    }

    public class CommandBinder : ICommandBinder {
        protected readonly Dictionary<Type, CommandBinding> bindings = new Dictionary<Type, CommandBinding>();

        [Inject] public IInjectionBinder injectionBinder { get; set; }

        public virtual ICommandBinding Bind<T>() => bindings.TryGetValue(typeof(T), out var b) ? b : bindings[typeof(T)] = new CommandBinding();
        public ICommandBinding GetBinding<T>() => bindings.GetValueOrDefault(typeof(T));

        // Creates and runs the bound commands in order; a Once() binding is dropped first.
        protected void Run(Type key, Func<Type, object> payload) {
            if (!bindings.TryGetValue(key, out var b)) return;
            if (b.once) bindings.Remove(key);
            foreach (var t in b.commands.ToArray()) ((ICommand)((InjectionBinder)injectionBinder).Create(t, null, payload)).Execute();
        }
    }

    // Bind<S>() listens to the S instance injection hands out, binding S as a singleton first if unbound.
    public class SignalCommandBinder : CommandBinder {
        readonly HashSet<Type> heard = new HashSet<Type>();

        public override ICommandBinding Bind<T>() {
            var t = typeof(T);
            if (heard.Add(t)) {
                if (injectionBinder.GetBinding(t) == null) injectionBinder.Bind(t).ToSingleton();
                ((BaseSignal)injectionBinder.GetInstance(t)).commands += p => Run(t, p);
            }
            return base.Bind<T>();
        }
    }
}
