/*
 * Creates the Firebase app from options kept in a config asset and gives access to its Realtime
 * Database. HFirebaseApp.Create must run before HFirebaseDatabase.Instance is used, because the
 * database is looked up for the stored app.
 */
using System;
using CalsaLio.Config;
using Firebase;
using Firebase.Database;

namespace CalsaLio.Firebase {
    /// <summary>
    /// The Firebase app options.
    /// </summary>
    public class FirebaseConfig : AbstractConfig {
        public string DatabaseUrl;
        public string ApiKey;
        public string AppId;
        public string ProjectId;
    }

    public static class HFirebaseApp {
        public static FirebaseApp App { get; private set; }

        public static void Create(FirebaseConfig config) {
            // new Uri throws when DatabaseUrl is not a valid absolute URI, so a bad config fails
            // here at creation.
            App = FirebaseApp.Create(new AppOptions {
                DatabaseUrl = new Uri(config.DatabaseUrl),
                ApiKey = config.ApiKey,
                AppId = config.AppId,
                ProjectId = config.ProjectId
            });
        }
    }

    public static class HFirebaseDatabase {
        /// <summary>
        /// The database of the app made by HFirebaseApp.Create.
        /// </summary>
        public static FirebaseDatabase Instance => FirebaseDatabase.GetInstance(HFirebaseApp.App);
    }
}
