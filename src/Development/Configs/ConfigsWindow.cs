/*
 * Debug window that shows every config as formatted JSON. PopulateConfigs clears the container,
 * then for each config adds a ConfigButton followed by its Text blocks under the same parent. The
 * blocks are handed to the button, so they start hidden and toggle together. Long JSON is split
 * into blocks of at least MAX_TEXT_LENGTH characters.
 */
using System.Collections.Generic;
using CalsaLio.Config;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Development.Configs
{
  public class ConfigsWindow : MonoBehaviour
  {
    private const int MAX_TEXT_LENGTH = 10_000;

    [SerializeField] private Transform parent;

    [SerializeField] private Text lastFetchText;

    [SerializeField] private ConfigButton buttonPrefab;
    [SerializeField] private Text         textPrefab;

    public void Show()
    {
      gameObject.SetActive(true);
    }

    public void PopulateConfigs(IEnumerable<AbstractConfig> configs)
    {
      RemoveOldData();

      foreach (AbstractConfig config in configs)
      {
        ConfigButton button = Instantiate(buttonPrefab, parent);
        List<Text>   texts  = CreateTexts(config);

        button.Init(config.ConfigID, texts);
      }
    }

    public void SetLastFetch(string time)
    {
      lastFetchText.text = "Last fetch: " + time;
    }

    private List<Text> CreateTexts(AbstractConfig config)
    {
      List<Text> allTexts = new List<Text>();

      string data = JsonUtility.ToJson(config, true);

      // Example: 25,000 characters with a newline at 10,040 gives a first block of 10,040. The
      // remaining 14,960 start with that newline and loop again; a remainder under 10,000 goes in
      // whole. With no newline after 10,000, the cut is exactly 10,000.
      while (data.Length > 0)
      {
        string textData;

        if (data.Length >= MAX_TEXT_LENGTH)
        {
          int separatorPos = data.IndexOf("\n", MAX_TEXT_LENGTH);
          if (separatorPos == -1)
            separatorPos = MAX_TEXT_LENGTH;

          textData = data.Substring(0, separatorPos);
        }
        else
        {
          textData = data;
        }

        data = data.Remove(0, textData.Length);

        Text text = Instantiate(textPrefab, parent);
        text.text = textData;

        allTexts.Add(text);
      }

      return allTexts;
    }

    private void RemoveOldData()
    {
      // Destroy is deferred to the end of the frame, so iterating the children while destroying
      // them is fine.
      foreach (Transform t in parent)
      {
        Destroy(t.gameObject);
      }
    }
  }
}
