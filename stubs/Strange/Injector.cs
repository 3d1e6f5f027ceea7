// Stand-in for StrangeIoC's injector (strange.extensions.injector) and the global [Inject] attribute: bindings, singletons, values, cross-context, reflection injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.mediation.impl;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor)]
public class InjectAttribute : Attribute {
}

namespace strange.extensions.injector.api {
    public interface IInjector {
        object Inject(object target);
        object Inject(object target, bool attemptConstructorInjection);
    }

    public interface IInjectionBinding {
        IInjectionBinding To<T>();
        IInjectionBinding ToValue(object o);
        IInjectionBinding ToSingleton();
        IInjectionBinding CrossContext();
    }

    public interface IInjectionBinder {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding(Type key);
        void Unbind<T>();
        T GetInstance<T>();
        object GetInstance(Type key);
    }
}

namespace strange.extensions.injector.impl {
    using strange.extensions.injector.api;

    public class InjectionException : Exception {
        public InjectionException(string message) : base(message) { }
    }

    public class InjectionBinding : IInjectionBinding {
        internal InjectionBinder owner;
        internal Type key, type;
        internal object value;
        internal bool singleton, made, inject;

        public IInjectionBinding To<T>() {
            type = typeof(T);
            return this;
        }

        public IInjectionBinding ToValue(object o) {
            value = o;
            singleton = made = inject = true;
            return this;
        }

        public IInjectionBinding ToSingleton() {
            singleton = true;
            return this;
        }

        // Moves the binding into the binder shared by every context.
        public IInjectionBinding CrossContext() {
            if (owner.cross != null) {
                if (owner.map.GetValueOrDefault(key) == this) owner.map.Remove(key);
                owner = owner.cross;
                owner.map[key] = this;
            }
            return this;
        }
    }

    // A context's binder and its injector: its own bindings first, then the cross-context binder's.
    public class InjectionBinder : IInjectionBinder, IInjector {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<MemberInfo>> points = new Dictionary<Type, List<MemberInfo>>();
        internal readonly Dictionary<Type, InjectionBinding> map = new Dictionary<Type, InjectionBinding>();
        internal InjectionBinder cross;

        public InjectionBinder() => Bind<IInjectionBinder>().ToValue(this);

        public IInjector injector => this;
        public IInjectionBinding Bind<T>() => Bind(typeof(T));
        public IInjectionBinding Bind(Type key) => map[key] = new InjectionBinding { owner = this, key = key };
        public IInjectionBinding GetBinding(Type key) => Find(key);
        public void Unbind<T>() => map.Remove(typeof(T));
        public T GetInstance<T>() => (T)GetInstance(typeof(T));
        public object GetInstance(Type key) => Get(Find(key) ?? throw new InjectionException("No binding for " + key.FullName));
        public object Inject(object target) => Inject(target, true);
        /// <summary>
        /// attemptConstructorInjection is ignored here and the target is always returned as given,
        /// unlike StrangeIoC, whose injector uses the flag to decide whether to attempt constructor
        /// injection.
        /// </summary>
        public object Inject(object target, bool attemptConstructorInjection) => InjectInto(target, null);

        InjectionBinding Find(Type key) => map.TryGetValue(key, out var b) ? b : cross?.Find(key);

        object Get(InjectionBinding b) {
            if (!b.singleton) return Create(b.type ?? b.key);
            if (!b.made) {
                // Stored before its members are injected, so two singletons may inject each other.
                Create(b.type ?? b.key, o => {
                    b.value = o;
                    b.made = true;
                });
            } else if (b.inject) {
                // A value is injected on its first fetch, unless it is a view its context injected.
                b.inject = false;
                if (b.value != null && !(b.value is View v && v.registeredWithContext)) InjectInto(b.value, null);
            }
            return b.value;
        }

        // args gives a value for a type (a signal's payload, a mediator's view) or Type.Missing.
        internal object Create(Type type, Action<object> made = null, Func<Type, object> args = null) {
            var cs = type.GetConstructors();
            if (cs.Length == 0) cs = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
            var c = cs.FirstOrDefault(x => x.IsDefined(typeof(InjectAttribute))) ?? cs.OrderByDescending(x => x.GetParameters().Length).First();
            var o = c.Invoke(BindingFlags.DoNotWrapExceptions, null, c.GetParameters().Select(p => Resolve(p.ParameterType, type, args)).ToArray(), null);
            made?.Invoke(o);
            return InjectInto(o, args);
        }

        /// <summary>
        /// Only [Inject] fields and properties are set, base class members first. No
        /// [PostConstruct] method is called afterwards, unlike StrangeIoC, which runs those once
        /// injection is done.
        /// </summary>
        internal object InjectInto(object target, Func<Type, object> args) {
            var type = target.GetType();
            if (!points.TryGetValue(type, out var list)) {
                points[type] = list = new List<MemberInfo>();
                for (var t = type; t != null; t = t.BaseType)
                    list.InsertRange(0, t.GetFields(Declared).Concat<MemberInfo>(t.GetProperties(Declared)).Where(m => m.IsDefined(typeof(InjectAttribute), false)));
            }
            foreach (var m in list) {
                if (m is FieldInfo f) f.SetValue(target, Resolve(f.FieldType, type, args));
                else {
                    var p = (PropertyInfo)m;
                    p.GetSetMethod(true).Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { Resolve(p.PropertyType, type, args) }, null);
                }
            }
            return target;
        }

        object Resolve(Type type, Type into, Func<Type, object> args) {
            var v = args == null ? Type.Missing : args(type);
            if (v != Type.Missing) return v;
            return Get(Find(type) ?? throw new InjectionException("No binding for " + type.FullName + " while injecting into " + into.FullName));
        }
    }
}
