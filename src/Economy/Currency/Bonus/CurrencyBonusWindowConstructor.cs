/*
 * Carries the bonus amount from the show command into the window factory. Construct reads the
 * visuals and economy asset configs and builds the window with the soft currency icon;
 * configService is injected, so injection must happen first.
 */
using CalsaLio.Config;
using CalsaLio.Windows.Factory;
using UnityEngine;

namespace CalsaLio.Economy.Currency.Bonus {
  public class CurrencyBonusWindowConstructor : IWindowConstructor<CurrencyBonusWindow> {
    [Inject] private IConfigService configService;
    private readonly int amount;

    public CurrencyBonusWindowConstructor(int amount) {
      this.amount = amount;
    }

    public void Construct(CurrencyBonusWindow window) {
      CurrencyBonusVisualsConfig animationParameters = configService.GetConfig<CurrencyBonusVisualsConfig>();
      EconomyAssetsConfig economyConfig = configService.GetConfig<EconomyAssetsConfig>();
      Sprite currencySprite = economyConfig.softCurrencyIcon;

      window.Build(amount, currencySprite, animationParameters);
    }
  }
}
