/*
 * Calls TryToKill on the parent Platform when this sprite is no longer seen by any camera.
 */
using UnityEngine;

namespace ColorJump.Gameplay.Platforms
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class PlatformDespawner : MonoBehaviour
    {
        Platform platform;
        bool wasVisible;

        void Awake()
        {
            platform = GetComponentInParent<Platform>();
        }
        
        void OnBecameInvisible()
        {
            platform.TryToKill();
        }
    }
}
