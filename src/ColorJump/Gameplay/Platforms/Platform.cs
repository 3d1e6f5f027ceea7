/*
 * Runs one pooled platform. SetUp gives it a color, or the default color when the color set is
 * null, and for the two moving types starts an endless back-and-forth tween. A collision bounces
 * the player, and the first bounce reports the pass to the game. Kill returns the platform to the
 * pool. The movement tween, the pause handler and Kill all find the same sequence through one id
 * built from TWEEN_ID and platformId. Awake reads the difficulty values, the pool's Refresh resets
 * state on every reuse, and SetUp then gives the color and the motion.
 */
using System;
using System.Collections;
using ColorJump.CoreModules;
using ColorJump.Gameplay.ColorData;
using ColorJump.ObjectPool;
using ColorJump.Utilities;
using DG.Tweening;
using UnityEngine;
using static ColorJump.CoreModules.Core;

namespace ColorJump.Gameplay.Platforms
{
    public class Platform : MonoBehaviour, IPoolObject
    {
        /// <summary>
        /// Joined with platformId to form a per-instance tween id, for example "platformMovement7",
        /// so pausing, resuming or killing touches only this platform's sequence.
        /// </summary>
        private const string TWEEN_ID = "platformMovement";
        /// <summary>
        /// Static counter shared by all platforms and incremented once per Awake. A pooled platform
        /// keeps its id across reuses because Awake does not run again.
        /// </summary>
        private static int PLATFORM_COUNT;
        
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private Animator anim;
        /// <summary>
        /// The starting platform sets itself up in Start and is never despawned by TryToKill.
        /// </summary>
        [SerializeField] private bool isfirst;


        private int platformId;
        /// <summary>
        /// Set after the first bounce, or from the start for the first platform. It allows
        /// PassPlatform to be called only once and picks the bounce sound. TryToKill despawns only
        /// platforms that have been passed.
        /// </summary>
        private bool isPassed = false;
        private ColorSet colorSet;
        /// <summary>
        /// Captured in Awake so Refresh can undo scale changes left by the punch and scale-down
        /// tweens.
        /// </summary>
        private Vector3 startSize;

        [SerializeField] private GameObject destroyParticles;
        [SerializeField] private ShrinkPlatformBehaviour shrinker;


        /// <summary>
        /// These defaults are overwritten in Awake with the difficulty values.
        /// </summary>
        private float vSpeed = 3f;
        private float hSpeed = 3f;
        private float vDist = 1.5f;
        private float hDist = 1.5f;
        public ColorSet ColorSet => colorSet;
        public PlatformType PlatformType { get; private set; }

        /// <summary>
        /// Uncolored platforms give PointsPerPlatform and colored ones give PointsPerBonus.
        /// </summary>
        public int GetPoints => IsDefaultPlatform
            ? Core.Difficulty.Scoring.PointsPerPlatform
            : Core.Difficulty.Scoring.PointsPerBonus;

        /// <summary>
        /// A null color set is what marks a platform as default, both here and in SetUp.
        /// </summary>
        private bool IsDefaultPlatform => ColorSet == null;

        #region Initialization---------------------------------------------------------
        private void Awake()
        {
            // Post-increment, so the first platform to wake gets id 0.
            platformId = PLATFORM_COUNT++;
            startSize = transform.localScale;

            hSpeed = Difficulty.GeneratorData.HorizontalPlatformSpeed;
            vSpeed = Difficulty.GeneratorData.VerticalPlatformSpeed;
            vDist = Difficulty.GeneratorData.VerticalPlatformMove;
            hDist = Difficulty.GeneratorData.HorizontalPlatformMove;
        }

        private void Start()
        {
            ConfigurePause();

            if (isfirst)
            {
                isPassed = true;
                SetUp(null);
                SetShrinker();
            }
        }

        private void ConfigurePause()
        {
            var listener = gameObject.GetOrAddComponent<PauseListener>();
            listener.AddPauseAction(OnGamePaused);
        }

        /// <summary>
        /// Freezes or resumes only this platform's movement sequence by its id. A still platform
        /// has no sequence, so both calls match nothing.
        /// </summary>
        private void OnGamePaused(bool isGamePaused)
        {
            if (isGamePaused)
            {
                DOTween.Pause(TWEEN_ID + platformId);
            }
            else
            {
                DOTween.Play(TWEEN_ID + platformId);
            }
        }
        #endregion


        #region Setup---------------------------------------------------------------
        /// <summary>
        /// Refresh does not reset the type, so each reuse needs this call to set the color and
        /// start any motion.
        /// </summary>
        public void SetUp(ColorSet colorSet, PlatformType platformType = PlatformType.Still)
        {
            this.colorSet = colorSet;
            PlatformType = platformType;
            spriteRenderer.color = colorSet != null ? this.colorSet.PlatformColor : ColorPalette.DefaultPlatformColor;

            switch (PlatformType)
            {
                case PlatformType.Still:
                    break;
                case PlatformType.Vertical:
                    StartCoroutine(MoveVertically());
                    break;
                case PlatformType.Horizontal:
                    StartCoroutine(MoveHorizontally());
                    break;
                // Any PlatformType value without a case here throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Waits a random 0 to 0.3 seconds and then reads the base x. It then loops four linear
        /// legs forever: to base+hDist, back to base, to base−hDist, back to base. Each leg lasts
        /// DevUtils.GetTime(hSpeed, hDist).
        /// </summary>
        private IEnumerator MoveHorizontally()
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0F, 0.3F));
		
            float basePos = transform.position.x;
		
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOMoveX(basePos + hDist, DevUtils.GetTime(hSpeed, hDist)).SetEase(Ease.Linear))
                .Append(transform.DOMoveX(basePos, DevUtils.GetTime(hSpeed, hDist)).SetEase(Ease.Linear))
                .Append(transform.DOMoveX(basePos - hDist, DevUtils.GetTime(hSpeed, hDist)).SetEase(Ease.Linear))
                .Append(transform.DOMoveX(basePos, DevUtils.GetTime(hSpeed, hDist)).SetEase(Ease.Linear))
                .SetLoops(-1)
                .SetId(TWEEN_ID + platformId);
        }

        /// <summary>
        /// Same four-leg endless loop as MoveHorizontally, but on y using vDist and vSpeed.
        /// </summary>
        private IEnumerator MoveVertically()
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0F, 0.3F));

            float basePos = transform.position.y;

            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOMoveY(basePos + vDist, DevUtils.GetTime(vSpeed, vDist)).SetEase(Ease.Linear))
                .Append(transform.DOMoveY(basePos, DevUtils.GetTime(vSpeed, vDist)).SetEase(Ease.Linear))
                .Append(transform.DOMoveY(basePos - vDist, DevUtils.GetTime(vSpeed, vDist)).SetEase(Ease.Linear))
                .Append(transform.DOMoveY(basePos, DevUtils.GetTime(vSpeed, vDist)).SetEase(Ease.Linear))
                .SetLoops(-1)
                .SetId(TWEEN_ID + platformId);
        }
        #endregion


        #region Jumping-----------------------------------------------------

        /// <summary>
        /// Counts how long the contact has lasted without a break, so a resting body is bounced
        /// again.
        /// </summary>
        private float timeOnPlatform;
        
        private void OnCollisionEnter2D(Collision2D other)
        {
            // Bounces only when the other body is falling or nearly still, not while it moves
            // upward.
            if(other.rigidbody.velocity.y <= 0.001f)
                Bounce();
        }

        private void OnCollisionStay2D(Collision2D other)
        {
            timeOnPlatform += Time.deltaTime;

            // After more than 0.08 seconds of unbroken contact the body is bounced again and the
            // timer restarts. OnCollisionExit2D also clears it.
            if (timeOnPlatform > 0.08f)
            {
                Bounce();
                timeOnPlatform = 0;
            }
        }

        private void OnCollisionExit2D(Collision2D other)
        {
            timeOnPlatform = 0;
        }

        /// <summary>
        /// PlaySound runs before isPassed is set. So the first bounce on a colored platform plays
        /// ColorPlatformPass, and every later bounce plays PlatformPass.
        /// </summary>
        private void Bounce()
        {
            Core.Player.Bounce();
            PlaySound();
            AnimatePlatform();

            if (!isPassed)
            {
                Core.Game.PassPlatform(this);
                isPassed = true;
                // Makes the shrinker record the current score. The next score update above that
                // score shrinks the platform.
                SetShrinker();
            }
        }
        #endregion


        private void PlaySound()
        {
            if (IsDefaultPlatform || isPassed)
                Core.Sound.PlaySound(Sound.SoundType.PlatformPass);
            else
                Core.Sound.PlaySound(Sound.SoundType.ColorPlatformPass);
        }

        private void SetShrinker()
        {
            if (shrinker)
                shrinker.SetUp();
        }
        
        #region Animation---------------------------------------------------------
        /// <summary>
        /// When JumpsToHidePlatform is 0 the platform never scales down. Otherwise it scales down
        /// only if it has no shrinker or the shrinker has already shrunk it. A shrinker that has
        /// not shrunk yet gives a plain punch.
        /// </summary>
        private void AnimatePlatform()
        {
            int jumpsToHide = Core.Difficulty.GeneratorData.JumpsToHidePlatform;

            if (jumpsToHide == 0)
                PunchNoScale();
            else if (!shrinker || shrinker.IsShrinked)
                PunchScaleDown(jumpsToHide);
            else
                PunchNoScale();
        }

        private void PunchNoScale()
        {
            Sequence seq = DOTween.Sequence();
            // Punches the scale by −0.2 for 0.2 seconds, and the scale ends where it started.
            seq.Append(transform.DOPunchScale(Vector3.one * -0.2f, 0.2f, 10, 1));
        }

        private void PunchScaleDown(int jumpsToHide)
        {
            // For example, jumpsToHide 4 gives 0.25. Each bounce then punches by −0.25 and lowers
            // x scale by 0.25, so an x scale of 1 reaches 0 after four bounces.
            float scaleFactor = 1f / jumpsToHide;

            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOPunchScale(Vector3.one * -scaleFactor, 0.2f, 10, 1))
                .Append(transform.DOBlendableScaleBy(new Vector3(-scaleFactor, 0, 0), 0.2f));
        }

        private void BendNoScale()
        {
            transform.DOPunchScale(Vector3.one * 0.1f, 0.2f, 10, 1).SetRelative();
            anim.SetTrigger("bend");
        }
        #endregion

        /// <summary>
        /// An inactive platform is already despawned, so skipping it keeps the object from being
        /// queued in the pool a second time.
        /// </summary>
        public void TryToKill()
        {
            if (isfirst || !isPassed || !gameObject.activeSelf)
                return;

            Kill();
        }

        /// <summary>
        /// Sparks first take the platform's current position and color. The movement sequence is
        /// then killed by id, so it cannot keep moving the pooled object.
        /// </summary>
        public void Kill()
        {
            SpawnSparks();
            DOTween.Kill(TWEEN_ID + platformId);
            ObjectPool.ObjectPool.Instance.Despawn(gameObject);
        }

        private void SpawnSparks()
        {
            var particles = ObjectPool.ObjectPool.Instance.Spawn<ParticleSystem>(destroyParticles);
            particles.transform.position = transform.position;

            particles.SetStartColor(spriteRenderer.color);
        }

        /// <summary>
        /// The pool calls this on each Spawn. It restores the Awake scale and clears the color set
        /// and the passed flag.
        /// </summary>
        public void Refresh()
        {
            transform.localScale = startSize;
            colorSet = null;
            isPassed = false;
        }

        /// <summary>
        /// Marks the platform as already passed, so its first bounce reports no pass and TryToKill
        /// never despawns it.
        /// </summary>
        public void SetAsFirst()
        {
            transform.localScale = Vector3.one;
            isfirst = true;
            isPassed = true;
        }
    }
}
