using CalsaLio.Audio.API;
using CalsaLio.Strange;
using strange.extensions.mediation.impl;

namespace CalsaLio.Windows.Audio {
    /// <summary>
    /// Put on a window to play the open sound when it appears and the close sound when it goes.
    /// </summary>
    public class WindowSound : View { }

    public class WindowSoundMediator : HMediator<WindowSound> {
        [Inject] private IAudioPlayerModel audioPlayer;

        public override void OnRegister() {
            audioPlayer.PlaySfx(SfxType.WindowOpen);
        }

        public override void OnRemove() {
            audioPlayer.PlaySfx(SfxType.WindowClose);
        }
    }
}
