/*
 * Tunable timings in seconds and min–max ranges that the bonus window samples for explosion count,
 * coins per explosion, spread radius, delays and coin travel time.
 */
using CalsaLio.Config;
using CalsaLio.Utils.MinMaxRange;
using UnityEngine;

namespace CalsaLio.Economy.Currency.Bonus {
  [CreateAssetMenu(fileName = "CurrencyBonusVisualsConfig", menuName = "CalsaLio/CurrencyBonusVisualsConfig")]
  public class CurrencyBonusVisualsConfig : AbstractConfig {
    public float fadeTime = 0.33f;
    public float infoFadeInDuration = 1.0f;
    public float infoShowDuration = 2.0f;
    public MinMaxInt explosionsCount = new MinMaxInt(2, 4);
    public MinMaxInt objectsPerExplosion = new MinMaxInt(5, 10);
    public MinMaxFloat explosionsRadius = new MinMaxFloat(300.0f, 500.0f);
    public MinMaxFloat delaysBetweenExplosions = new MinMaxFloat(0.4f, 0.75f);
    public MinMaxFloat explosionDuration = new MinMaxFloat(0.5f, 1.5f);
  }
}
