/*
 * View for a customization category that holds the item button prefab. CategoryTransform fetches
 * the transform on first access and returns the cached one afterwards.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace CalsaLio.Economy.Customization {
  public class CustomizationCategoryView : View {
    public CustomizationItemButton itemButtonPrefab;

    private Transform categoryTransform;

    public Transform CategoryTransform {
      get {
        if (categoryTransform == null) {
          categoryTransform = transform;
        }
        return categoryTransform;
      }
    }
  }
}
