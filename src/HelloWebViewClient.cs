using System;
using Android.App;
using Android.Content;
using Android.Webkit;

namespace Nordalor
{
    /// <summary>Keeps the dashboard's links inside its WebView; its menu link (MainMenu.aspx) opens the app's main menu.</summary>
    public class HelloWebViewClient : WebViewClient
    {
        readonly Activity activity;

        public HelloWebViewClient(Activity activity)
        {
            this.activity = activity;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (new Uri(url).AbsolutePath.EndsWith("/MainMenu.aspx", StringComparison.OrdinalIgnoreCase))
            {
                activity.StartActivity(new Intent(activity, typeof(MainMenuActivity)));
                return true;
            }
            view.LoadUrl(url);
            return true;
        }
    }
}
