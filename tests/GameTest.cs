using System.Linq;
using CalsaLio.Utils;
using ColorJump.Configs.Difficulty;
using ColorJump.Example;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Tests {
    /// <summary>
    /// Boots the program as the start does and types its commands. Platforms stand in one column, so the ball
    /// only falls when it is dragged off them.
    /// </summary>
    public abstract class GameTest : EngineTest {
        protected void Boot(bool consentAnswered = true) {
            if (consentAnswered) {
                HPlayerPrefs.SetBool("CalsaLio.Privacy.GDPRConsent", true);
                HPlayerPrefs.SetBool("CalsaLio.Privacy.AdsConsent", true);
            }
            GeneratorData data = Resources.Load<DifficultyConfig>("DifficultyConfig").GeneratorData;
            foreach (string field in new[] { "maxPlatformX", "colorChance", "verticalChance", "horizontalChance" }) {
                Set(data, field, 0f);
            }
            Program.Boot();
            Engine.Run(1f);
        }

        protected static void Type(params string[] lines) {
            foreach (string line in lines) {
                Program.Run(line);
            }
        }

        /// <summary>
        /// What the core context hands out for T.
        /// </summary>
        protected static T Get<T>() => (T)Strange.HContext.GetContext<Core.CoreContext>().injectionBinder.GetInstance(typeof(T));

        protected static GameObject Active(string name) => Engine.GameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        protected static string TextOf(string name) => Active(name)?.GetComponentInChildren<Text>().text;

        protected static string[] Texts(string name) =>
            Engine.GameObjects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponentInChildren<Text>().text).ToArray();

        /// <summary>
        /// Starts a game and drops the ball off the platforms: the loss and its continue offer follow.
        /// </summary>
        protected static void PlayAndFall(float seconds = 1f) {
            Type("tap", "wait " + seconds, "drag 3000", "wait 4");
        }
    }
}
