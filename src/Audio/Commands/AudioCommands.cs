using CalsaLio.Audio.API;
using CalsaLio.Strange;

namespace CalsaLio.Audio.Commands {
    /// <summary>
    /// Music is muted during ads and then restored, without saving the change.
    /// </summary>
    public abstract class HAdSoundCommand : HCommand {
        /// <summary>
        /// Static, so it is shared by all commands. A second mute before a restore records the
        /// already-muted state.
        /// </summary>
        private static bool lastMusicSetting;

        [Inject]
        protected IAudioSettingsModel audioSettingsModel;

        protected void DisableMusic() {
            lastMusicSetting = audioSettingsModel.MusicEnabled;
            SwitchMusic(false);
        }

        protected void RestoreMusic() {
            SwitchMusic(lastMusicSetting);
        }

        private void SwitchMusic(bool value) {
            // Passes false for save, so the muting never changes the stored preference.
            audioSettingsModel.SwitchMusic(value, false);
        }
    }

    public class MuteSoundOnAdCommand : HAdSoundCommand {
        public override void Execute() {
            DisableMusic();
        }
    }

    public class RestoreSoundAfterAdCommand : HAdSoundCommand {
        public override void Execute() {
            RestoreMusic();
        }
    }
}
