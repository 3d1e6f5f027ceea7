/*
 * Collapsible header for one config in the configs window. Init stores that config's text blocks
 * and starts them hidden. Each click toggles their visibility and swaps the marker after the name.
 * It then rebuilds the parent's layout at once so the list reflows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Development.Configs
{
  [RequireComponent(typeof(Button))]
  public class ConfigButton : MonoBehaviour
  {
    private string configName;
    private bool visible;

    private List<Text> texts = new List<Text>();

    public void Init(string name, List<Text> texts)
    {
      this.texts = texts;
      configName = name;

      Button button = GetComponent<Button>();
      button.onClick.AddListener(ToggleTexts);

      SetTextEnabled(false);
    }

    private void ToggleTexts()
    {
      SetTextEnabled(!visible);
    }

    private void SetTextEnabled(bool value)
    {
      visible = value;

      GetComponentInChildren<Text>().text = configName + (visible ? " ■" : " ▼");

      foreach (Text text in texts)
      {
        text.gameObject.SetActive(visible);
      }

      // The cast requires the button's parent to be a RectTransform.
      LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform) transform.parent);
    }
  }
}
