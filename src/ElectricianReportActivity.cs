/*
 * Shows the electrician report as a web page. OnCreate reads the stored customer id, appends it as
 * custmerid with no type parameter, and loads the URL in a WebView set up for JavaScript, zoom and
 * in-view navigation.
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
    [Activity(Label = "ElectricianReportActivity")]
    public class ElectricianReportActivity : Activity
    {

        WebView webView;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_elctreport);

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            // A missing CustId converts to 0; CustId 1234 yields custmerid=1234 in the query.
            long ElectricianId = Convert.ToInt64(CustId);

            string uri = "https://rewards.example/app/ElectReport.aspx?custmerid=" + ElectricianId;

            webView = FindViewById<WebView>(Resource.Id.webElctReport);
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
