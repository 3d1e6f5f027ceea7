/*
 * Instantiates window prefabs by their concrete type under the window model's parent transform.
 * Awake builds a type-to-prefab map from the inspector array and then from every Window under
 * Resources. CreateWindow looks up the exact type, instantiates it, injects and runs a constructor
 * object, and wraps the result with the model.
 */
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace CalsaLio.Windows.Factory
{
    public class WindowFactory : View
    {
        [Inject] private IWindowModel windowModel;

        [Inject] private IInjectionBinder injectionBinder;

        [SerializeField] private Window[] windowPrefabs;

        private readonly Dictionary<Type, Window> prefabTypeMap = new Dictionary<Type, Window>();

        protected override void Awake()
        {
            // Inspector prefabs are cached first, so when a Resources prefab has the same type,
            // the inspector one is kept and the clash is only logged.
            CachePrefabs(windowPrefabs);
            CachePrefabs(Resources.LoadAll<Window>(string.Empty));
            base.Awake();
        }

        private void CachePrefabs(IEnumerable<Window> prefabs)
        {
            foreach (var p in prefabs)
            {
                if (p == null)
                    continue;

                // Keys are runtime types, so a request for a base type finds nothing unless a
                // prefab has exactly that type.
                var type = p.GetType();

                if (prefabTypeMap.ContainsKey(type))
                    Debug.LogErrorFormat("[Windows] Window prefab of type: '{0}' already cached. Check for duplicates.", type);
                else
                    prefabTypeMap.Add(type, p);
            }
        }

        public WindowFactoryData<T> CreateWindow<T>() where T : Window
        {
            return CreateWindow<T, NullWindowConstructor<T>>();
        }

        public WindowFactoryData<T> CreateWindow<T, U>() where T : Window where U : IWindowConstructor<T>, new()
        {
            return CreateWindow<T, U>(new U());
        }

        public WindowFactoryData<T> CreateWindow<T, U>(U constructor) where T : Window where U : IWindowConstructor<T>
        {
            var type = typeof(T);
            T prefab = prefabTypeMap.ContainsKey(type) ? (T)prefabTypeMap[type] : null;
            var windowInstance = prefab != null ? Instantiate(prefab, windowModel.WindowsParent, false) : null;

            // Fields are injected into the already-built constructor before Construct uses it. If
            // the prefab is missing, neither step runs and a data object holding a null window is
            // still returned.
            if (windowInstance != null)
            {
                injectionBinder.injector.Inject(constructor, false);
                constructor.Construct(windowInstance);
            }
            else
                Debug.LogErrorFormat("[Windows] Window prefab of type: '{0}' not found.", type);

            return new WindowFactoryData<T>(windowInstance, windowModel);
        }
    }
}
