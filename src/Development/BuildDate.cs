/*
 * Loads the BuildDate asset from Resources, returns its text and unloads it. Returns empty when
 * the asset is absent.
 */
using UnityEngine;

namespace CalsaLio.Development
{
  public class BuildDate : ScriptableObject
  {
    public string buildDate;

    public static string TryGetBuildDate()
    {
      BuildDate assetObject = Resources.Load<BuildDate>("BuildDate");

      if (assetObject != null)
      {
        string text = assetObject.buildDate;

        Resources.UnloadAsset(assetObject);

        return text;
      }

      return string.Empty;
    }
  }
}
