/*
 * Plays the currency bonus reward animation. Build must be called before showing: it stores the
 * sprite and the animation config, then resets the view to transparent with the icon and the
 * amount scaled to zero. OnShow starts a coroutine that fades in, raises OnStartAnimation, pops in
 * the info and then runs a random number of coin explosions, raising OnExplode for each. It then
 * fades out and raises OnFinishAnimation. Every wait uses realtime and every tween is set to
 * unscaled update, so the animation runs even when the time scale is zero.
 */
using DG.Tweening;
using CalsaLio.Utils.Extensions;
using CalsaLio.Windows;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace CalsaLio.Economy.Currency.Bonus {
  public class CurrencyBonusWindow : Window {
    private Sprite currencySprite;
    private CurrencyBonusVisualsConfig animationParameters;
    private RectTransform windowTransform;

    [Header("Info fields")]
    [SerializeField] private Graphic[] infoGraphics;
    [SerializeField] private Image infoIcon;
    [SerializeField] private Text amountField;

    [Header("Explosion")]
    [SerializeField] private GameObject explosionEffectPrefab;
    [SerializeField] private Image explosionObjectPrefab;

    public event UnityAction OnFinishAnimation;
    public event UnityAction OnStartAnimation;
    public event UnityAction OnExplode;

    /// <summary>
    /// Caches the RectTransform that bounds explosion centers and parents every spawned object.
    /// </summary>
    protected override void Awake() {
      windowTransform = GetComponent<RectTransform>();
    }

    public void Build(int amount, Sprite currencySprite, CurrencyBonusVisualsConfig animationParameters) {
      this.currencySprite = currencySprite;
      this.animationParameters = animationParameters;
      SetViewToStartingState(amount);
    }

    /// <summary>
    /// No window animation is used because Animate performs its own fades.
    /// </summary>
    protected override IWindowAnimation GetAnimation() {
      return new EmptyWindowAnimation();
    }

    protected override void OnShow() {
      StartCoroutine(Animate());
    }

    private void SetViewToStartingState(int amount) {
      // Starting at zero alpha keeps the window invisible until the first fade.
      CanvasGroup.alpha = 0.0f;

      infoIcon.sprite = currencySprite;
      infoIcon.transform.localScale = Vector3.zero;

      // Shown with a leading plus, for example "+50".
      amountField.text = $"+{amount:0}";
      amountField.transform.localScale = Vector3.zero;
    }

    private IEnumerator Animate() {
      yield return AnimateFade(1.0f);
      OnStartAnimation.Dispatch();

      yield return AnimateText();
      yield return AnimateExplosion();

      yield return AnimateFade(0.0f);
      OnFinishAnimation.Dispatch();
    }

    private IEnumerator AnimateFade(float fadeValue) {
      // The tween is not awaited directly; the coroutine waits the same fadeTime in realtime.
      CanvasGroup.DOFade(fadeValue, animationParameters.fadeTime).SetUpdate(true);
      yield return new WaitForSecondsRealtime(animationParameters.fadeTime);
    }

    private IEnumerator AnimateText() {
      var sequence = DOTween.Sequence();
      // The amount and the icon scale up together because the icon tween is joined to the same
      // step.
      sequence.Append(amountField.transform.DOScale(Vector3.one, animationParameters.infoFadeInDuration).SetEase(Ease.OutBack));
      sequence.Join(infoIcon.transform.DOScale(Vector3.one, animationParameters.infoFadeInDuration).SetEase(Ease.OutBack));
      // infoGraphics needs at least one element, or index 0 throws. Every info graphic then fades
      // after waiting infoShowDuration.
      sequence.Append(infoGraphics[0].DOFade(0.0f, animationParameters.fadeTime).SetDelay(animationParameters.infoShowDuration));

      foreach (Graphic graphic in infoGraphics) {
        sequence.Join(graphic.DOFade(0.0f, animationParameters.fadeTime).SetDelay(animationParameters.infoShowDuration));
      }

      sequence.SetUpdate(true);
      sequence.Play();

      // Only the pop-in is awaited, so explosions start while the info is still shown and its fade
      // runs in parallel.
      yield return new WaitForSecondsRealtime(animationParameters.infoFadeInDuration);
    }

    private IEnumerator AnimateExplosion() {
      // Example: if the count comes out as 3, the loop raises OnExplode and explodes three times,
      // waiting a random delay after each, including the last.
      int explosionsLeft = animationParameters.explosionsCount.GetRandomValue();

      while (explosionsLeft > 0) {
        OnExplode.Dispatch();
        MakeSingleExplosion();
        explosionsLeft--;

        yield return new WaitForSecondsRealtime(animationParameters.delaysBetweenExplosions.GetRandomValue());
      }
    }

    private void MakeSingleExplosion() {
      float explosionRadius = animationParameters.explosionsRadius.GetRandomValue();
      int objectsCount = animationParameters.objectsPerExplosion.GetRandomValue();
      Vector3 explosionCenter = GetExplosionCenter();

      SpawnExplosionEffect(explosionCenter);

      for (int i = 0; i < objectsCount; i++) {
        GameObject explosionObject = SpawnExplosionObject(explosionCenter);
        AnimateExplosionObject(explosionObject, explosionRadius);
      }
    }

    private Vector3 GetExplosionCenter() {
      // Centers stay in the middle half of the window; for an 800×600 rect, x falls in [-200, 200]
      // and y in [-150, 150] around the pivot.
      float xMax = windowTransform.rect.width / 4.0f;
      float yMax = windowTransform.rect.height / 4.0f;
      return new Vector3(Random.Range(-xMax, xMax), Random.Range(-yMax, yMax), 0.0f);
    }

    private void SpawnExplosionEffect(Vector3 spawnPoint) {
      GameObject effectObject = Instantiate(explosionEffectPrefab, windowTransform);
      RectTransform effectTransform = effectObject.GetComponent<RectTransform>();
      effectTransform.localPosition = spawnPoint;
    }

    private GameObject SpawnExplosionObject(Vector3 spawnPoint) {
      Image explosionObject = Instantiate(explosionObjectPrefab, windowTransform);
      explosionObject.sprite = currencySprite;
      RectTransform objectTransform = explosionObject.GetComponent<RectTransform>();
      objectTransform.localPosition = spawnPoint;
      return explosionObject.gameObject;
    }

    private void AnimateExplosionObject(GameObject explosionObject, float radius) {
      Vector3 target = GetPointInCircle(radius);
      float animationTime = animationParameters.explosionDuration.GetRandomValue();

      var sequence = DOTween.Sequence();
      // Example with animationTime 1.0: the coin moves for 0.2 s, waits 1.0 s, then fades over 0.1
      // s, for 1.3 s in total.
      sequence.Append(explosionObject.GetComponent<RectTransform>().DOBlendableLocalMoveBy(target, animationTime * 0.2f));
      sequence.Append(explosionObject.GetComponent<Image>().DOFade(0.0f, animationTime * 0.1f).SetDelay(animationTime));
      sequence.SetUpdate(true);
    }

    /// <summary>
    /// X and Y share one random angle and distance, so the offset falls in a circle of radius r.
    /// </summary>
    private Vector3 GetPointInCircle(float radius) {
      float t = Mathf.Deg2Rad * Random.Range(0.0f, 360.0f);
      // Distance is drawn uniformly, so offsets land more densely near the center.
      float distance = Random.Range(0.0f, radius);
      float x = distance * Mathf.Cos(t);
      float y = distance * Mathf.Sin(t);

      return new Vector3(x, y, 0.0f);
    }
  }
}
