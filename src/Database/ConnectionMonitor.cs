/*
 * Tracks whether the database client is online by subscribing to the .info/connected path. Start
 * should run once, after the Firebase app exists; each call adds another handler.
 */
using CalsaLio.Firebase;
using UnityEngine;

namespace CalsaLio.Database
{
  public static class ConnectionMonitor
  {
    private static bool isConnected;

    public static bool IsConnected => isConnected;

    public static void Start()
    {
      global::Firebase.Database.FirebaseDatabase db = HFirebaseDatabase.Instance;

      global::Firebase.Database.DatabaseReference reference = db.GetReference(".info/connected");
      reference.ValueChanged += OnValueChanged;
    }

    private static void OnValueChanged(object sender, global::Firebase.Database.ValueChangedEventArgs args)
    {
      // Until the first event arrives, IsConnected keeps its default of false.
      isConnected = (bool) args.Snapshot.Value;

      Debug.LogFormat("[ConnectionMonitor] Status: {0}.",
        isConnected
          ? "online"
          : "offline");
    }
  }
}
