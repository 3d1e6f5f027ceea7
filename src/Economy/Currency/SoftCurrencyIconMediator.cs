/*
 * On registration it reads the economy config once, then either hides the icon or shows the
 * economy model's soft currency sprite.
 */
using CalsaLio.Config;
using CalsaLio.Strange;

namespace CalsaLio.Economy.Currency {
  public class SoftCurrencyIconMediator : HMediator<SoftCurrencyIcon> {
    [Inject] private IEconomyModel economy;
    [Inject] private IConfigService configService;

    public override void OnRegister() {
      EconomyConfig config = configService.GetConfig<EconomyConfig>();

      if (config.shouldHideSoftCurrency) {
        view.Hide();
      } else {
        view.SetIcon(economy.SoftCurrencyIcon);  
      }
    }
  }
}
