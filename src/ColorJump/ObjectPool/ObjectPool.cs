/*
 * A singleton pool with one queue of inactive objects per object name. Spawn looks for "<prefab
 * name>(Clone)", the name Unity gives to instantiated copies. It reuses a queued object or
 * instantiates one under the pool, activates it, and calls Refresh on every IPoolObject in its
 * hierarchy. Despawn queues an object under its current name and deactivates it, so renaming a
 * spawned object stops it from being matched.
 */
using System;
using System.Collections.Generic;
using ColorJump.Utilities;
using UnityEngine;

namespace ColorJump.ObjectPool
{
    public class ObjectPool: ColorJumpSingleton<ObjectPool>
    {
        private const string PREFABS_NAME_PATTERN = "{0}(Clone)";
        
        readonly Dictionary<string, Queue<GameObject>> despawnedObjects = new Dictionary<string, Queue<GameObject>>();
        
        public T Spawn<T>(GameObject prefab) where T : UnityEngine.Object
        {
            GameObject target;
            var prefabKey = GetPrefabKey(prefab);
            
            // A missing key or an empty queue both fall through to Instantiate.
            if (despawnedObjects.ContainsKey(prefabKey) && despawnedObjects[prefabKey].Count > 0)
            {
                target = despawnedObjects[prefabKey].Dequeue();
            }
            else
            {
                target = Instantiate(prefab, transform);
            }

            // The object is activated before Refresh, so OnEnable handlers run before state is
            // reset.
            target.SetActive(true);
            
            IPoolObject[] poolObjs = target.GetComponentsInChildren<IPoolObject>();
            
            foreach (IPoolObject po in poolObjs)
            {
                po.Refresh();
            }

            // When the GameObject itself is asked for, no component lookup is done.
            if (typeof(T) == typeof(GameObject))
            {
                return target as T;
            }
            
            var targetComponent = target.GetComponent<T>();
            
            // A missing component is logged and null is returned to the caller.
            if (targetComponent == null)
                Debug.LogError("Can't find component in target object!");
            
            return targetComponent;
        }

        private string GetPrefabKey(GameObject prefab)
        {
            return string.Format(PREFABS_NAME_PATTERN, prefab.name);
        }
        
        public void Despawn(GameObject target)
        {
            var key = target.name;
            
            // There is no duplicate check, so an object despawned twice sits in its queue twice.
            if (!despawnedObjects.ContainsKey(key))
                despawnedObjects.Add(key, new Queue<GameObject>());
            
            despawnedObjects[key].Enqueue(target);
            target.SetActive(false);
        }
    }
}
