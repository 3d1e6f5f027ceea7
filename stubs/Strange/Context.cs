// Stand-in for StrangeIoC's contexts (strange.extensions.context): context views and the MVCS context that maps its bindings on Start().
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api {
    public interface IContext {
        IContext Start();
        void AddView(object view);
        void RemoveView(object view);
    }

    public interface IContextView {
        IContext context { get; set; }
    }
}

namespace strange.extensions.context.impl {
    using strange.extensions.context.api;

    public class ContextView : MonoBehaviour, IContextView {
        public IContext context { get; set; }

        protected virtual void OnDestroy() {
            if (Context.firstContext == context) Context.firstContext = null;
        }
    }

    // Start() runs once: instantiateCore, mapBindings, postBindings.
    public class Context : IContext {
        public static IContext firstContext;
        bool started;

        static Context() => Engine.Resetting += () => firstContext = null;

        /// <summary>
        /// autoMapping is never read, whereas StrangeIoC keeps this flag and, when it is true, has
        /// Start() call Launch() after postBindings.
        /// </summary>
        public Context(object view, bool autoMapping) {
            firstContext ??= this;
            if (view is IContextView v) v.context = this;
            addCoreComponents();
        }

        public virtual IContext Start() {
            if (!started) {
                started = true;
                instantiateCore();
                mapBindings();
                postBindings();
            }
            return this;
        }

        public virtual void AddView(object view) { }
        public virtual void RemoveView(object view) { }
        protected virtual void addCoreComponents() { }
        protected virtual void instantiateCore() { }
        protected virtual void mapBindings() { }
        protected virtual void postBindings() { }
    }

    // Views that register before the bindings are mapped are cached and mediated in postBindings.
    public class MVCSContext : Context {
        readonly List<object> cache = new List<object>();
        bool mapped;

        public MVCSContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping) { }

        public IInjectionBinder injectionBinder { get; set; }
        public ICommandBinder commandBinder { get; set; }
        public IMediationBinder mediationBinder { get; set; }
        MediationBinder binder => (MediationBinder)mediationBinder;

        public override void AddView(object view) {
            if (mapped) binder.Mediate((View)view);
            else if (!cache.Contains(view)) cache.Add(view);
        }

        public override void RemoveView(object view) {
            if (!cache.Remove(view)) binder.Unmediate((View)view);
        }

        // The first context makes the cross-context binder; later ones share it.
        protected override void addCoreComponents() {
            var first = (MVCSContext)firstContext;
            injectionBinder = new InjectionBinder { cross = first == this ? new InjectionBinder() : ((InjectionBinder)first.injectionBinder).cross };
            injectionBinder.Bind<IContext>().ToValue(this);
            injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
            injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
        }

        protected override void instantiateCore() {
            commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
        }

        protected override void postBindings() {
            mapped = true;
            var views = cache.ToArray();
            cache.Clear();
            foreach (var v in views) {
                if ((Object)v != null) binder.Mediate((View)v);
            }
        }
    }
}
