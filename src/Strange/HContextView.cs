using System;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace CalsaLio.Strange {
    public interface IContextInitializer {
        void InitializeContext();
    }

    /// <summary>
    /// Creates its context T by reflection in Awake, with itself as the view, and starts it in Start, once every
    /// object of the scene is awake. A context that another part starts overrides StartsContext.
    /// </summary>
    public abstract class HContextView<T> : ContextView where T : HContext {
        protected virtual bool StartsContext => true;

        protected virtual void Awake() {
            context = (IContext)Activator.CreateInstance(typeof(T), new object[] { this });
        }

        protected virtual void Start() {
            if (StartsContext) {
                context.Start();
            }
        }
    }
}
