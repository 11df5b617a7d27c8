/*
 * Builds the electrician home screen. OnCreateView loads a web image slider when online, or opens
 * NetConnectActivity when not. It then reads the stored customer id, starts an asynchronous load
 * of the electrician's point total, and wires the logout card and three gift cards. No role flags
 * are read, so every card is open to any user; each gift card checks connectivity and then opens
 * its screen with ClearTop.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using System;
using System.Threading.Tasks;
using Nordalor.NordalorNewMBServices;
using Android.Support.V4.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;


namespace Nordalor
{
    public class ElectricianMenuFragment : Android.Support.V4.App.Fragment
    {

        
        /// <summary>
        /// Cards wired in OnCreateView: OldGiftGalery opens the web-based gallery and GiftGalery
        /// the list-based one.
        /// </summary>
        Android.Support.V7.Widget.CardView Logout, ElectSelectGift, GiftGalery,OldGiftGalery;
        WebView webView;
        Nordalor.NordalorNewMBServices.NordalorNewWebServices myserves = new Nordalor.NordalorNewMBServices.NordalorNewWebServices();
        TextView EP;
        /// <summary>
        /// Parsed from CustId before LoadPoints runs; a missing value becomes 0.
        /// </summary>
        long ElectricnId;
        public override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_electrician, container, false);
            // Connectivity is checked before the rest of the view is set up, but setup continues
            // either way; when offline, webView stays null.
            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                string uri = "https://rewards.example/app/ImageSliders.aspx";
                webView = view.FindViewById<WebView>(Resource.Id.webViewElect);
                // Same WebView setup as the dealer menu: navigation stays inside the view,
                // JavaScript runs, and zoom and always-visible overlay scrollbars are on.
                webView.SetWebViewClient(new WebViewClient());
                webView.Settings.JavaScriptEnabled = true;
                webView.SetWebChromeClient(new WebChromeClient());
                webView.Settings.LoadsImagesAutomatically = true;
                webView.Settings.SetSupportZoom(true);
                webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
                webView.ScrollbarFadingEnabled = false;
                webView.LoadUrl(uri);
            }
            else
            {
                Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                StartActivity(ErrorPage);
            }





            EP = view.FindViewById<TextView>(Resource.Id.tv_ElectPoints);

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            // Must be assigned before LoadPoints, whose worker-thread lambda reads this field.
            ElectricnId = Convert.ToInt64(CustId);

            LoadPoints();

         

            #region Events

            Logout = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.ElectLogout);
            Logout.Click += LogoutCard_Click;

            ElectSelectGift = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.ElectSelectGift);
            ElectSelectGift.Click += ElectSelectGiftCard_Click;

            GiftGalery = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.ElectGiftGalery);
            GiftGalery.Click += ElectGiftGalleryCard_Click;

            OldGiftGalery = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.ElectOldGiftGalery);
            OldGiftGalery.Click += ElectOldGiftGalleryCard_Click;

            #endregion

            return view;
        }

        

        /// <summary>
        /// Fetches a single decimal total on a worker thread. The await returns to the UI context
        /// before EP.Text is set, and any failure leaves the label as laid out.
        /// </summary>
        private async void LoadPoints()
        {
            try
            {
                decimal Points = await Task.Run(() => myserves.LoadElectricianPoints(ElectricnId));

                EP.Text = Points.ToString();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same confirmation flow as the dealer menu: Yes starts LogoutActivity, and No shows a
        /// Cancelled toast.
        /// </summary>
        private void LogoutCard_Click(object sender, EventArgs e)
        {

            Android.App.AlertDialog.Builder AB = new Android.App.AlertDialog.Builder(Activity);
            AB.SetTitle("Logout Notification");
            AB.SetMessage("Are you sure you want to Logout?");
            AB.SetPositiveButton("Yes", (senderAlert, args) =>
            {
                Intent Logout = new Intent(Activity, typeof(LogoutActivity));
                StartActivity(Logout);
            });
            AB.SetNegativeButton("No", (senderAlert, args) =>
            {
                Toast.MakeText(Activity, "Cancelled!", ToastLength.Short).Show();
            });
            Android.App.Dialog LogoutDialog = AB.Create();
            LogoutDialog.Show();
            //set dialog background colour
            LogoutDialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.LightSlateGray));

        }

        /// <summary>
        /// Connectivity is the only gate for SelectElectricianGiftActivity; there is no role check
        /// on this menu.
        /// </summary>
        private void ElectSelectGiftCard_Click(object sender, EventArgs e)
        {

            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page2 = new Intent(Activity, typeof(SelectElectricianGiftActivity));
                Page2.AddFlags(ActivityFlags.ClearTop);
                StartActivity(Page2);
            }
            else
            {
                Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                StartActivity(ErrorPage);
            }
        }

        /// <summary>
        /// Opens the list-based ElectricianNewGiftGaleryActivity.
        /// </summary>
        private void ElectGiftGalleryCard_Click(object sender, EventArgs e)
        {
            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page3 = new Intent(Activity, typeof(ElectricianNewGiftGaleryActivity));
                Page3.AddFlags(ActivityFlags.ClearTop);
                StartActivity(Page3);
            }
            else
            {
                Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                StartActivity(ErrorPage);
            }
        }
        /// <summary>
        /// Opens the WebView-based ElectGiftGalleryActivity.
        /// </summary>
        private void ElectOldGiftGalleryCard_Click(object sender, EventArgs e)
        {
            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page3 = new Intent(Activity, typeof(ElectGiftGalleryActivity));
                Page3.AddFlags(ActivityFlags.ClearTop);
                StartActivity(Page3);
            }
            else
            {
                Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                StartActivity(ErrorPage);
            }
        }

        /// <summary>
        /// Stores text under the key msg in the argument bundle, which Android keeps across
        /// fragment re-creation.
        /// </summary>
        public static ElectricianMenuFragment newInstance(string text)
        {
            ElectricianMenuFragment fragment = new ElectricianMenuFragment();
            var args = new Bundle();
            args.PutString("msg", text);
            fragment.Arguments = args;
            return fragment;
        }
        /// <summary>
        /// Current connection state from Plugin.Connectivity; the initial false is always replaced.
        /// </summary>
        private Boolean CheckInternetConnection()
        {
            bool status = false;
            status = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            return status;
        }
    }
}
