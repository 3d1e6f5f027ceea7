/*
 * Holds the tunable numbers of a ColorJump run as one config asset: ball size and jump, points per
 * platform and bonus, and the platform generator's spacing, placement, chances and motion. Each
 * group is a serializable class with private serialized fields behind read-only properties, so
 * values are set in the inspector and only read by code. The field initialisers are the defaults a
 * fresh asset starts with.
 */
using CalsaLio.Config;
using ColorJump.Utilities;
using UnityEngine;

namespace ColorJump.Configs.Difficulty {
    public class DifficultyConfig : AbstractConfig {
        /// <summary>
        /// The groups are created inline, so the properties never return null for a new asset;
        /// Unity's serializer then fills them from the saved data.
        /// </summary>
        [SerializeField] private PlayerData player = new PlayerData();
        [SerializeField] private ScoringData scoring = new ScoringData();
        [SerializeField] private GeneratorData generatorData = new GeneratorData();

        public PlayerData Player => player;
        public ScoringData Scoring => scoring;
        public GeneratorData GeneratorData => generatorData;
    }

    [System.Serializable]
    public class PlayerData {
        [SerializeField] private float ballSize = 0.5f;
        [SerializeField] private float jumpHeight = 3.5f;
        /// <summary>
        /// The gravity scale range of the ball.
        /// </summary>
        [SerializeField] private MinMax jumpSpeed = new MinMax { Min = 1f, Max = 2.5f };
        [SerializeField] private float jumpSpeedUp = 0.05f;
        [SerializeField] private float onContinueSpeedDecreaseFactor = 0.8f;

        public float BallSize => ballSize;
        public float JumpHeight => jumpHeight;
        /// <summary>
        /// Returns the stored instance itself, and MinMax has public fields, so Min and Max can
        /// still be changed through this property.
        /// </summary>
        public MinMax JumpSpeed => jumpSpeed;
        public float JumpSpeedUp => jumpSpeedUp;
        public float OnContinueSpeedDecreaseFactor => onContinueSpeedDecreaseFactor;
    }

    [System.Serializable]
    public class BounceData {
        /// <summary>
        /// Unlike the other groups, these are public fields, so any holder of a BounceData can
        /// change them.
        /// </summary>
        public Vector2 scale = new Vector2(0.2f, -0.2f);
        /// <summary>
        /// Share of the rise time the punch lasts.
        /// </summary>
        public float time = 0.5f;
        public int vibrato = 5;
        public float elasticity = 1f;
    }

    [System.Serializable]
    public class ScoringData {
        /// <summary>
        /// Points are whole numbers; with the defaults, one bonus is worth three platforms.
        /// </summary>
        [SerializeField] private int pointsPerPlatform = 1;
        [SerializeField] private int pointsPerBonus = 3;

        public int PointsPerPlatform => pointsPerPlatform;
        public int PointsPerBonus => pointsPerBonus;
    }

    [System.Serializable]
    public class GeneratorData {
        [SerializeField] private float platformSpacing = 2.5f;
        /// <summary>
        /// How many platforms are kept above the camera's top edge.
        /// </summary>
        [SerializeField] private int platformsAhead = 2;
        /// <summary>
        /// Platforms stand at a random x within ± this.
        /// </summary>
        [SerializeField] private float maxPlatformX = 1.5f;
        /// <summary>
        /// The chances are stored as fractions, such as 0.2 for one in five, and nothing here
        /// clamps them to 0..1.
        /// </summary>
        [SerializeField] private float colorChance = 0.2f;
        [SerializeField] private float verticalChance = 0.15f;
        [SerializeField] private float horizontalChance = 0.15f;
        /// <summary>
        /// Speed and Move come in vertical and horizontal pairs; the defaults make horizontal
        /// platforms faster (1.5 against 1) and move farther (1 against 0.5).
        /// </summary>
        [SerializeField] private float verticalPlatformSpeed = 1f;
        [SerializeField] private float horizontalPlatformSpeed = 1.5f;
        [SerializeField] private float verticalPlatformMove = 0.5f;
        [SerializeField] private float horizontalPlatformMove = 1f;
        [SerializeField] private int jumpsToHidePlatform = 3;

        public float PlatformSpacing => platformSpacing;
        public int PlatformsAhead => platformsAhead;
        public float MaxPlatformX => maxPlatformX;
        public float ColorChance => colorChance;
        public float VerticalChance => verticalChance;
        public float HorizontalChance => horizontalChance;
        public float VerticalPlatformSpeed => verticalPlatformSpeed;
        public float HorizontalPlatformSpeed => horizontalPlatformSpeed;
        public float VerticalPlatformMove => verticalPlatformMove;
        public float HorizontalPlatformMove => horizontalPlatformMove;
        public int JumpsToHidePlatform => jumpsToHidePlatform;
    }
}
