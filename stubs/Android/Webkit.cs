// Android stand-in for Android.Webkit: a WebView is a renderer and is not rebuilt; it keeps its URL and history.
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient : Java.Lang.Object { }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool LoadsImagesAutomatically { get; set; }
        public void SetSupportZoom(bool support) { }
    }

    public class WebView : View
    {
        readonly List<string> history = new List<string>();
        internal WebViewClient Client;
        public WebSettings Settings { get; } = new WebSettings();
        public string Url => history.LastOrDefault();
        public void SetWebViewClient(WebViewClient client) => Client = client;
        public void SetWebChromeClient(WebChromeClient client) { }
        public void LoadUrl(string url) => history.Add(url);
        public bool CanGoBack() => history.Count > 1;
        /// <summary>
        /// Unlike Android, going back discards the current URL, leaving no forward history; an
        /// empty history throws.
        /// </summary>
        public void GoBack() => history.RemoveAt(history.Count - 1);
        internal override string Details() => " " + Url;
    }
}
