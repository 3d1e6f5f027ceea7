/*
 * Sizes the shadow sprite after each frame's updates, in edit mode too. Its width follows the
 * parent's x scale, while the parent's scaling of this transform is cancelled out.
 */
using UnityEngine;

namespace ColorJump.Gameplay.Platforms
{
    [RequireComponent(typeof(SpriteRenderer)), ExecuteInEditMode]
    public class ShadowController : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer sprite;
        [SerializeField] private Transform parent;
        [SerializeField] private float referenceWidth = 6.18f;

        private float width;

        private void LateUpdate()
        {
            Scale();
        }

        private void Scale()
        {
            // Below scale 1 the width is proportional, so 0.5 gives 3.09. At 1 or above it grows
            // by 3.2 per extra unit, so 1.5 gives 7.78.
            if (parent.localScale.x < 1)
            {
                width = referenceWidth * parent.localScale.x;
            }
            else
            {
                width = referenceWidth + 3.2f * (parent.localScale.x - 1);
            }

            Vector3 parentScale = parent.transform.localScale;
            // The inverse scale cancels the parent's, so the shadow's size comes only from
            // sprite.size.
            transform.localScale = new Vector3(1 / parentScale.x, 1 / parentScale.y, 1 / parentScale.z);

            sprite.size = new Vector2(width, 5);
        }
    }
}
