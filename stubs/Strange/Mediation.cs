// Stand-in for StrangeIoC's mediation (strange.extensions.mediation): views that register with a context, and mediators added, injected and removed for them.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;

namespace strange.extensions.mediation.api {
    public interface IMediationBinding {
        IMediationBinding ToMediator<T>();
        IMediationBinding To<T>();
    }

    public interface IMediationBinder {
        IMediationBinding Bind<T>();
        IMediationBinding BindView<T>();
        IMediationBinding GetBinding<T>();
    }
}

namespace strange.extensions.mediation.impl {
    using strange.extensions.mediation.api;

    // Registers with the context of the nearest ContextView above it (else the first context)
    // in Awake, or in Start when a subclass's Awake skipped the base.
    public class View : MonoBehaviour {
        internal IContext context;
        internal readonly List<Mediator> mediators = new List<Mediator>();

        public bool registeredWithContext { get; set; }

        protected virtual void Awake() => Register();
        protected virtual void Start() => Register();

        protected virtual void OnDestroy() {
            var c = context;
            context = null;
            c?.RemoveView(this);
        }

        void Register() {
            if (registeredWithContext) return;
            IContext c = null;
            for (var t = transform; t != null && c == null; t = t.parent) {
                var cv = t.GetComponent<ContextView>();
                if (cv != null) c = cv.context;
            }
            context = c ?? Context.firstContext;
            if (context == null) return;
            registeredWithContext = true;
            context.AddView(this);
        }
    }

    public class Mediator : MonoBehaviour {
        public virtual void PreRegister() { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class MediationBinding : IMediationBinding {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding ToMediator<T>() => To<T>();

        public IMediationBinding To<T>() {
            if (!mediators.Contains(typeof(T))) mediators.Add(typeof(T));
            return this;
        }
    }

    // Maps a view's exact type to mediators; each is added to the view's GameObject and injected,
    // members the view is assignable to getting the view.
    public class MediationBinder : IMediationBinder {
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

        [Inject] public IInjectionBinder injectionBinder { get; set; }

        public IMediationBinding Bind<T>() => BindView<T>();
        public IMediationBinding BindView<T>() => bindings.TryGetValue(typeof(T), out var b) ? b : bindings[typeof(T)] = new MediationBinding();
        public IMediationBinding GetBinding<T>() => bindings.GetValueOrDefault(typeof(T));

        internal void Mediate(View view) {
            var ib = (InjectionBinder)injectionBinder;
            ib.Inject(view);
            if (!bindings.TryGetValue(view.GetType(), out var b)) return;
            foreach (var t in b.mediators.ToArray()) {
                if (view == null) return;
                var m = (Mediator)view.gameObject.AddComponent(t);
                view.mediators.Add(m);
                ib.InjectInto(m, x => x.IsInstanceOfType(view) ? view : Type.Missing);
                m.PreRegister();
                m.OnRegister();
            }
        }

        internal void Unmediate(View view) {
            var ms = view.mediators.ToArray();
            view.mediators.Clear();
            foreach (var m in ms) m.OnRemove();
        }
    }
}
