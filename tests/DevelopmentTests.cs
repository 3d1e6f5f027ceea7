/*
 * Builds a configs window by hand and checks how it shows one large config. The pretty-printed
 * JSON is split into hidden text blocks that join back into the whole text, and the config's
 * button shows them and changes its caption's mark.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Config;
using CalsaLio.Development.Configs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CalsaLio.Tests {
    /// <summary>
    /// A config whose list makes its JSON long enough to need several text blocks.
    /// </summary>
    public class BigConfig : AbstractConfig {
        public List<string> lines = new List<string>();
    }

    public class DevelopmentTests : EngineTest {
        /// <summary>
        /// Wires the window's fields by name inside Engine.Build, because the test creates the
        /// content, the texts and the prefabs itself; the content is the window's first child,
        /// which the test reads back through GetChild(0).
        /// </summary>
        private ConfigsWindow BuildConfigsWindow() {
            GameObject buttonPrefab = Engine.Prefab("ConfigButton", p => {
                p.AddComponent<ConfigButton>();
                new GameObject("Caption", typeof(Text)).transform.SetParent(p.transform);
            });
            GameObject textPrefab = Engine.Prefab("Text", p => p.AddComponent<Text>());
            ConfigsWindow window = null;
            Engine.Build(() => {
                window = new GameObject("ConfigsWindow").AddComponent<ConfigsWindow>();
                Transform content = new GameObject("Content", typeof(RectTransform)).transform;
                content.SetParent(window.transform);
                Set(window, "parent", content);
                Set(window, "lastFetchText", new GameObject("LastFetch").AddComponent<Text>());
                Set(window, "buttonPrefab", buttonPrefab.GetComponent<ConfigButton>());
                Set(window, "textPrefab", textPrefab.GetComponent<Text>());
            });
            return window;
        }

        [Fact]
        public void ConfigsWindowCutsLongJsonAtNewlinesAndItsButtonTogglesTheTexts() {
            ConfigsWindow window = BuildConfigsWindow();
            BigConfig config = ScriptableObject.CreateInstance<BigConfig>();
            // 700 entries of 26 to 28 characters each, indented, quoted and one per line, push the
            // JSON past the 20000 characters the first assertion requires.
            config.lines.AddRange(Enumerable.Range(0, 700).Select(i => "line " + i + new string('x', 20)));
            string json = JsonUtility.ToJson(config, true);

            window.PopulateConfigs(new AbstractConfig[] { config });

            Transform content = window.transform.GetChild(0);
            // Text blocks are the content's direct children that have no ConfigButton, which
            // leaves out the button and the caption under it.
            Text[] chunks = content.GetComponentsInChildren<Text>(true).Where(t => t.GetComponent<ConfigButton>() == null && t.transform.parent == content).ToArray();
            Assert.True(json.Length > 20000);
            Assert.Equal(json, string.Concat(chunks.Select(t => t.text)));
            // The first block stops just before the first newline at or after index 10000, and
            // each later block starts with the newline it was cut at, so nothing is lost or
            // doubled.
            Assert.Equal(json.IndexOf('\n', 10000), chunks[0].text.Length);
            Assert.All(chunks.Skip(1), t => Assert.StartsWith("\n", t.text));
            Assert.All(chunks, t => Assert.False(t.gameObject.activeSelf));

            ConfigButton button = content.GetComponentInChildren<ConfigButton>();
            Assert.Equal("BigConfig ▼", button.GetComponentInChildren<Text>().text);
            button.GetComponent<Button>().onClick.Invoke();
            Assert.All(chunks, t => Assert.True(t.gameObject.activeSelf));
            Assert.Equal("BigConfig ■", button.GetComponentInChildren<Text>().text);
        }
    }
}
