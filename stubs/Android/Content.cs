// Android stand-in for Android.Content and Android.App: contexts, intents, shared preferences,
// activities, dialogs and toasts, run by the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000, ClearTask = 0x8000 }

    public class DialogClickEventArgs : EventArgs { }

    public abstract class Context : Java.Lang.Object
    {
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Device.Current.Preferences(name);
        public void StartActivity(Intent intent) => Device.Current.StartActivity(intent);
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        /// <summary>
        /// The context argument is ignored here; Android takes the package from it to build the
        /// component.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Clear();
        bool Commit();
    }

    /// <summary>Preferences kept in one file a name, a "key=value" line an entry, in the device's data folder.</summary>
    class SharedPreferences : ISharedPreferences
    {
        readonly string path;
        readonly Dictionary<string, string> values;

        public SharedPreferences(string path)
        {
            this.path = path;
            // Entries are read and written as key=value text lines, unlike Android's XML
            // preference file.
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var v) ? v : defValue; }
        /// <summary>
        /// Every value is stored as text, so a string "True" reads as a boolean here, where Android
        /// throws ClassCastException for a key that does not hold a boolean.
        /// </summary>
        public bool GetBoolean(string key, bool defValue) => bool.TryParse(GetString(key, null), out var v) ? v : defValue;
        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();
            bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            /// <summary>
            /// A null value is kept under the key here; Android removes the key instead.
            /// </summary>
            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value.ToString(); return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var change in changes) prefs.values[change.Key] = change.Value;
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.path));
                    File.WriteAllLines(prefs.path, prefs.values.Select(v => v.Key + "=" + v.Value));
                }
                // Always returns true here; a failed write throws, where Android returns false.
                return true;
            }
        }
    }
}

namespace Android.App
{
    using Android.Content;

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        static readonly Application application = new Application();
        public static Context Context => application;
    }

    public class Activity : Context
    {
        internal View ContentView;
        public Intent Intent { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        internal void PerformCreate() => OnCreate(null);
        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById(id) as T;
        public virtual void OnBackPressed() => Finish();
        public void Finish() => Device.Current.Finish(this);
        public void FinishAffinity() => Device.Current.Stack.Clear();
    }

    public class Dialog : Java.Lang.Object
    {
        internal string Title, Message;
        internal List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        public Window Window { get; } = new Window();
        public void Show() => Device.Current.Dialog = this;
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler);
            Builder Button(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler)); return this; }
            public AlertDialog Create() => dialog;
        }
    }
}
