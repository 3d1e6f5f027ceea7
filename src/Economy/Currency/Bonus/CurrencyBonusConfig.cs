/*
 * Config asset that switches the currency bonus on or off, sets how much it grants, and holds the
 * gameplay thresholds the bonus model checks.
 */
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Economy.Currency.Bonus {
  [CreateAssetMenu(fileName = "CurrencyBonusConfig", menuName = "CalsaLio/CurrencyBonusConfig")]
  public class CurrencyBonusConfig : AbstractConfig {
    [Header("Bonus settings")]
    public bool isEnabled;
    public int amount;

    [Header("Gameplay settings")]
    public int minGameplayDuration;
    public int gameplaysBetweenBonus;
  }
}
