/*
 * Watches the particle system every half second while it is enabled. Once the system and its
 * children have no live particles, it returns the object to the pool, deactivates it or destroys
 * it, as destructType chooses. The loop then ends. OnEnable restarts the loop, so each pooled
 * reuse is watched again.
 */
using ColorJump.ObjectPool;
using ColorJump.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace ColorJump.Particles
{
    [RequireComponent(typeof(ParticleSystem))]
    public class AutoDestructShuriken : MonoBehaviour
    {
        [SerializeField] private DestructShurikenType destructType;

        private ParticleSystem particleSystem;

        private void Awake()
        {
            particleSystem = GetComponent<ParticleSystem>();
        }

        private void OnEnable()
        {
            StartCoroutine("CheckIfAlive");
        }

        private IEnumerator CheckIfAlive()
        {
            while(true)
            {
                // The first check comes 0.5 seconds after enabling, so an object lingers up to
                // about half a second after its particles die.
                yield return new WaitForSeconds(0.5f);

                // Passing true includes child particle systems, so it waits until every one of
                // them is finished.
                if (!particleSystem.IsAlive(true))
                {
                    switch (destructType)
                    {
                        case DestructShurikenType.Pool:
                            ObjectPool.ObjectPool.Instance.Despawn(gameObject);
                            break;
                        case DestructShurikenType.Deactivate:
                            gameObject.Deactivate();
                            break;
                        case DestructShurikenType.Destroy:
                            Destroy(gameObject);
                            break;
                        default:
                            // A destructType value without a case here throws inside the
                            // coroutine.
                            throw new ArgumentOutOfRangeException();
                    }
                    // Leaves the loop, which ends the coroutine once the object has been disposed.
                    break;
                }
            }
        }

        private enum DestructShurikenType
        {
            Pool,
            Deactivate,
            Destroy
        }
    }
}
