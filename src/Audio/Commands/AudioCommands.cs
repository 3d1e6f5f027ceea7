using CalsaLio.Audio.API;
using CalsaLio.Strange;

namespace CalsaLio.Audio.Commands {
    /// <summary>
    /// Music is muted during ads and then restored, without saving the change.
    /// </summary>
    public abstract class HAdSoundCommand : HCommand {
        /// <summary>
        /// Static, so it is shared by all commands. Only the first mute before a restore records
        /// the setting, so a second one does not record the already-muted state.
        /// </summary>
        private static bool lastMusicSetting;

        private static bool musicMuted;

        [Inject]
        protected IAudioSettingsModel audioSettingsModel;

        protected void DisableMusic() {
            if (!musicMuted) {
                lastMusicSetting = audioSettingsModel.MusicEnabled;
                musicMuted = true;
            }
            SwitchMusic(false);
        }

        protected void RestoreMusic() {
            musicMuted = false;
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
