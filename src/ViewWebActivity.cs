/*
 * Shows the customer dashboard in a WebView, building the page address from the customer id and
 * type saved in the "Mycontacts" preferences. OnCreate loads the page once. The back button first
 * walks the WebView history and, only when none is left, asks the user whether to close the app.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Plugin.Connectivity;

namespace Nordalor
{
    [Activity(Label = "ViewWebActivity")]
    public class ViewWebActivity : Activity
    {
        WebView webView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ViewWeb);
            LoadWebStuff();
        }

        public void LoadWebStuff()
        {
            ISharedPreferences prefs = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustomerID = prefs.GetString("CustId", null);
            string CustomerType = prefs.GetString("CustType", null);


            // A missing id or type is concatenated as an empty string, since C# string
            // concatenation turns null into empty.
            string url = "https://dashboard.example/Portal/Dashbrd.aspx?custmerid=" + CustomerID + "&Type=" + CustomerType;

            webView = FindViewById<WebView>(Resource.Id.webView1);

            // The custom client is given this activity; JavaScript, automatic image loading and
            // zoom are enabled for the loaded page.
            webView.SetWebViewClient(new HelloWebViewClient(this));
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebChromeClient(new WebChromeClient());
            webView.Settings.LoadsImagesAutomatically = true;
            webView.Settings.SetSupportZoom(true);
            webView.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            webView.ScrollbarFadingEnabled = false;

            webView.LoadUrl(url);
        }

        public override void OnBackPressed()
        {
            // Each back press goes one page back in the WebView; the exit dialog appears only when
            // no history remains.
            if (webView.CanGoBack())
            {
                webView.GoBack();
                return;
            }
            //alert
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle("Exit Notification");
            alert.SetMessage("Are you sure you want to exit?");
            alert.SetPositiveButton("Yes", (senderAlert, args) =>
            {

                // FinishAffinity closes this activity and every activity below it in the same
                // task.
                FinishAffinity();
            });

            alert.SetNegativeButton("No", (senderAlert, args) =>
            {
                Toast.MakeText(this, "Cancelled!", ToastLength.Short).Show();
            });
            Dialog dialog = alert.Create();
            dialog.Show();
            // The dialog's window background is replaced with a light salmon fill after it is
            // shown.
            dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.LightSalmon));

        }

    }
}
