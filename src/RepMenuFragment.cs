/*
 * Shows a menu screen of card tiles and an image-slider web page, and sends each tile tap to its
 * own activity. OnCreateView inflates the layout and wires the tile click handlers. It reads the
 * stored rep id into CurrentRepId and, when online, loads the slider page into the WebView. Each
 * navigation handler calls CheckInternetConnection at tap time and opens NetConnectActivity
 * instead of its target when offline. The logout tile asks for confirmation in a dialog first.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Webkit;
using Java.IO;
using Nordalor.NordalorNewMBServices;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace Nordalor
{
    public class RepMenuFragment : Android.Support.V4.App.Fragment
    {
        NordalorNewWebServices myserves = new NordalorNewWebServices();
        WebView webView;
        /// <summary>
        /// Parsed from the "CustId" preference each time the view is created.
        /// </summary>
        long CurrentRepId;

        private CardView AddDealer;
        private CardView AddElect;
        private CardView DealerReport;
        private CardView ElectReport;
        private CardView Logout;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.MenuLayoutScreen, container, false);

            //Using FindViewById, we find cardview
            AddDealer = view.FindViewById<CardView>(Resource.Id.AddDealerCardView);
            // The handlers are attached on every OnCreateView, but each call attaches them to the
            // newly inflated views.
            AddDealer.Click += AddDealerCard_Click;
            AddElect = view.FindViewById<CardView>(Resource.Id.AddElectrCardView);
            AddElect.Click += AddElectCard_Click;

            DealerReport = view.FindViewById<CardView>(Resource.Id.DealerReportCardView);
            DealerReport.Click += DealerReportCard_Click;
            Logout = view.FindViewById<CardView>(Resource.Id.LogoutCardView);
            Logout.Click += LogoutCard_Click;

            ISharedPreferences prefs = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);

            String CustIdPref = prefs.GetString("CustId", null);
            // Convert.ToInt64 returns 0 for a null string, so a missing preference gives 0. A
            // non-numeric value throws FormatException here.
            CurrentRepId = Convert.ToInt64(CustIdPref);
            bool NetConnectStatus = CheckInternetConnection();
            if (NetConnectStatus == true)
            {
                //==Image  sliders==
                string URLToGo = "https://slides.example/ImageSliders.aspx";
                // webView is only assigned on this online path. When offline it stays null for
                // this view.
                webView = (WebView)view.FindViewById(Resource.Id.webView1);
                // A plain WebViewClient keeps link navigation inside this WebView rather than
                // handing it to an external browser.
                webView.SetWebViewClient(new WebViewClient());
                webView.Settings.JavaScriptEnabled = true;
                // WebChromeClient supplies the browser UI hooks, such as JavaScript alerts and
                // progress, that the page's scripts may use.
                webView.SetWebChromeClient(new WebChromeClient());

                webView.Settings.LoadsImagesAutomatically = true;
            webView.Settings.SetSupportZoom(true);
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = false;

                webView.LoadUrl(URLToGo);
            }
            else
            {
                // The view is still returned below with an empty WebView, so the menu remains
                // underneath the connectivity screen.
                this.StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(NetConnectActivity)));
            }


            return view;
        }
        private void AddDealerCard_Click(object sender, EventArgs e)
        {
            bool NetConnectStatus = CheckInternetConnection();
            if (NetConnectStatus == true)
            {
                // The connection state is re-checked on each tap rather than reusing the check
                // made when the view was created.
                Intent intent = new Intent(this.Activity, typeof(AddDealerDetailsActivity));
                // ClearTop brings an existing instance of the target to the front and drops
                // activities above it, rather than stacking a second copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                this.StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(NetConnectActivity)));
            }
        }

        private void AddElectCard_Click(object sender, EventArgs e)
        {
            bool NetConnectStatus = CheckInternetConnection();
            if (NetConnectStatus == true)
            {
                Intent intent = new Intent(this.Activity, typeof(AddElectricianDetailsActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                this.StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(NetConnectActivity)));
            }
        }

         private void DealerReportCard_Click(object sender, EventArgs e)
        {
            bool NetConnectStatus = CheckInternetConnection();
            if (NetConnectStatus == true)
            {
                Intent intent = new Intent(this.Activity, typeof(DealerReportActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                this.StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(NetConnectActivity)));
            }
        }

        private void LogoutCard_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder alertDiag = new Android.App.AlertDialog.Builder(this.Activity);
            alertDiag.SetTitle("Logout Notification");
            alertDiag.SetMessage("Are you sure you want to Logout?");
            // Only the Yes button navigates. LogoutActivity is started without ClearTop, so the
            // menu stays on the back stack unless that activity removes it.
            alertDiag.SetPositiveButton("Yes", (senderAlert, args) =>
            {
                Intent intent = new Intent(this.Activity, typeof(LogoutActivity));
                StartActivity(intent);
            });
            alertDiag.SetNegativeButton("No", (senderAlert, args) =>
            {
                // Declining only shows a short toast. The dialog closes and the menu state is
                // unchanged.
                Toast.MakeText(this.Activity, "Cancelled!", ToastLength.Short).Show();
            });
            Dialog dialog = alertDiag.Create();
            dialog.Show();

            //Change the Background color of the Dialog Box 

            dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.LightSlateGray));
        }

        /// <summary>
        /// Stores text under the "msg" key in Arguments, which Android keeps when the fragment is
        /// recreated, unlike constructor parameters.
        /// </summary>
        public static RepMenuFragment newInstance(string text)
        {
            RepMenuFragment fragmentItem = new RepMenuFragment();
            Bundle b = new Bundle();
            b.PutString("msg", text);
            fragmentItem.Arguments = b;
            return fragmentItem;
        }

        private bool CheckInternetConnection()
        {
            bool status = false;
            // The connection state is read at the moment of the call, so a result of true does not
            // guarantee the slider page or later screens will load.
            status = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            return status;
        }
    }
}
