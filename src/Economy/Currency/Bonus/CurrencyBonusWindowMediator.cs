/*
 * Links the bonus window's events to audio and closing. The intro sound plays after the fade-in,
 * an explosion sound plays per explosion, and the window is hidden through the window model when
 * the animation ends. OnRemove detaches the same three handlers.
 */
using CalsaLio.Audio.API;
using CalsaLio.Strange;
using CalsaLio.Windows;

namespace CalsaLio.Economy.Currency.Bonus {
  public class CurrencyBonusWindowMediator : HMediator<CurrencyBonusWindow> {
    [Inject] private IWindowModel windowModel;
    [Inject] private IAudioPlayerModel audioPlayer;

    public override void OnRegister() {
      view.OnStartAnimation += PlayIntroSound;
      view.OnExplode += PlayExplosionSound;
      view.OnFinishAnimation += CloseWindow;
    }

    private void PlayIntroSound() {
      audioPlayer.PlaySfx(SfxType.CoinRewardIntro);
    }

    private void PlayExplosionSound() {
      audioPlayer.PlaySfx(SfxType.CoinRewardExplode);
    }

    private void CloseWindow() {
      windowModel.Hide(view, true);
    }

    public override void OnRemove() {
      view.OnStartAnimation -= PlayIntroSound;
      view.OnExplode -= PlayExplosionSound;
      view.OnFinishAnimation -= CloseWindow;
    }
  }
}
