// Stand-in of the Android.Content types of Mono.Android that the widget app calls: a context that starts
// activities and delivers broadcasts in this process, and shared preferences kept in files.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public abstract class Context : Java.Lang.Object
    {
        /// <summary>
        /// Fixed in this stub; Android returns the package the app is installed under.
        /// </summary>
        public string PackageName => "worldcupwidget.droid";

        public Resources Resources => Resources.Instance;

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        /// <summary>
        /// The mode is ignored and the values are kept as JSON, whereas Android keeps them as XML
        /// under shared_prefs.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // One instance per file in the process, as the device shares them.
            return SharedPreferences.Opened.GetOrAdd(Path.Combine(Application.DataFolder, "shared_prefs", name + ".json"),
                file => new SharedPreferences(file));
        }

        /// <summary>
        /// Creates the receiver named in the intent and returns once it has finished, including work
        /// held open with GoAsync.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            // The receiver comes from the intent's class alone, with no IntentFilter matching, and
            // runs on the caller's thread, whereas Android queues the broadcast and returns at
            // once.
            var receiver = (BroadcastReceiver) Activator.CreateInstance(intent.ComponentType);
            receiver.Receive(this, intent);
        }

        public void StartActivity(Intent intent)
        {
            var activity = (Activity) Activator.CreateInstance(intent.ComponentType);
            activity.Start();
        }
    }

    public class Intent : Java.Lang.Object
    {
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        internal Type ComponentType { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context packageContext, Java.Lang.Class cls)
        {
            ComponentType = cls.Type;
        }

        internal Type ComponentType { get; private set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        private PendingResult _pendingResult;

        public abstract void OnReceive(Context context, Intent intent);

        public PendingResult GoAsync()
        {
            return _pendingResult = new PendingResult();
        }

        internal void Receive(Context context, Intent intent)
        {
            OnReceive(context, intent);
            _pendingResult?.Finished.Wait();
        }

        public class PendingResult : Java.Lang.Object
        {
            internal readonly ManualResetEventSlim Finished = new ManualResetEventSlim();

            public void Finish()
            {
                Finished.Set();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public string Label { get; set; }
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }

        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    /// <summary>
    /// The values of one name, read from and written back to a JSON file.
    /// </summary>
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        internal static readonly ConcurrentDictionary<string, SharedPreferences> Opened = new ConcurrentDictionary<string, SharedPreferences>();
        private static readonly object FileLock = new object();
        private readonly string _file;
        private readonly Dictionary<string, string> _values;

        public SharedPreferences(string file)
        {
            _file = file;
            lock (FileLock)
            {
                _values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>();
            }
        }

        public IDictionary<string, object> All => _values.ToDictionary(p => p.Key, p => (object) p.Value);

        public string GetString(string key, string defValue)
        {
            return _values.TryGetValue(key, out var value) ? value : defValue;
        }

        /// <summary>
        /// The editor is the same object, so changes are seen by GetString before Commit, unlike
        /// Android, whose editor holds them until Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            _values[key] = value;
            return this;
        }

        public ISharedPreferencesEditor Remove(string key)
        {
            _values.Remove(key);
            return this;
        }

        public ISharedPreferencesEditor Clear()
        {
            _values.Clear();
            return this;
        }

        public bool Commit()
        {
            lock (FileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllText(_file, JsonSerializer.Serialize(_values));
            }
            return true;
        }

        public void Apply()
        {
            // Writes the file before returning; Android's Apply writes it in the background.
            Commit();
        }
    }
}
