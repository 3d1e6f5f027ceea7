/*
 * Development-only panel that gathers named actions and hands them to a spawned buttons view.
 * Awake destroys the panel outside debug builds, and Start registers four built-in actions. Other
 * code can add or remove actions by name at any time, and ShowDevButtons passes the whole
 * dictionary to the buttons view. The three serialized spawners are read through properties that
 * convert each spawner to its view.
 */
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Core;
using CalsaLio.Development.Configs;
using CalsaLio.Development.FPS;
using CalsaLio.Economy;
using CalsaLio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Development {
  public class DevPanel : MonoBehaviour, IDevPanel {
    [SerializeField] private DevButtonsSpawner devButtonsSpawner;
    [SerializeField] private FPSCounterTextSpawner fpsTextSpawner;
    [SerializeField] private ConfigsWindowSpawner configsWindowSpawner;
    /// <summary>
    /// Amount passed to the economy API each time the "Add soft currency" action runs.
    /// </summary>
    [SerializeField] private int softCurrencyValue = 50;

    private readonly Dictionary<string, UnityAction> customActions = new Dictionary<string, UnityAction>();

    private DevButtons DevButtons => devButtonsSpawner;

    private FPSCounterText FPS => fpsTextSpawner;

    private ConfigsWindow ConfigsWindow => configsWindowSpawner;

    /// <summary>
    /// The instantiation check comes first, so the hierarchy check is only made once the buttons
    /// view exists.
    /// </summary>
    public bool IsActive => devButtonsSpawner.IsInstantiated() && DevButtons.gameObject.activeInHierarchy;

    /// <summary>
    /// The panel is only kept in development builds; elsewhere it is destroyed as soon as it wakes.
    /// </summary>
    private void Awake() {
      if (!Debug.isDebugBuild) {
        Destroy(gameObject);
      }
    }

    private void Start() {
      AddCustomAction("Add soft currency", AddSoftCurrency);
      AddCustomAction("Log configs", LogConfigs);
      AddCustomAction("Clear player prefs and quit", ClearPrefsAndQuit);
      AddCustomAction("Toggle fps counter", ToggleFPSCounter);
    }

    private void ToggleFPSCounter() {
      FPS.ToggleActive();
    }

    public void AddCustomAction(string name, UnityAction action) {
      // The indexer replaces an existing action of the same name instead of throwing on
      // duplicates.
      customActions[name] = action;
    }

    public void RemoveCustomAction(string name) {
      if (customActions.ContainsKey(name)) {
        customActions.Remove(name);
      }
    }

    public void ShowDevButtons() {
      DevButtons.Show(customActions);
    }

    private void AddSoftCurrency() {
      HApi.AddSoftCurrency(softCurrencyValue);
    }

    private void ClearPrefsAndQuit() {
      // Removes every saved PlayerPrefs key before quitting, so the next launch starts with empty
      // prefs.
      PlayerPrefs.DeleteAll();
      Application.Quit();
    }

    private void LogConfigs() {
      ConfigsWindow window = ConfigsWindow;
      // Finds every loaded config asset, not just those referenced from the scene.
      AbstractConfig[] configs = Resources.FindObjectsOfTypeAll<AbstractConfig>();
      // Sorting by ConfigID keeps the window and the log in a stable order.
      configs = configs.OrderBy(x => x.ConfigID).ToArray();

      window.PopulateConfigs(configs);

      window.SetLastFetch(FirebaseRemoteConfigService.LastFetchTime);

      foreach (AbstractConfig config in configs) {
        // Writes each config as indented JSON under its asset name.
        Debug.Log($"{config.name}: {JsonUtility.ToJson(config, true)}\n\n");
      }
      window.Show();
    }

    [Serializable]
    private class DevButtonsSpawner : PrefabSpawner<DevButtons> { }

    [Serializable]
    private class FPSCounterTextSpawner : PrefabSpawner<FPSCounterText> { }

    [Serializable]
    private class ConfigsWindowSpawner : PrefabSpawner<ConfigsWindow> { }
  }
}
