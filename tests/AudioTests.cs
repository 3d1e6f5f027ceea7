/*
 * Checks that the mixer config picks one snapshot name for each pair of sound and music settings.
 */
using CalsaLio.Audio.Implementation;
using UnityEngine;
using Xunit;

namespace CalsaLio.Tests {
    public class AudioTests : EngineTest {
        [Theory]
        [InlineData(true, true, "Both")]
        [InlineData(true, false, "SfxOnly")]
        [InlineData(false, true, "MusicOnly")]
        [InlineData(false, false, "Silent")]
        public void MixerConfigChoosesOneSnapshotForEachSettingPair(bool sfx, bool music, string snapshot) {
            AudioMixerConfig config = ScriptableObject.CreateInstance<AudioMixerConfig>();
            // Each field gets a distinct name, so the logged text shows which field was picked;
            // comparing the whole trimmed output also requires Refresh to log nothing but that one
            // line.
            JsonUtility.FromJsonOverwrite("{\"both\":\"Both\",\"sfx\":\"SfxOnly\",\"music\":\"MusicOnly\",\"none\":\"Silent\"}", config);

            config.Refresh(sfx, music);

            Assert.Equal("[Audio] Mixer snapshot " + snapshot, Output.Trim());
        }
    }
}
