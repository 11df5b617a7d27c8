// Android stand-in: the device. It holds the activity stack, the main looper, toasts, the open dialog,
// the network switch and the data folder, runs the device commands listed in README.md and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android
{
    public class Device
    {
        public static Device Current { get; private set; }
        public bool Connected { get; set; } = true;
        internal readonly Looper Looper = new Looper();
        internal readonly List<Activity> Stack = new List<Activity>();
        internal readonly List<string> Toasts = new List<string>();
        internal Dialog Dialog;
        internal EditText Focused;
        readonly Assembly app;
        readonly string dataDir;
        readonly Dictionary<string, Dictionary<string, int>> resources = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();
        readonly LooperContext context;

        public Device(Assembly app, string dataDir)
        {
            this.app = app;
            this.dataDir = dataDir;
            context = new LooperContext(Looper);
            var resource = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            foreach (var kind in resource.GetNestedTypes())
                resources[kind.Name] = kind.GetFields().Where(f => f.IsLiteral).ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
            Current = this;
        }

        public Activity Top => Stack.LastOrDefault();

        /// <summary>Starts the activity marked MainLauncher and gives the first screen.</summary>
        public string Start()
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Command(() => StartActivity(new Intent(Application.Context, launcher)));
        }

        /// <summary>Runs one device command line (README.md), then the looper until idle, and gives the screen.</summary>
        public string Command(string line)
        {
            var words = line.Split(new[] { ' ' }, 3);
            string arg = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
            return Command(() =>
            {
                switch (words[0])
                {
                    case "screen": break;
                    case "type": Type(View<EditText>(arg), rest); break;
                    case "click": Click(arg); break;
                    case "select": View<Spinner>(arg).SetSelection(int.Parse(rest)); break;
                    case "dialog": PressDialog(arg + (rest == "" ? "" : " " + rest)); break;
                    case "link": Link(arg); break;
                    case "back": Top?.OnBackPressed(); break;
                    case "network": Connected = arg == "on"; break;
                    default: throw new ArgumentException("unknown command: " + words[0]);
                }
            });
        }

        string Command(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            var crashes = new List<string>();
            try
            {
                try { action(); } catch (Exception e) { crashes.Add(e.Message); }
                // An exception thrown by posted work becomes an error line under the screen and
                // the app runs on, where Android would end the process.
                Looper.RunUntilIdle(e => crashes.Add(e.GetType().Name + ": " + e.Message));
            }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
            var screen = Screen();
            Toasts.Clear();
            return screen + string.Concat(crashes.Select(c => "error: " + c + "\n"));
        }

        T View<T>(string idName) where T : View =>
            Top?.FindViewById<T>(ResourceId("Id", idName)) ?? throw new ArgumentException("no " + typeof(T).Name + " " + idName + " on screen");

        void Type(EditText view, string text)
        {
            if (Focused != view)
            {
                Focused?.SetFocus(false);
                Focused = view;
                view.SetFocus(true);
            }
            view.Text = text;
        }

        void Click(string idName)
        {
            int id = ResourceId("Id", idName);
            var navigation = Find<Support.Design.Widget.BottomNavigationView>(Top?.ContentView).FirstOrDefault(n => n.Items.Any(i => i.ItemId == id));
            if (navigation != null) { navigation.Select(id); return; }
            var view = View<View>(idName);
            if (!view.Enabled || !view.Shown) throw new ArgumentException(idName + " takes no click");
            view.PerformClick();
        }

        void PressDialog(string label)
        {
            var dialog = Dialog ?? throw new ArgumentException("no dialog open");
            var button = dialog.Buttons.First(b => b.Key == label);
            Dialog = null;
            button.Value?.Invoke(dialog, new DialogClickEventArgs());
        }

        void Link(string url)
        {
            var web = Find<WebView>(Top?.ContentView).FirstOrDefault(w => w.Shown) ?? throw new ArgumentException("no web page on screen");
            // With no client set, the link loads nothing here; Android, lacking a WebViewClient,
            // offers the URL to another app.
            if (web.Client != null && !web.Client.ShouldOverrideUrlLoading(web, url)) web.LoadUrl(url);
        }

        internal static IEnumerable<T> Find<T>(View view) where T : View =>
            view == null ? Enumerable.Empty<T>() : (view is T t ? new[] { t } : new T[0]).Concat((view as ViewGroup)?.Children.SelectMany(Find<T>) ?? Enumerable.Empty<T>());

        internal void StartActivity(Intent intent) => Looper.Post(() =>
        {
            // ClearTask empties the stack here even without NewTask, whereas Android applies it
            // only together with NewTask; the removed activities get no callbacks.
            if ((intent.Flags & ActivityFlags.ClearTask) != 0) Stack.Clear();
            int existing = Stack.FindLastIndex(a => a.GetType() == intent.Component);
            if ((intent.Flags & ActivityFlags.ClearTop) != 0 && existing >= 0) Stack.RemoveRange(existing, Stack.Count - existing);
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Stack.Add(activity);
            Focused = null;
            // Only OnCreate runs, with a null bundle; no later lifecycle callback is called, and
            // the activity below is not paused or stopped.
            activity.PerformCreate();
        });

        /// <summary>
        /// The activity leaves the stack at once, with no destroy callback.
        /// </summary>
        internal void Finish(Activity activity) { Stack.Remove(activity); Focused = null; }

        internal int ResourceId(string kind, string name) =>
            resources[kind].TryGetValue(name, out var id) ? id : throw new ArgumentException("no resource " + kind + "." + name);

        internal string ResourceName(string kind, int id) => resources[kind].FirstOrDefault(r => r.Value == id).Key;

        /// <summary>The layout or menu file that the build copied beside the app (CodeBase: test runners shadow-copy it).</summary>
        internal string ResourceFile(string folder, string kind, int id) =>
            Directory.GetFiles(Path.Combine(Path.GetDirectoryName(new Uri(app.CodeBase).LocalPath), "Resources", folder), ResourceName(kind, id) + ".*").First();

        internal SharedPreferences Preferences(string name)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var prefs))
                    preferences[name] = prefs = new SharedPreferences(Path.Combine(dataDir, "shared_prefs", name + ".prefs"));
                return prefs;
            }
        }

        public string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine(Top == null ? "(no activity)" : Top.GetType().Name);
            if (Top != null) Describe(Top.ContentView, sb, false);
            foreach (var toast in Toasts) sb.AppendLine("toast: " + toast);
            if (Dialog != null)
                sb.AppendLine("dialog: " + Dialog.Title + ": " + Dialog.Message + string.Concat(Dialog.Buttons.Select(b => " [" + b.Key + "]")));
            return sb.ToString();
        }

        void Describe(View view, StringBuilder sb, bool hidden)
        {
            if (view == null) return;
            string name = view.Id == 0 ? null : ResourceName("Id", view.Id);
            if (name != null)
            {
                sb.Append("  ").Append(name).Append(' ').Append(view.GetType().Name).Append(view.Details());
                if (!view.Enabled) sb.Append(" disabled");
                if (view.Visibility != ViewStates.Visible) sb.Append(' ').Append(view.Visibility.ToString().ToLowerInvariant());
                else if (hidden) sb.Append(" hidden");
                sb.AppendLine();
            }
            hidden |= view.Visibility != ViewStates.Visible;
            if (view is ListView list && list.Adapter != null)
                for (int i = 0; i < list.Adapter.Count; i++)
                    sb.AppendLine("    | " + string.Join(" | ", Find<TextView>(list.Adapter.GetView(i, null, list)).Select(t => t.Text)));
            if (view is ViewGroup group)
                foreach (var child in group.Children) Describe(child, sb, hidden);
        }
    }

    /// <summary>Brings await continuations back to the main looper and counts running async void methods.</summary>
    class LooperContext : SynchronizationContext
    {
        readonly Looper looper;
        public LooperContext(Looper looper) { this.looper = looper; }
        public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override void OperationStarted() => looper.Operation(1);
        public override void OperationCompleted() => looper.Operation(-1);
        public override SynchronizationContext CreateCopy() => this;
    }
}
