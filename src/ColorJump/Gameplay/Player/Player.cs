/*
 * Controls the ball. Awake takes the size and speed settings from the difficulty's PlayerData and
 * clamps horizontal movement inside the level bounds. Gravity scale is the speed setting: it
 * starts at JumpSpeed.Min, IncreaseSpeed raises it and DecreaseSpeed lowers it. Bounce picks the
 * launch velocity so the jump height stays the same at any gravity scale.
 */
using ColorJump.Configs.Difficulty;
using ColorJump.CoreModules;
using ColorJump.Utilities;
using DG.Tweening;
using UnityEngine;
using static ColorJump.CoreModules.Core;

namespace ColorJump.Gameplay.Player
{
    public class Player : MonoBehaviour
    {
        private Rigidbody2D rb;
        private MinMax movementRange;
        
        private TrailRenderer trail;
        
        [SerializeField] private BounceData bounce;
        
        private PlayerData Data => Difficulty.Player;
	
        private void Awake()
        {
            trail = GetComponentInChildren<TrailRenderer>();

            rb = GetComponent<Rigidbody2D>();

            rb.gravityScale = Data.JumpSpeed.Min;
            SetSize(Data.BallSize);
            SetupMovementRange();
        }

        private void SetupMovementRange()
        {
            movementRange = BoundsCalculator.GetBoundsRange();
            // Pulls both ends of the range in by BallSize, the same value used as the scale.
            movementRange.Min += Data.BallSize;
            movementRange.Max -= Data.BallSize;
        }
        
        private void SetSize(float size)
        {
            transform.localScale = Vector3.one * size;
        }

        #region Movement-----------------------------------
        public void MoveXPositionBy(float movePosition)
        {
            // The input delta is scaled by 1.6 before clamping, so 0.5 moves the ball 0.8 units.
            movePosition = movePosition * 1.6f;
            float xPosition = Mathf.Clamp(transform.position.x + movePosition, movementRange.Min, movementRange.Max);
            transform.position = transform.position.SetX(xPosition);
        }
        #endregion
        
        public void Bounce()
        {
            // Uses v = sqrt(2·g·h) with effective gravity −gravity.y·gravityScale, and horizontal
            // velocity is zeroed. For example, height 2, gravity −9.81 and scale 1 give about
            // 6.26.
            rb.velocity = new Vector2(0, Mathf.Sqrt(Data.JumpHeight * -2f * Physics2D.gravity.y * rb.gravityScale));
            trail.Clear();
            PlayBounceAnimation(DevUtils.GetTime(rb.velocity, Data.JumpHeight));
        }

        public void IncreaseSpeed()
        {
            // The check comes before the addition, so the last step can take the scale above Max
            // by less than one JumpSpeedUp.
            if(rb.gravityScale < Data.JumpSpeed.Max)
                rb.gravityScale += Data.JumpSpeedUp;
        }

        public void DecreaseSpeed()
        {
            // Multiplies the scale by the factor, then clamps it back into the JumpSpeed range.
            rb.gravityScale *= Data.OnContinueSpeedDecreaseFactor;
            rb.gravityScale = MinMax.Clamp(rb.gravityScale, Data.JumpSpeed);
        }

        private void PlayBounceAnimation(float time)
        {
            // Completing the previous punch first brings the scale back to its resting value, so
            // the punches do not stack up.
            DOTween.Kill("PlayerBounce", true);
            transform.DOPunchScale(
                    new Vector3(transform.localScale.x * bounce.scale.x,
                        transform.localScale.y * bounce.scale.y, 0),
                    time * bounce.time, bounce.vibrato, 
                    bounce.elasticity)
                .SetId("PlayerBounce");
        }
    }
}
