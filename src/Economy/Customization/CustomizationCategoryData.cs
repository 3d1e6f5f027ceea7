/*
 * Serializable data for one customization category: its id, its items and the default item's
 * index.
 */
using System;
using System.Collections.Generic;

namespace CalsaLio.Economy.Customization {
  [Serializable]
  public class CustomizationCategoryData {
    public string id;
    public int defaultItemIndex;
    public List<CustomizationItemData> items;
  }
}
