/*
 * Lets the signed-in dealer move dealer points (DP) and electrician points (EP) to a sub dealer
 * found by mobile number. OnCreate waits for a server feature flag that decides whether the
 * transfer button is shown. It then loads the current balances and last transaction in the
 * background and wires the mobile lookup and the two amount validators. The button is enabled only
 * from the amount text handlers, and only once a sub dealer id has been resolved. The cached
 * balances Act_DP and Act_EP are both checked locally and sent with the transfer. The butnCount
 * flag lets only one transfer request start until a failure resets it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services.Description;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nordalor.NordalorNewMBServices;

namespace Nordalor
{
    [Activity(Label = "ShareDealerPointsActivity")]
    public class ShareDealerPointsActivity : Activity
    {
        ProgressBar pb;
        TextView LastTransaction, DealerPoints, ElectricianPoints, SubDealerName;
        EditText SubDealerMobile, TransferDP, TransferEP;
        Button Btn_Transfer;

        /// <summary>
        /// SubDealer_Id and DistrictId stay 0 until a mobile lookup succeeds. They go back to 0
        /// after a failed lookup or after the success dialog. A value of 0 means no recipient is
        /// chosen.
        /// </summary>
        private long CurrentDealerId, SubDealer_Id, DistrictId;
        /// <summary>
        /// These balances are written by the worker thread in LoadDealerPoints and read by the text
        /// handlers. Both stay 0 until that load finishes, so any positive amount typed before then
        /// fails the limit check.
        /// </summary>
        private decimal Act_DP, Act_EP;

        /// <summary>
        /// A value of 0 lets a transfer start. TransferPoints sets it to 1 atomically, and only a
        /// "No" result puts it back to 0. The success path leaves it at 1.
        /// </summary>
        int butnCount;
        NordalorNewMBServices.NordalorNewWebServices myserves = new NordalorNewMBServices.NordalorNewWebServices();
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ShareDealerPoints);
            pb = FindViewById<ProgressBar>(Resource.Id.pbShareDealer);
            pb.Visibility = ViewStates.Invisible;
            ISharedPreferences pref = global::Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustomerId = pref.GetString("CustId", null);
            CurrentDealerId = System.Convert.ToInt64(CustomerId);
            LastTransaction = FindViewById<TextView>(Resource.Id.LastTransaction);
            DealerPoints = FindViewById<TextView>(Resource.Id.CurrDPValue);
            ElectricianPoints = FindViewById<TextView>(Resource.Id.CurrEPValue);
            SubDealerMobile = FindViewById<EditText>(Resource.Id.SubdealerMobile);
            SubDealerName = FindViewById<TextView>(Resource.Id.SubdealerName);
            TransferDP = FindViewById<EditText>(Resource.Id.TransferDP);
            TransferEP = FindViewById<EditText>(Resource.Id.TransferEPValue);
            Btn_Transfer = FindViewById<Button>(Resource.Id.cmdShareDealer);
            // This await means everything below, including the click handler, balance load and
            // text listeners, is attached only after the flags arrive. Indexing [0] requires the
            // service to return at least one entry.
            APPFunctions[] APPFunctions = await Task.Run(() => myserves.LoadAppFunctions());
            if (APPFunctions[0].TransferDP == true)
            {
                Btn_Transfer.Visibility = ViewStates.Visible;
            }
            else if (APPFunctions[0].TransferDP == false)
            {
                Btn_Transfer.Visibility = ViewStates.Invisible;
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle("App Maintenance");
                alert.SetMessage("Transfer Points stopped due to App maintenance. \nSorry for the inconvenience we will be backup and running as fast as possible.");
                alert.SetPositiveButton("Close", (senderAlert, args) =>
                {
                    // The Close button only dismisses the dialog. The activity stays open with the
                    // transfer button hidden.
                    return;
                });
                Dialog dialog = alert.Create();
                dialog.Show();
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Plum));
            }
            Btn_Transfer.Click += TransferPointsButtonClicked;
            // The button starts disabled and gray whatever the flag says. Only
            // DPTextBoxChangeValue and EPTextBoxChangeValue turn it on.
            Btn_Transfer.Enabled = false;
            Btn_Transfer.SetBackgroundColor(Color.Gray);

            // Not awaited, so the balances may still be loading while the user types.
            LoadDealersDP_EP();
            LoadSubDealerDetails();

            TransferDP.TextChanged += DPTextBoxChangeValue;
            TransferEP.TextChanged += EPTextBoxChangeValue;
        }
        private async void LoadDealersDP_EP()
        {
            pb.Visibility = ViewStates.Visible;
            await LoadDealerPoints();
            pb.Visibility = ViewStates.Gone;
        }
        private async Task LoadDealerPoints()
        {
            await Task.Run(() =>
            {
                try
                {
                    // Both service calls run on the worker thread. If either throws, ShowDPEP is
                    // skipped, the labels keep their layout text, and Act_DP and Act_EP keep their
                    // previous values (0 on first load).
                    string LastTransacInfo = myserves.DealerToDealerLastTransactionDetails(CurrentDealerId);
                    decimal[] Points = myserves.GetDealerElectricianPoints(CurrentDealerId);
                    // Index 0 holds the dealer points and index 1 the electrician points, as this
                    // code uses them.
                    Act_DP = Points[0];
                    Act_EP = Points[1];
                    ShowDPEP(Act_DP, Act_EP, LastTransacInfo);

                }
                catch (Exception ex)
                {

                }
            });
        }
        public void ShowDPEP(decimal DP, decimal EP, string LastTranscMsg)
        {
            // ShowDPEP is called from the worker thread, so the label updates are posted to the
            // main looper.
            Handler mainRun = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                DealerPoints.Text = "Dealer Points: " + DP.ToString();
                ElectricianPoints.Text = "Electrician Points: " + EP.ToString();
                LastTransaction.Text = "Last Transaction: " + LastTranscMsg;
            });
            mainRun.Post(myRunnable);
        }
        private void LoadSubDealerDetails()
        {
            // The lookup runs when the mobile field loses focus, not on each keystroke. The
            // service call runs synchronously on the UI thread.
            SubDealerMobile.FocusChange += (sender, e) =>
            {
                bool focused = e.HasFocus;
                if (!focused)
                {
                    // The length check counts the raw text, and Trim is applied only when sending.
                    // A 10-character entry with a leading space passes here but is sent as 9
                    // characters.
                    if (SubDealerMobile.Text.Length == 10)
                    {
                        Dealers[] DealerResult = myserves.LoadSubDealer(SubDealerMobile.Text.Trim(), CurrentDealerId);
                        if (DealerResult.Length > 0)
                        {
                            // If several dealers match, the loop leaves the name and ids of the
                            // last one.
                            foreach (var SubDealer in DealerResult)
                            {
                                // A successful lookup does not enable the button. The user has to
                                // edit an amount afterwards for a text handler to re-check it.
                                SubDealerName.Text = SubDealer.DealerName;SubDealer_Id = SubDealer.Dealr_id;
                                DistrictId = SubDealer.DistrictId;
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Dealer Not Found", ToastLength.Long).Show();
                            SubDealerName.Text = "Sub Dealer Name :N/A"; SubDealer_Id = 0; DistrictId = 0;
                            Btn_Transfer.Enabled = false;
                            Btn_Transfer.SetBackgroundColor(Color.Gray);
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Please Enter 10 Digits Mobile No", ToastLength.Long).Show();
                        SubDealerName.Text = "Sub Dealer Name :N/A"; SubDealer_Id = 0; DistrictId = 0;
                        Btn_Transfer.Enabled = false;
                        Btn_Transfer.SetBackgroundColor(Color.Gray);
                    }
                }
            };
        }
        /// <summary>
        /// Runs on every edit of the DP box. An empty box disables the button. Otherwise a positive
        /// amount with a recipient set is compared with Act_DP, and the EP box must also be empty,
        /// "." or within Act_EP. With Act_DP=100 and Act_EP=50: DP "80" with EP "" enables the
        /// button; DP "120" disables it and shows a toast; DP "80" with EP "60" leaves it
        /// unchanged.
        /// </summary>
        private void DPTextBoxChangeValue(object sender, Android.Text.TextChangedEventArgs e)
        {
            string TxtValue = e.Text.ToString();
            if (TxtValue != "")
            {
                // A lone "." is excluded because Convert.ToDecimal cannot parse it. Other
                // non-numeric text throws here. A zero amount or a missing recipient leaves the
                // button as it was.
                if (TxtValue != "." && System.Convert.ToDecimal(TxtValue) > 0 && SubDealer_Id > 0)
                {
                    if (System.Convert.ToDecimal(TxtValue) > Act_DP)
                    {
                        Btn_Transfer.Enabled = false;
                        Btn_Transfer.SetBackgroundColor(Color.Gray);
                        Toast.MakeText(this, "Transfer DP shouldn't greater than Dealer Points", ToastLength.Long).Show();
                    }
                    else if (TransferEP.Text == "" || TransferEP.Text == "." || System.Convert.ToDecimal(TransferEP.Text) <= Act_EP)
                    {
                        Btn_Transfer.Enabled = true;
                        Btn_Transfer.SetBackgroundColor(Color.OrangeRed);
                    }
                }
            }
            else
            {
                Btn_Transfer.Enabled = false;
                Btn_Transfer.SetBackgroundColor(Color.Gray);
            }
        }
        /// <summary>
        /// Mirror of DPTextBoxChangeValue with the roles swapped: the EP amount is limited by
        /// Act_EP, and the DP box must be empty, "." or within Act_DP.
        /// </summary>
        private void EPTextBoxChangeValue(object sender, Android.Text.TextChangedEventArgs e)
        {
            string TxtValue = e.Text.ToString();
            if (TxtValue != "")
            {
                if (TxtValue != "." && System.Convert.ToDecimal(TxtValue) > 0 && SubDealer_Id > 0)
                {
                    if (System.Convert.ToDecimal(TxtValue) > Act_EP)
                    {
                        Btn_Transfer.Enabled = false;
                        Btn_Transfer.SetBackgroundColor(Color.Gray);
                        Toast.MakeText(this, "Transfer EP shouldn't greater than Electrician Points", ToastLength.Long).Show();
                    }
                    else if (TransferDP.Text == "" || TransferDP.Text == "." || System.Convert.ToDecimal(TransferDP.Text) <= Act_DP)
                    {
                        Btn_Transfer.Enabled = true;
                        Btn_Transfer.SetBackgroundColor(Color.OrangeRed);
                    }
                }
            }
            else
            {
                Btn_Transfer.Enabled = false;
                Btn_Transfer.SetBackgroundColor(Color.Gray);
            }
        }
        private async void TransferPointsButtonClicked(object sender, EventArgs e)
        {
            // The progress bar is shown for the whole request, including taps that send nothing
            // because the flag is already set.
            pb.Visibility = ViewStates.Visible;
            await TransferPoints();
            pb.Visibility = ViewStates.Gone;
        }
        private async Task TransferPoints()
        {
            await Task.Run(() =>
            {
                try
                {
                    // Interlocked.Exchange returns the old value, so only the first tap since the
                    // last reset passes. Later taps, even while a request is still running, find 1
                    // and do nothing. With no recipient, nothing is sent and no message appears.
                    if (SubDealer_Id > 0 && Interlocked.Exchange(ref butnCount, 1) == 0)
                    {
                        decimal ValidDP = 0, ValidEP = 0;
                        // An empty box sends 0 for that kind of points, so a transfer can carry
                        // only DP or only EP.
                        if (TransferDP.Text != "")
                        {
                            ValidDP = System.Convert.ToDecimal(TransferDP.Text);
                        }
                        if(TransferEP.Text!="")
                        {
                            ValidEP = System.Convert.ToDecimal(TransferEP.Text);
                        }
                        // The server receives the pre-transfer balances with the amounts, district
                        // and mobile. Its reply selects the outcome: "Yes" shows success, "No"
                        // shows an error, and any other string shows nothing and leaves butnCount
                        // at 1.
                        string key = myserves.ShareDealerPoints(SubDealer_Id, CurrentDealerId, Act_DP, Act_EP, ValidDP, ValidEP, DistrictId, SubDealerMobile.Text);
                        PointsValidation(key);
                    }
                }
                catch (Exception)
                {
                    // Any exception in the parse or the call is reported as "No", which also
                    // clears butnCount so the user can try again.
                    PointsValidation("No");
                }
            });
        }
        public void PointsValidation(string Result)
        {
            // Reached from the worker thread, so the dialog or toast is posted to the main thread.
            Handler mainRun = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                if (Result == "Yes")
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    alert.SetTitle("Success");
                    alert.SetMessage("Points Transfered Successfully");
                    alert.SetPositiveButton("Ok", (senderAlert, args) =>
                    {
                        // On OK, the balances reload and the form is cleared before navigating.
                        // With ClearTop, if MainMenuActivity is already in the task, the
                        // activities above it, this one included, are closed.
                        LoadDealersDP_EP();
                        Btn_Transfer.Enabled = false;
                        Btn_Transfer.SetBackgroundColor(Color.Gray);
                        SubDealerName.Text = "Sub Dealer Name :N/A"; SubDealer_Id = 0; DistrictId = 0;
                        SubDealerMobile.Text = "";
                        TransferDP.Text = "";
                        TransferEP.Text = "";
                        var intent = new Intent(this, typeof(MainMenuActivity));
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);

                    });
                    Dialog dialog = alert.Create();
                    dialog.Show();
                    dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.LightGreen));
                }
                else if (Result == "No")
                {
                    // Clearing the flag lets the next button tap start another transfer.
                    butnCount = 0;
                    Toast.MakeText(this, "Points Transfer Problem, Please contact Admin..", ToastLength.Long).Show();
                }

            });
            mainRun.Post(myRunnable);
        }
    }
}
