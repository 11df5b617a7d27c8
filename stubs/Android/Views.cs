// Android stand-in for Android.Views: views, view groups, the layout inflater (reads the app's layout
// files that the build copies beside it) and dialog windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum ScrollbarStyles { InsideOverlay = 0, OutsideOverlay = 33554432 }

    public interface IMenuItem { int ItemId { get; } }

    /// <summary>
    /// Does nothing here; Android sets the window's background to the drawable.
    /// </summary>
    public class Window { public void SetBackgroundDrawable(Drawable drawable) { } }

    public class View : Java.Lang.Object
    {
        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        /// <summary>
        /// A view without an id has Id 0 here, not Android's NO_ID of -1, so FindViewById(0) can
        /// match it.
        /// </summary>
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewGroup Parent { get; internal set; }
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public bool ScrollbarFadingEnabled { get; set; }
        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        internal Color Background;
        public void SetBackgroundColor(Color color) => Background = color;
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public virtual View FindViewById(int id) => Id == id ? this : null;
        internal bool Shown => Visibility == ViewStates.Visible && (Parent == null || Parent.Shown);
        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
        internal void SetFocus(bool hasFocus) => FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        internal virtual string Details() => "";
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
        /// <summary>
        /// Unlike Android, there is no check that the child has no parent yet, and RemoveAllViews
        /// leaves each child's Parent set.
        /// </summary>
        public void AddView(View child) { Children.Add(child); child.Parent = this; }
        public void RemoveAllViews() => Children.Clear();
        public override View FindViewById(int id) => base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
    }

    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> viewTypes = typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t)).ToDictionary(t => t.Name);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(XDocument.Load(Device.Current.ResourceFile("layout", "Layout", resource)).Root);
            if (root != null && attachToRoot) root.AddView(view);
            return view;
        }

        static View Build(XElement element)
        {
            string name = element.Name.LocalName;
            var view = (View)Activator.CreateInstance(viewTypes[name.Substring(name.LastIndexOf('.') + 1)]);
            string id = (string)element.Attribute(android + "id"), visibility = (string)element.Attribute(android + "visibility");
            if (id != null) view.Id = Device.Current.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (visibility != null) view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            if (view is Widget.TextView text) text.Load((string)element.Attribute(android + "text"), (string)element.Attribute(android + "hint"));
            foreach (var child in element.Elements()) ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint argb;
        public Color(uint argb) { this.argb = argb; }
        public static Color Gray => new Color(0xFF808080);
        public static Color OrangeRed => new Color(0xFFFF4500);
        public static Color LightSalmon => new Color(0xFFFFA07A);
        public static Color LightPink => new Color(0xFFFFB6C1);
        public static Color LightGreen => new Color(0xFF90EE90);
        public static Color Plum => new Color(0xFFDDA0DD);
        public static Color LightSlateGray => new Color(0xFF778899);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
    /// <summary>
    /// The color is ignored here; Android's ColorDrawable keeps and draws it.
    /// </summary>
    public class ColorDrawable : Drawable { public ColorDrawable(Color color) { } }
}
