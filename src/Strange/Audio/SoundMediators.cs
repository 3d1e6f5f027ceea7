/*
 * Generic sound mediators for HButton and HToggle views: each click plays the matching sound
 * effect.
 */
using CalsaLio.Audio.API;

namespace CalsaLio.Strange.Audio {
    public class HButtonSoundMediator : HButtonMediator<HButton> {
        [Inject] private IAudioPlayerModel audioPlayer;

        protected override void OnClick() {
            audioPlayer.PlaySfx(SfxType.Click);
        }
    }

    public class HToggleSoundMediator : HToggleMediator<HToggle> {
        [Inject] private IAudioPlayerModel audioPlayer;

        protected override void OnClick(bool value) {
            audioPlayer.PlaySfx(SfxType.Toggle);
        }
    }
}
