// Android stand-in for the Android Support libraries (v4 fragments, v7 AppCompat and CardView, Design
// widgets), Plugin.Connectivity, and the namespaces the app imports without using (one plain type each).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public OS.Bundle Arguments { get; set; }
        public FragmentActivity Activity { get; internal set; }
        public virtual void OnCreate(OS.Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, OS.Bundle savedInstanceState) => null;
        public void StartActivity(Content.Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentActivity : Android.App.Activity
    {
        /// <summary>
        /// A new manager is made on each read here, whereas Android returns the activity's single
        /// fragment manager.
        /// </summary>
        public FragmentManager SupportFragmentManager => new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    /// <summary>As on Android, a committed transaction runs on a later looper turn.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Action> steps = new List<Action>();
        internal FragmentTransaction(FragmentActivity activity) { this.activity = activity; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            // Only OnCreate, with no saved state, and OnCreateView run, and every view in the
            // container is removed; Android runs the fragment's full lifecycle and removes only
            // the fragments added to that container.
            steps.Add(() =>
            {
                var container = activity.FindViewById<ViewGroup>(containerViewId);
                fragment.Activity = activity;
                fragment.OnCreate(null);
                var view = fragment.OnCreateView(activity.LayoutInflater, container, null);
                container.RemoveAllViews();
                if (view != null) container.AddView(view);
            });
            return this;
        }

        public int Commit()
        {
            Device.Current.Looper.Post(() => steps.ForEach(step => step()));
            // Always 0 here; Android returns the back stack entry's id, or a negative number when
            // the transaction was not added to the back stack.
            return 0;
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : V4.App.FragmentActivity { }
}

namespace Android.Support.V7.Widget
{
    public class CardView : FrameLayout { }
}

namespace Android.Support.Design.Widget
{
    public class TextInputLayout : LinearLayout { }

    public class BottomNavigationView : FrameLayout
    {
        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        class MenuItem : IMenuItem { public int ItemId { get; set; } public string Title; }

        internal readonly List<IMenuItem> Items = new List<IMenuItem>();
        int selected;
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void InflateMenu(int resId)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            foreach (var item in XDocument.Load(Device.Current.ResourceFile("menu", "Menu", resId)).Root.Elements("item"))
            {
                string id = (string)item.Attribute(android + "id");
                Items.Add(new MenuItem { ItemId = Device.Current.ResourceId("Id", id.Substring(id.IndexOf('/') + 1)), Title = (string)item.Attribute(android + "title") });
            }
            selected = Items.FirstOrDefault()?.ItemId ?? 0;
        }

        internal void Select(int itemId)
        {
            // Handled is never read here; on Android, a selection that is not handled leaves the
            // previous item selected.
            selected = itemId;
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(false, Items.First(i => i.ItemId == itemId)));
        }

        internal override string Details() => " [" + string.Join(", ", Items.Cast<MenuItem>().Select(i => (i.ItemId == selected ? "*" : "") + i.Title)) + "]";
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity { bool IsConnected { get; } }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        class DeviceConnectivity : Abstractions.IConnectivity { public bool IsConnected => Android.Device.Current.Connected; }
        public static Abstractions.IConnectivity Current { get; } = new DeviceConnectivity();
    }
}

namespace Square.Picasso { public class Picasso : Java.Lang.Object { } }
namespace Java.IO { public interface ISerializable { } }
namespace Android.Runtime { public static class JNIEnv { } }
namespace Android.Util { public static class Log { } }
namespace Android.Net { public class ConnectivityManager : Java.Lang.Object { } }
namespace Android.Content.PM { public enum ScreenOrientation { Portrait = 1 } }
namespace Android.Views.InputMethods { public class InputMethodManager : Java.Lang.Object { } }
