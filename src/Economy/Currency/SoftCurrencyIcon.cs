/*
 * View for a soft currency image: SetIcon swaps the sprite on the required Image, and Hide
 * deactivates the object.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Economy.Currency {
  [RequireComponent(typeof(Image))]
  public class SoftCurrencyIcon : View {
    public void SetIcon(Sprite sprite) {
      Image image = GetComponent<Image>();
      image.sprite = sprite;
    }

    public void Hide() {
      gameObject.SetActive(false);
    }
  }
}
