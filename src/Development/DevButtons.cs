/*
 * Developer panel. Show rebuilds one button per named action and adds a final Close button, then
 * activates the panel. Each time the panel is enabled, it fills in the build date and the user ID
 * from the core context's auth service. While active, it refreshes the time-scale label every
 * frame. The two public time-scale methods step Time.timeScale by timeScaleChangeValue, clamped to
 * the range 0 to 100.
 */
using System.Collections.Generic;
using CalsaLio.Auth;
using CalsaLio.Core;
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.Development
{
  public class DevButtons : MonoBehaviour
  {
    [SerializeField] private Text buildDateField;
    [SerializeField] private Text uidField;
    [SerializeField] private Text timeScaleField;

    [SerializeField] private GameObject buttonPrefab;

    [SerializeField] private float timeScaleChangeValue = 0.1f;

    private readonly List<GameObject> buttons = new List<GameObject>();

    public void Show(IEnumerable<KeyValuePair<string, UnityAction>> customActions)
    {
      // Buttons from an earlier Show are destroyed first, so repeated calls don't stack
      // duplicates.
      ClearButtons();

      foreach (KeyValuePair<string, UnityAction> action in customActions)
      {
        PrepareButton(action.Key, action.Value);
      }

      PrepareButton("Close", Hide);

      gameObject.SetActive(true);
    }

    private void Hide()
    {
      gameObject.SetActive(false);
    }

    private void OnEnable()
    {
      buildDateField.text = BuildDate.TryGetBuildDate();

      IAuthService auth = HContext.GetContext<CoreContext>().injectionBinder.GetInstance<IAuthService>();
      uidField.text = auth.UserID;
    }

    private void Update()
    {
      timeScaleField.text = $"TimeScale: {Time.timeScale:0.00}";
    }

    [UsedImplicitly]
    public void IncreaseTimeScale()
    {
      ChangeTimeScale(Time.timeScale + timeScaleChangeValue);
    }

    [UsedImplicitly]
    public void DecreaseTimeScale()
    {
      ChangeTimeScale(Time.timeScale - timeScaleChangeValue);
    }

    private void ChangeTimeScale(float value)
    {
      // Example: at 0.05 with the default step 0.1, decreasing gives -0.05, which clamps to 0.
      // Float steps can leave values like 0.30000001, which the label rounds to two decimals.
      Time.timeScale = Mathf.Clamp(value, 0, 100);
    }

    private void ClearButtons()
    {
      for (int i = 0; i < buttons.Count; i++)
      {
        Destroy(buttons[i]);
      }

      buttons.Clear();
    }

    private void PrepareButton(string title, UnityAction action)
    {
      var button = Instantiate(buttonPrefab, transform);

      {
        var text = button.GetComponentInChildren<Text>();
        // An action that fails IsValid still gets a button and a click listener; only its label is
        // marked invalid.
        if (action.IsValid())
        {
          text.text = title;
        }
        else
        {
          text.text = title + " (invalid)";
        }
      }

      {
        var unityButton = button.GetComponentInChildren<Button>();
        unityButton.onClick.AddListener(() => action.Dispatch());
      }

      buttons.Add(button);
    }
  }
}
