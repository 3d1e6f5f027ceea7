using CalsaLio.Strange;
using CalsaLio.Utils;
using UnityEngine.SceneManagement;

namespace CalsaLio.Init {
    public class LoadGameplayUICommand : HCommand {
        public override void Execute() => SceneManager.LoadSceneAsync("GameplayUI", LoadSceneMode.Additive);
    }

    /// <summary>
    /// A Gameplay scene already loaded is unloaded first, so a restart gets a fresh one.
    /// </summary>
    public class LoadGameplayCommand : HCommand {
        private const string Scene = "Gameplay";

        public override void Execute() {
            if (SceneUtils.IsSceneLoaded(Scene)) {
                SceneManager.UnloadSceneAsync(Scene).completed += _ => Load();
            } else {
                Load();
            }
        }

        private static void Load() => SceneManager.LoadSceneAsync(Scene, LoadSceneMode.Additive);
    }
}
