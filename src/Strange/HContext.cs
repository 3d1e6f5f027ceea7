/*
 * A base Strange MVCS context that records each instance in a static map keyed by its concrete
 * type and replaces the command binder with a signal-based one. After bindings, it injects and
 * runs an optional initializer that a subclass sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace CalsaLio.Strange
{
    public class HContext : MVCSContext
    {
        #region Context Mapping

        private static readonly Dictionary<Type, HContext> contextMap = new Dictionary<Type, HContext>();

        public static T GetContext<T>() where T : HContext
        {
            Type type = typeof(T);
            // Returns null when no context of exactly type T was constructed, because a subclass
            // instance is stored under its own type and not under T.
            return contextMap.ContainsKey(type) ? contextMap[type] as T : default;
        }

        #endregion


        #region Constructors

        protected HContext(MonoBehaviour view) : base(view, true)
        {
            // Dictionary.Add throws if a second context of the same concrete type is constructed.
            contextMap.Add(GetType(), this);
        }
        
        #endregion


        #region Context Initializer

        protected IContextInitializer contextInitializer;

        #endregion


        protected override void addCoreComponents()
        {
            base.addCoreComponents();

            injectionBinder.Unbind<ICommandBinder>();
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
        }


        protected override void postBindings()
        {
            base.postBindings();

            if (contextInitializer != null)
            {
                injectionBinder.injector.Inject(contextInitializer);
                contextInitializer.InitializeContext();
            }
        }
    }
}
