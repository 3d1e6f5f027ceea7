using UnityEngine.Events;

namespace CalsaLio.Development {
    /// <summary>
    /// What game code may add to the dev panel through HApi.DevPanel.
    /// </summary>
    public interface IDevPanel {
        void AddCustomAction(string name, UnityAction action);

        void RemoveCustomAction(string name);
    }
}
