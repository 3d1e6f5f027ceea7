using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CalsaLio.Utils {
    /// <summary>
    /// A serialized prefab reference that is instantiated under its parent on first use.
    /// </summary>
    [Serializable]
    public class PrefabSpawner<T> where T : Component {
        [SerializeField] private T prefab;
        [SerializeField] private Transform parent;

        private T instance;

        public bool IsInstantiated() => instance != null;

        public T Instance => IsInstantiated() ? instance : (instance = Object.Instantiate(prefab, parent));

        public static implicit operator T(PrefabSpawner<T> spawner) => spawner.Instance;
    }
}
