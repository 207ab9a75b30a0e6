// Stand-in for the Firebase Unity SDK: not Google's code. The realtime database is a small working
// in-memory JSON tree in this process: references, unique Push keys, writes, ValueChanged and
// ChildAdded listeners and snapshots. Sign-in accepts any custom token; analytics only keeps its flag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static Task FixDependenciesAsync() => Task.CompletedTask;
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static bool collectionEnabled;
        public static void SetAnalyticsCollectionEnabled(bool enabled) => collectionEnabled = enabled;
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string UserId { get; internal set; }
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInWithCustomTokenAsync(string token)
        {
            if (string.IsNullOrEmpty(token)) return Task.FromException<FirebaseUser>(new ArgumentException("No custom token"));
            CurrentUser = new FirebaseUser { UserId = token };
            return Task.FromResult(CurrentUser);
        }
    }
}

namespace Firebase.Database
{
    public class DataSnapshot
    {
        readonly JToken token;
        internal DataSnapshot(string key, JToken token) { Key = key; this.token = token; }
        public string Key { get; }
        public bool Exists => token != null;
        public object Value => ToValue(token);
        public string GetRawJsonValue() => token?.ToString(Formatting.None);
        public override string ToString() => "DataSnapshot { key = " + Key + ", value = " + GetRawJsonValue() + " }";

        /// <summary>Objects whose keys are all indices come back as lists, as the SDK gives arrays.</summary>
        static object ToValue(JToken t)
        {
            if (t is JObject o)
            {
                var keys = o.Properties().Select(p => int.TryParse(p.Name, out int i) && i >= 0 ? i : -1).ToList();
                if (keys.Count > 0 && keys.All(i => i >= 0))
                {
                    var list = new List<object>(new object[keys.Max() + 1]);
                    foreach (var p in o.Properties()) list[int.Parse(p.Name)] = ToValue(p.Value);
                    return list;
                }
                return o.Properties().ToDictionary(p => p.Name, p => ToValue(p.Value));
            }
            return (t as JValue)?.Value;
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }
        public DataSnapshot Snapshot { get; }
    }

    public class ChildChangedEventArgs : EventArgs
    {
        public ChildChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }
        public DataSnapshot Snapshot { get; }
    }

    public class FirebaseDatabase
    {
        internal class Listener
        {
            public string path;
            public Delegate handler;
            public string lastJson;
            public HashSet<string> known;
        }

        internal readonly object gate = new object();
        readonly JObject root = new JObject();
        readonly List<Listener> listeners = new List<Listener>();
        internal readonly List<Action> onDisconnect = new List<Action>();
        long pushCount;

        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference => new DatabaseReference(this, "");
        public DatabaseReference GetReference(string path) => new DatabaseReference(this, path.Trim('/'));

        /// <summary>Drops the connection: the writes queued with OnDisconnect run.</summary>
        public void GoOffline()
        {
            List<Action> actions;
            lock (gate) { actions = onDisconnect.ToList(); onDisconnect.Clear(); }
            actions.ForEach(a => a());
        }

        internal string NewPushKey() => "-" + DateTime.UtcNow.Ticks.ToString("x") + Interlocked.Increment(ref pushCount).ToString("x6");

        JToken Get(string path)
        {
            JToken node = root;
            foreach (var part in Parts(path)) node = (node as JObject)?[part];
            return node;
        }

        static string[] Parts(string path) => path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        /// <summary>Arrays become index-keyed objects and nulls vanish, as in the real database.</summary>
        static JToken Normalize(JToken t)
        {
            if (t is JArray a)
            {
                var o = new JObject();
                for (int i = 0; i < a.Count; i++) if (Normalize(a[i]) is JToken v) o[i.ToString()] = v;
                return o.Count == 0 ? null : o;
            }
            if (t is JObject obj)
            {
                var o = new JObject();
                foreach (var p in obj.Properties()) if (Normalize(p.Value) is JToken v) o[p.Name] = v;
                return o.Count == 0 ? null : o;
            }
            return t == null || t.Type == JTokenType.Null ? null : t.DeepClone();
        }

        internal void Set(string path, JToken value)
        {
            var fire = new List<Action>();
            lock (gate)
            {
                value = Normalize(value);
                var parts = Parts(path);
                if (parts.Length == 0) { root.RemoveAll(); if (value is JObject o) root.Merge(o); }
                else
                {
                    JObject node = root;
                    foreach (var part in parts.Take(parts.Length - 1))
                        node = node[part] as JObject ?? (JObject)(node[part] = new JObject());
                    if (value == null) node.Remove(parts.Last()); else node[parts.Last()] = value;
                    Prune(parts);
                }
                foreach (var l in listeners.Where(l => l.path.StartsWith(path) || path.StartsWith(l.path))) fire.AddRange(Changes(l));
            }
            fire.ForEach(f => f());
        }

        void Prune(string[] parts)
        {
            for (int n = parts.Length - 1; n > 0; n--)
                if (Get(string.Join("/", parts.Take(n))) is JObject o && o.Count == 0) (Get(string.Join("/", parts.Take(n - 1))) as JObject)?.Remove(parts[n - 1]);
        }

        IEnumerable<Action> Changes(Listener l)
        {
            var node = Get(l.path);
            string key = Parts(l.path).LastOrDefault();
            if (l.known == null)
            {
                string json = node?.ToString(Formatting.None);
                if (json == l.lastJson) yield break;
                l.lastJson = json;
                var args = new ValueChangedEventArgs(new DataSnapshot(key, node?.DeepClone()));
                yield return () => ((EventHandler<ValueChangedEventArgs>)l.handler)(this, args);
            }
            else if (node is JObject o)
            {
                foreach (var p in o.Properties().Where(p => l.known.Add(p.Name)).ToList())
                {
                    var args = new ChildChangedEventArgs(new DataSnapshot(p.Name, p.Value.DeepClone()));
                    yield return () => ((EventHandler<ChildChangedEventArgs>)l.handler)(this, args);
                }
            }
        }

        internal void Listen(string path, Delegate handler, bool children)
        {
            List<Action> fire;
            lock (gate)
            {
                var l = new Listener { path = path, handler = handler, known = children ? new HashSet<string>() : null, lastJson = "" };
                listeners.Add(l);
                fire = Changes(l).ToList();
            }
            fire.ForEach(f => f());
        }

        internal void Unlisten(string path, Delegate handler, bool children)
        {
            lock (gate)
            {
                var l = listeners.FirstOrDefault(x => x.path == path && (x.known != null) == children && x.handler.Equals(handler));
                if (l != null) listeners.Remove(l);
            }
        }
    }

    public class OnDisconnect
    {
        readonly DatabaseReference reference;
        internal OnDisconnect(DatabaseReference reference) { this.reference = reference; }

        public Task RemoveValue()
        {
            lock (reference.database.gate) reference.database.onDisconnect.Add(() => reference.SetValueAsync(null));
            return Task.CompletedTask;
        }
    }

    public class DatabaseReference
    {
        internal readonly FirebaseDatabase database;
        readonly string path;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            this.database = database;
            this.path = path;
        }

        public string Key => path.Split('/').Last();
        public DatabaseReference Child(string pathString) => new DatabaseReference(database, (path + "/" + pathString.Trim('/')).Trim('/'));
        public DatabaseReference Push() => Child(database.NewPushKey());
        public OnDisconnect OnDisconnect() => new OnDisconnect(this);

        public Task SetValueAsync(object value)
        {
            database.Set(path, value == null ? null : JToken.FromObject(value));
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            database.Set(path, JToken.Parse(jsonValue));
            return Task.CompletedTask;
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add => database.Listen(path, value, false);
            remove => database.Unlisten(path, value, false);
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add => database.Listen(path, value, true);
            remove => database.Unlisten(path, value, true);
        }
    }
}
