/*
 * Builds the dealer home screen. OnCreateView reads role flags from the DealerRoles preferences
 * and wires each menu card to a click handler. It then starts an asynchronous load of the dealer's
 * point totals and shows a web image slider when a connection exists. The role flags and customer
 * id are read during view creation and kept in fields, so the click handlers and LoadPoints depend
 * on OnCreateView having run first. The navigation handlers follow one pattern: check a role flag
 * where one applies, then check connectivity, then start the target activity with ClearTop,
 * falling back to NetConnectActivity when offline.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Content;
using System;
using System.Threading.Tasks;
using Nordalor.NordalorNewMBServices;
using Android.Support.V4.App;
using Android.Graphics;
using Square.Picasso;
using Android.Graphics.Drawables;


namespace Nordalor
{
    public class DealerMenuFragment : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// Menu cards; each gets one Click handler in OnCreateView, and that handler opens the
        /// matching screen or shows a toast.
        /// </summary>
        Android.Support.V7.Widget.CardView AddDealer, AddElect, TransferDP, TransferEP, SelectGift, DelGiftGalery, DealerReport, ElectReport;
        Android.Support.V7.Widget.CardView Logout;
        TextView Dp, Ep;
        WebView webView;
        /// <summary>
        /// Customer id parsed from the stored CustId string; a missing value converts to 0, and
        /// that 0 is then passed to the points service.
        /// </summary>
        long CurrentDealerId;
        /// <summary>
        /// Role flags cached from the DealerRoles preferences. They gate the add-dealer,
        /// add-electrician and the two point-transfer cards; the gift and report cards ignore them.
        /// </summary>
        bool IsCreateDealer, IsCreateElectrician, IsShareDealerPoints, IsShareElectPoints;
        /// <summary>
        /// Service client created with the fragment and reused by LoadPoints, whose call runs on a
        /// thread-pool thread through Task.Run.
        /// </summary>
        Nordalor.NordalorNewMBServices.NordalorNewWebServices myserves = new Nordalor.NordalorNewMBServices.NordalorNewWebServices();
        public override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            #region Create Share Point Check
            // Each flag defaults to false when its key is absent, so a user with no stored roles
            // is refused every gated action and sees only the permission toast.
            ISharedPreferences Roles = Android.App.Application.Context.GetSharedPreferences("DealerRoles", FileCreationMode.Private);
            IsCreateDealer = Roles.GetBoolean("CreateDealer", false);
            IsCreateElectrician = Roles.GetBoolean("CreateElectrician", false);
            IsShareDealerPoints = Roles.GetBoolean("ShareDealerPoints", false);
            IsShareElectPoints = Roles.GetBoolean("ShareElectPoints", false);

            #endregion

            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.fragment_dealermenu, container, false);

            AddDealer = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.AddDealer);
            AddDealer.Click += AddDealerCard_Click;


            AddElect = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.AddElect);
            AddElect.Click += AddElectCard_Click;

            TransferDP = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.TransferDP);
            TransferDP.Click += TransferDPCard_Click;

            TransferEP = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.TransferEP);
            TransferEP.Click += TransferEPCard_Click;

            SelectGift = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.SelectGift);
            SelectGift.Click += SelectGiftCard_Click;

            DelGiftGalery = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.DelGiftGalery);
            DelGiftGalery.Click += GiftGalleryCard_Click;

            DealerReport = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.DealerReport);
            DealerReport.Click += DealerReportCard_Click;

            ElectReport = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.ElectReport);
            ElectReport.Click += ElectricianReportCard_Click;

            Logout = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.Logout);
            Logout.Click += LogoutCard_Click;

            #region Dealer profile

            Dp = view.FindViewById<TextView>(Resource.Id.tv_DealerPoints);
            Ep = view.FindViewById<TextView>(Resource.Id.tv_ElectPoints);

            // CustId is stored as a string; Convert.ToInt64 turns null into 0 and throws
            // FormatException for non-numeric text, which would abort view creation.
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            CurrentDealerId =Convert.ToInt64( CustId);

            // Not awaited: OnCreateView returns at once and the two point labels are filled in
            // when the service call completes. It runs before the connectivity check, so it is
            // attempted even offline, where its failure is ignored.
            LoadPoints();
            #endregion

            #region Webview Load
            string uri = "https://rewards.example/app/ImageSliders.aspx";
            // Offline, the slider WebView is never configured and webView stays null;
            // NetConnectActivity is started on top, while the rest of the menu is still returned.
            bool IsInetConn = CheckInternetConnection();
            if (IsInetConn==true)
            {

                webView = view.FindViewById<WebView>(Resource.Id.webView1);
                // A plain WebViewClient keeps link navigation inside the WebView instead of
                // handing it to an external browser; the WebChromeClient handles page JavaScript
                // dialogs and progress.
                webView.SetWebViewClient(new WebViewClient());
                webView.Settings.JavaScriptEnabled = true;
                webView.SetWebChromeClient(new WebChromeClient());
                webView.Settings.LoadsImagesAutomatically = true;
                webView.Settings.SetSupportZoom(true);
                // Scrollbars are drawn over the content at its edge and stay visible because
                // fading is turned off.
                webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
                webView.ScrollbarFadingEnabled = false;
                webView.LoadUrl(uri);
            }
            else
            {
                Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                StartActivity(ErrorPage);
            }
            #endregion

            return view;
        }
        /// <summary>
        /// async void so OnCreateView can start it without awaiting; exceptions cannot reach a
        /// caller, which is why the whole body is inside the try.
        /// </summary>
        private async void LoadPoints()
        {
            try
            {
                // The blocking service call runs on a worker thread, and the await resumes on the
                // UI thread's context, so the Text assignments happen on the main thread. Index 0
                // feeds the dealer-points label and index 1 the electrician-points label; an array
                // shorter than two throws after Dp may already be set, and the catch leaves Ep as
                // it was.
                decimal[] Points = await Task.Run(() => myserves.LoadDealer_ElectricianPoints(CurrentDealerId));

                Dp.Text = Points[0].ToString();
                Ep.Text = Points[1].ToString();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens the add-dealer screen only when the CreateDealer role was stored. The role is
        /// checked before connectivity, so a user without permission gets the toast even when
        /// offline.
        /// </summary>
        private void AddDealerCard_Click(object sender, EventArgs e)
        {
            if (IsCreateDealer == true)
            {
                bool ch = CheckInternetConnection();
                if (ch == true)
                {
                    Intent Page1 = new Intent(Activity, typeof(AddDealerDetailsActivity));
                    // ClearTop: if this activity already exists in the task, the activities above
                    // it are closed instead of piling another screen on top.
                    Page1.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(Page1);
                }
                else
                {
                    Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                    StartActivity(ErrorPage);
                }
            }
            else
            {
                Toast.MakeText(Activity, "You don't have permission to Add Dealer", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Same two-step gate as AddDealerCard_Click, keyed on the CreateElectrician role.
        /// </summary>
        private void AddElectCard_Click(object sender, EventArgs e)
        {
            if (IsCreateElectrician == true)
            {
                bool ch = CheckInternetConnection();
                if (ch == true)
                {
                    Intent Page1 = new Intent(Activity, typeof(AddElectricianDetailsActivity));
                    Page1.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(Page1);
                }
                else
                {
                    Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                    StartActivity(ErrorPage);
                }
            }
            else
            {
                Toast.MakeText(Activity, "You don't have permission to Add Electrician", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Gift selection has no role check; only connectivity decides between
        /// SelectDealerGiftActivity and the error screen.
        /// </summary>
        private void SelectGiftCard_Click(object sender, EventArgs e)
        {

            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page2 = new Intent(Activity, typeof(SelectDealerGiftActivity));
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
        /// Opens the list of the dealer's redeemed gifts, gated only by connectivity.
        /// </summary>
        private void GiftGalleryCard_Click(object sender, EventArgs e)
        {
            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page3 = new Intent(Activity, typeof(DealrGiftGalleryActivity));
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
        /// Requires the ShareDealerPoints role, then connectivity, before opening the dealer-points
        /// transfer screen.
        /// </summary>
        private void TransferDPCard_Click(object sender, EventArgs e)
        {
            if (IsShareDealerPoints == true)
            {
                bool ch = CheckInternetConnection();
                if (ch == true)
                {
                    Intent Page2 = new Intent(Activity, typeof(ShareDealerPointsActivity));
                    Page2.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(Page2);
                }
                else
                {
                    Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                    StartActivity(ErrorPage);
                }
            }
            else
            {
                Toast.MakeText(Activity, "You don't have permission to Transfer Dealer Points", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Mirrors TransferDPCard_Click for electrician points, keyed on ShareElectPoints.
        /// </summary>
        private void TransferEPCard_Click(object sender, EventArgs e)
        {

            if (IsShareElectPoints == true)
            {
                bool ch = CheckInternetConnection();
                if (ch == true)
                {
                    Intent Page2 = new Intent(Activity, typeof(ShareElectricianPointsActivity));
                    Page2.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(Page2);

                }
                else
                {
                    Intent ErrorPage = new Intent(Android.App.Application.Context, typeof(NetConnectActivity));
                    StartActivity(ErrorPage);
                }
            }
            else
            {
                Toast.MakeText(Activity, "You don't have permission to Transfer Electrician Points", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Report cards skip role checks; DealerReportActivity builds its own URL from the stored
        /// customer id and type.
        /// </summary>
        private void DealerReportCard_Click(object sender, EventArgs e)
        {

            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page2 = new Intent(Activity, typeof(DealerReportActivity));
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
        /// Opens ElectricianReportActivity, which reads only the stored customer id.
        /// </summary>
        private void ElectricianReportCard_Click(object sender, EventArgs e)
        {

            bool ch = CheckInternetConnection();
            if (ch == true)
            {
                Intent Page2 = new Intent(Activity, typeof(ElectricianReportActivity));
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
        /// Asks for confirmation before logging out: Yes starts LogoutActivity, and No only shows a
        /// short toast and leaves the user on the menu.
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
        /// Factory that stores text under the key msg in the fragment's argument bundle; Android
        /// keeps arguments across fragment re-creation, unlike constructor parameters.
        /// </summary>
        public static DealerMenuFragment newInstance(string text)
        {
            DealerMenuFragment fragment = new DealerMenuFragment();
            var args = new Bundle();
            args.PutString("msg", text);
            fragment.Arguments = args;
            return fragment;
        }
        /// <summary>
        /// Reads the current connection state from Plugin.Connectivity; the initial false is always
        /// overwritten by that value.
        /// </summary>
        private Boolean CheckInternetConnection()
        {
            bool status = false;
            status = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            return status;
        }

    }
}
