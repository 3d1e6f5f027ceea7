// Stand-in for Firebase.Database: a small working tree per app; `.info/connected` is true. When FIREBASE_DATABASE_PATH
// names a JSON file, the tree is read from it at first use and written back after each write, else it stays in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database {
    using Node = Dictionary<string, object>;
    using Handler = EventHandler<ValueChangedEventArgs>;

    public sealed class FirebaseDatabase {
        static readonly Dictionary<FirebaseApp, FirebaseDatabase> all = new();
        static FirebaseDatabase() => Engine.Resetting += all.Clear;

        readonly List<(Query q, Handler h)> listeners = new();
        readonly HashSet<(Query, Handler)> due = new();
        readonly Node info = new() { ["connected"] = true };
        object data; // null, bool, long, double, string or a Node; nodes are replaced, never changed

        static string FilePath => Environment.GetEnvironmentVariable("FIREBASE_DATABASE_PATH");

        FirebaseDatabase() {
            if (File.Exists(FilePath)) data = Normalize(FromJson(JsonNode.Parse(File.ReadAllText(FilePath))));
        }

        public static FirebaseDatabase GetInstance(FirebaseApp app) =>
            all.TryGetValue(app, out var db) ? db : all[app] = new FirebaseDatabase();

        public DatabaseReference RootReference => new() { Db = this, Path = new string[0] };
        /// <summary>
        /// Paths are only split on '/' and empty segments are dropped, with no check of key
        /// characters, whereas Firebase throws for a path containing '#', '$', '[' or ']'.
        /// </summary>
        public DatabaseReference GetReference(string path) => RootReference.Child(path);

        internal static string[] Split(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        internal static object At(object value, IEnumerable<string> path) {
            foreach (var part in path)
                if (!(value is Node node && node.TryGetValue(part, out value))) return null;
            return value;
        }

        internal DataSnapshot Read(Query q) =>
            new(q.Path.FirstOrDefault() == ".info" ? At(info, q.Path.Skip(1)) : At(data, q.Path), q.By, q.Last);

        internal void Write(string[] path, object value) {
            data = SetAt(data, path, 0, Normalize(value));
            if (!string.IsNullOrEmpty(FilePath)) File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
            // Every listener whose path shares a prefix with the written path is queued, even when
            // the write leaves its value unchanged, whereas Firebase raises ValueChanged only when
            // the data at the query changes.
            foreach (var l in listeners.Where(l => l.q.Path.Zip(path, (a, b) => a == b).All(same => same)).ToList())
                Fire(l);
        }

        static object SetAt(object current, string[] path, int i, object value) {
            if (i == path.Length) return value;
            var node = current is Node old ? new Node(old) : new Node();
            node.TryGetValue(path[i], out var child);
            if (SetAt(child, path, i + 1, value) is object next) node[path[i]] = next;
            else node.Remove(path[i]);
            return node.Count == 0 ? null : node;
        }

        // Whole numbers become long, other numbers double, dictionaries nodes; empty nodes vanish.
        static object Normalize(object v) {
            switch (v) {
                case null: case string: case bool: return v;
                case float: case double: case decimal:
                    double d = Convert.ToDouble(v);
                    return Math.Floor(d) == d && Math.Abs(d) < 9e18 ? (object)(long)d : d;
                case IDictionary map:
                    var node = new Node();
                    foreach (DictionaryEntry e in map)
                        if (Normalize(e.Value) is object child) node[e.Key.ToString()] = child;
                    return node.Count == 0 ? null : node;
                default: return Convert.ToInt64(v);
            }
        }

        static object FromJson(JsonNode json) => json switch {
            JsonObject node => node.ToDictionary(p => p.Key, p => FromJson(p.Value)),
            JsonValue value => value.GetValueKind() switch {
                JsonValueKind.String => (string)value, JsonValueKind.Number => (double)value, _ => (bool)value
            },
            _ => null
        };

        // A listener hears once on the next frame after it subscribes or after writes at, above or below its path.
        void Fire((Query q, Handler h) l) {
            if (due.Add(l)) Engine.NextFrame(() => {
                due.Remove(l);
                if (listeners.Contains(l)) l.h(l.q, new ValueChangedEventArgs { Snapshot = Read(l.q) });
            });
        }

        internal void Listen(Query q, Handler h) {
            listeners.Add((q, h));
            Fire((q, h));
        }

        internal void Unlisten(Query q, Handler h) {
            int i = listeners.FindIndex(l => l.h == h && l.q.Id == q.Id);
            if (i >= 0) listeners.RemoveAt(i);
        }
    }

    public class Query {
        internal FirebaseDatabase Db;
        internal string[] Path;
        internal string By;
        internal int Last;

        internal Query() { }
        internal string Id => string.Join("/", Path) + "|" + By + "|" + Last;

        public event Handler ValueChanged {
            add => Db.Listen(this, value);
            remove => Db.Unlisten(this, value);
        }

        public Query OrderByChild(string path) => new() { Db = Db, Path = Path, By = path, Last = Last };
        public Query LimitToLast(int limit) => new() { Db = Db, Path = Path, By = By, Last = limit };
    }

    public class DatabaseReference : Query {
        internal DatabaseReference() { }

        public DatabaseReference Child(string path) => new() { Db = Db, Path = Path.Concat(FirebaseDatabase.Split(path)).ToArray() };

        // Null removes.
        public Task SetValueAsync(object value) {
            // The task is already complete, with the tree changed and the listeners queued,
            // whereas in Firebase the task completes only when the server has accepted the write.
            Db.Write(Path, value);
            return Task.CompletedTask;
        }
    }

    public class ValueChangedEventArgs : EventArgs {
        public DataSnapshot Snapshot { get; internal set; }
    }

    public class DataSnapshot {
        readonly object data;

        // Children in Firebase order: by key (integer keys first), then by the `by` child's value
        // (missing, false, true, numbers, strings, nodes); `last` > 0 keeps only that many from the end.
        internal DataSnapshot(object value, string by = null, int last = 0) {
            if (value is Node node) {
                var keys = node.Keys.OrderBy(k => int.TryParse(k, out int n) ? n : int.MaxValue).ThenBy(k => k, StringComparer.Ordinal);
                if (by != null) keys = keys.OrderBy(k => FirebaseDatabase.At(node[k], FirebaseDatabase.Split(by)), ValueOrder);
                var kept = keys.ToList();
                value = kept.Skip(last > 0 ? kept.Count - last : 0).ToDictionary(k => k, k => node[k]);
            }
            data = value;
        }

        public object Value => Copy(data);
        public IEnumerable<DataSnapshot> Children => (data as Node ?? new Node()).Values.Select(v => new DataSnapshot(v)).ToList();
        public DataSnapshot Child(string path) => new DataSnapshot(FirebaseDatabase.At(data, FirebaseDatabase.Split(path)));

        static object Copy(object v) => v is Node n ? n.ToDictionary(p => p.Key, p => Copy(p.Value)) : v;
        static int Rank(object v) => v switch { null => 0, bool b => b ? 2 : 1, long or double => 3, string => 4, _ => 5 };

        static readonly Comparer<object> ValueOrder = Comparer<object>.Create((a, b) =>
            Rank(a) != Rank(b) ? Rank(a) - Rank(b)
            : Rank(a) == 3 ? Convert.ToDouble(a).CompareTo(Convert.ToDouble(b))
            : Rank(a) == 4 ? string.CompareOrdinal((string)a, (string)b) : 0);
    }
}
