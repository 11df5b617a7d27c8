/*
 * Shows the electrician's older gift gallery as a web page. OnCreate reads the stored customer id,
 * appends it as the custmerid query parameter, and loads the page in a WebView with JavaScript,
 * zoom and in-view link handling. No connectivity check is made here; ElectricianMenuFragment
 * checks before starting it.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using System;
using Android.Widget;
using Nordalor.NordalorNewMBServices;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Nordalor
{
    [Activity(Label = "ElectGiftGalleryActivity")]
    public class ElectGiftGalleryActivity : Activity
    {
        WebView webView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_electgiftgallery);
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            // A missing CustId converts to 0, so the page is then requested with custmerid=0.
            long ElectricnId = Convert.ToInt64(CustId);
            string uri = "https://rewards.example/app/ElctGiftGallery.aspx?custmerid=" + ElectricnId;

            webView = FindViewById<WebView>(Resource.Id.webElectGiftGallery);
            webView.SetWebViewClient(new WebViewClient());
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebChromeClient(new WebChromeClient());
            webView.Settings.LoadsImagesAutomatically = true;
            webView.Settings.SetSupportZoom(true);
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = false;
            webView.LoadUrl(uri);
        }
    }
}
