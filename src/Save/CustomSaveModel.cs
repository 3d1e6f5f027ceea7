using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Save {
    public interface ICustomSaveModel {
        T GetCustom<T>() where T : new();
        void SetCustom<T>(T save);
    }

    /// <summary>
    /// Keeps each save type as JSON in PlayerPrefs under a key of its own; a type never saved reads as a new T.
    /// </summary>
    [UsedImplicitly]
    public class CustomSaveModel : ICustomSaveModel {
        private static string Key<T>() => "CalsaLio.Save.Custom." + typeof(T).FullName;

        public T GetCustom<T>() where T : new() =>
            PlayerPrefs.HasKey(Key<T>()) ? JsonUtility.FromJson<T>(PlayerPrefs.GetString(Key<T>())) : new T();

        public void SetCustom<T>(T save) => PlayerPrefs.SetString(Key<T>(), JsonUtility.ToJson(save));
    }
}
