// Android stand-in for Android.Widget, Android.Text and Android.Resource: text views, buttons,
// spinners, lists and their adapters, toasts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android
{
    public class Resource
    {
        public class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text) { Text = text; }
        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        /// <summary>
        /// Show only records the text on the device; context and duration are ignored, and nothing
        /// is displayed as it is on Android.
        /// </summary>
        public void Show() { lock (Device.Current.Toasts) Device.Current.Toasts.Add(text); }
    }

    public class LinearLayout : ViewGroup { }
    public class FrameLayout : ViewGroup { }
    public class ScrollView : FrameLayout { }
    public class ProgressBar : View { }

    public class TextView : View
    {
        string text = "";
        public string Hint { get; set; }
        public event EventHandler<Text.TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => text;
            set { text = value ?? ""; TextChanged?.Invoke(this, new Text.TextChangedEventArgs(text)); }
        }

        internal void Load(string text, string hint) { this.text = text ?? ""; Hint = hint; }
        internal override string Details() => " \"" + Text + "\"" + (Text == "" && Hint != null ? " hint \"" + Hint + "\"" : "");
    }

    public class EditText : TextView { }
    public class Button : TextView { }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override object GetItem(int position) => this[position];
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly IList objects;
        public ArrayAdapter(Context context, int textViewResourceId, IList objects) { this.objects = objects; }
        public override int Count => objects.Count;
        public override object GetItem(int position) => objects[position];
        public override long GetItemId(int position) => position;
        /// <summary>
        /// The layout resource is ignored: each row is a new TextView showing the item's ToString,
        /// and convertView is never reused as Android allows.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView { Text = objects[position]?.ToString() };
    }

    public class AdapterView : ViewGroup
    {
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        /// <summary>
        /// With no adapter this throws; Android returns null for a missing adapter or a negative
        /// position.
        /// </summary>
        public object GetItemAtPosition(int position) => Adapter.GetItem(position);
        public virtual BaseAdapter Adapter { get; set; }
    }

    public class ListView : AdapterView { }

    /// <summary>As on Android: a new adapter with items, or a new selection, is reported by ItemSelected on a later looper turn.</summary>
    public class Spinner : AdapterView
    {
        BaseAdapter adapter;
        int selected = -1, reported = -1;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public override BaseAdapter Adapter
        {
            get => adapter;
            set { adapter = value; reported = -1; SetSelection(value != null && value.Count > 0 ? 0 : -1); }
        }

        public void SetSelection(int position)
        {
            selected = position;
            Device.Current.Looper.Post(() =>
            {
                if (adapter == null || selected < 0 || selected >= adapter.Count || selected == reported) return;
                reported = selected;
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, selected, selected));
            });
        }

        internal override string Details() => adapter == null ? "" :
            " [" + string.Join(", ", Enumerable.Range(0, adapter.Count).Select(i => (i == selected ? "*" : "") + adapter.GetItem(i))) + "]";
    }
}
