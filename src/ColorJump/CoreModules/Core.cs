using System.Collections.Generic;
using CalsaLio.API;
using ColorJump.Configs.Difficulty;
using ColorJump.Gameplay.ColorData;
using ColorJump.Gameplay.Platforms;
using ColorJump.Gameplay.Player;
using ColorJump.Sound;
using ColorJump.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace ColorJump.CoreModules {
    /// <summary>
    /// The game's modules, on the Core object of the Gameplay scene.
    /// </summary>
    [RequireComponent(typeof(GameModule), typeof(ScoreModule), typeof(SoundModule))]
    [RequireComponent(typeof(InputModule), typeof(PlatformGenerator))]
    public class Core : ColorJumpSingleton<Core> {
        [SerializeField] private Player player;

        public static Player Player => Instance.player;
        public static DifficultyConfig Difficulty => HApi.GetConfig<DifficultyConfig>();
        public static GameModule Game => Instance.GetComponent<GameModule>();
        public static SoundModule Sound => Instance.GetComponent<SoundModule>();
        public static ScoreModule Score => Instance.GetComponent<ScoreModule>();
    }

    /// <summary>
    /// The first tap starts the game; a fall below the view loses it once; HApi's continue and pause reach it.
    /// </summary>
    public class GameModule : MonoBehaviour {
        private bool started, lost, paused;
        private float timeScale = 1f;

        public bool IsPlaying => started && !lost && !paused;
        /// <summary>
        /// The platform passed last (the first platform at start): a continue puts the ball back above it.
        /// </summary>
        public Platform LastPlatform { get; set; }
        private static Rigidbody2D Body => Core.Player.GetComponent<Rigidbody2D>();

        /// <summary>
        /// The ball's look per item of this customization category, matched by sprite name.
        /// </summary>
        [SerializeField] private string skinCategory = "ball";
        [SerializeField] private List<Sprite> skins = new List<Sprite>();

        private void Awake() {
            HApi.OnGameContinue = Continue;
            HApi.OnGamePause = Pause;
            HApi.OnCustomizationItemActivated = id => {
                if (id.categoryID == skinCategory) SetSkin(id.itemID);
            };
        }

        private void Start() {
            Body.simulated = false;
            SetSkin(HApi.GetActiveCustomizationItemID(skinCategory));
        }

        private void SetSkin(string itemID) => Core.Player.GetComponent<SpriteRenderer>().sprite = skins.Find(s => s.name == itemID);

        private void Update() {
            if (!started && Input.GetMouseButtonDown(0)) {
                started = true;
                Body.simulated = true;
                HApi.StartGame();
            } else if (IsPlaying && Core.Player.transform.position.y < Camera.main.ViewportToWorldPoint(Vector3.zero).y) {
                Lose();
            }
        }

        public void PassPlatform(Platform platform) {
            LastPlatform = platform;
            Core.Score.AddPoints(platform.GetPoints);
            Core.Player.IncreaseSpeed();
        }

        private void Lose() {
            lost = true;
            Body.simulated = false;
            Core.Sound.PlaySound(SoundType.Lose);
            HApi.LoseGame();
        }

        private void Continue() {
            lost = false;
            Body.velocity = Vector2.zero;
            Body.simulated = true;
            Core.Player.transform.position = LastPlatform.transform.position + new Vector3(0f, 1f);
            Core.Player.DecreaseSpeed();
        }

        /// <summary>
        /// Stops time and tells every PauseListener; resuming brings back the time scale from before.
        /// </summary>
        private void Pause(bool pause) {
            if (pause == paused) return;
            paused = pause;
            if (pause) timeScale = Time.timeScale;
            Time.timeScale = pause ? 0f : timeScale;
            foreach (PauseListener listener in FindObjectsOfType<PauseListener>()) listener.OnPause(pause);
        }

        /// <summary>
        /// A scene left while paused (a restart) does not leave time stopped.
        /// </summary>
        private void OnDestroy() {
            if (paused) Time.timeScale = timeScale;
        }
    }

    public class ScoreModule : MonoBehaviour {
        public event UnityAction<int> OnScoreUpdate;
        public int CurrentScore { get; private set; }

        public void AddPoints(int points) {
            CurrentScore += points;
            HApi.SetCurrentScore(CurrentScore);
            OnScoreUpdate?.Invoke(CurrentScore);
        }
    }

    public class SoundModule : MonoBehaviour {
        [SerializeField] private MusicData music;
        [SerializeField] private List<SoundData> sounds = new List<SoundData>();

        private void Start() => HApi.PlayMusic(music.Clip).volume = music.Volume;

        /// <summary>
        /// A type with no entry stays silent.
        /// </summary>
        public void PlaySound(SoundType type) {
            SoundData data = sounds.Find(s => s.type == type);
            if (data == null) return;
            AudioSource source = HApi.PlaySfx(data.clip);
            source.volume = data.Volume;
            source.pitch = data.RandomizedPitch;
        }
    }

    /// <summary>
    /// A horizontal pointer drag moves the ball by the same distance in world units.
    /// </summary>
    public class InputModule : MonoBehaviour {
        private float lastX;

        private void Update() {
            float x = Input.mousePosition.x;
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && Core.Game.IsPlaying) {
                MinMax view = BoundsCalculator.GetBoundsRange();
                Core.Player.MoveXPositionBy((x - lastX) * (view.Max - view.Min) / Screen.width);
            }
            lastX = x;
        }
    }

    /// <summary>
    /// Spawns platforms from the pool, one spacing apart, so that a few always wait above the camera's top.
    /// </summary>
    public class PlatformGenerator : MonoBehaviour {
        [SerializeField] private GameObject platformPrefab;

        private float nextY;
        private bool hasFirst;
        private static GeneratorData Data => Core.Difficulty.GeneratorData;

        private void Start() => nextY = Core.Player.transform.position.y - Data.PlatformSpacing;

        private void Update() {
            Camera cam = Camera.main;
            float top = cam.transform.position.y + cam.orthographicSize;
            while (nextY < top + Data.PlatformsAhead * Data.PlatformSpacing) Spawn();
        }

        private void Spawn() {
            Platform platform = ObjectPool.ObjectPool.Instance.Spawn<Platform>(platformPrefab);
            if (hasFirst) {
                platform.transform.position = new Vector3(Random.Range(-Data.MaxPlatformX, Data.MaxPlatformX), nextY);
                platform.SetUp(Random.value < Data.ColorChance ? PickColorSet() : null, PickType());
            } else {
                platform.transform.position = new Vector3(Core.Player.transform.position.x, nextY);
                platform.SetAsFirst();
                Core.Game.LastPlatform = platform;
                hasFirst = true;
            }
            nextY += Data.PlatformSpacing;
        }

        private static ColorSet PickColorSet() => ColorPalette.ColorSets[Random.Range(0, ColorPalette.ColorSets.Count)];

        private static PlatformType PickType() {
            float r = Random.value;
            return r < Data.VerticalChance ? PlatformType.Vertical
                : r < Data.VerticalChance + Data.HorizontalChance ? PlatformType.Horizontal : PlatformType.Still;
        }
    }
}
