/*
 * Shows the dealer report as a web page. OnCreate reads the stored customer id and customer type,
 * builds the report URL with both as query parameters, and loads it in a WebView set up for
 * JavaScript, zoom and in-view navigation. No connectivity check is made here; DealerMenuFragment
 * checks before starting it.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using System;
using Android.Content;
using Nordalor.NordalorNewMBServices;


namespace Nordalor
{
    [Activity(Label = "DealerReportActivity")]
    public class DealerReportActivity : Activity
    {
        WebView webView;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_dealerreport);

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            string CustType = prefs.GetString("CustType", null);
            // A missing CustId becomes 0. With CustId 1234 the query carries custmerid=1234, and a
            // null CustType concatenates as nothing after Type=.
            long CustomerId = Convert.ToInt64(CustId);

            string uri = "https://rewards.example/app/DelReport.aspx?custmerid=" + CustomerId + "&Type=" + CustType;

            webView = FindViewById<WebView>(Resource.Id.webDelReport);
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
