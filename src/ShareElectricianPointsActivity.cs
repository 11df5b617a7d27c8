/*
 * Lets the signed-in dealer transfer electrician points (EP) to an electrician looked up by mobile
 * number. OnCreate awaits a server feature flag that shows or hides the transfer button, then
 * loads the dealer's EP and last transaction in the background. It wires a lookup that runs when
 * the mobile field loses focus, and a validator that enables the button only for a positive amount
 * within Act_EP once an electrician id is known. A butnCount flag set atomically lets one transfer
 * request start until a "No" result resets it.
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
    [Activity(Label = "ShareElectricianPointsActivity")]
    public class ShareElectricianPointsActivity : Activity
    {
        ProgressBar pb;
        TextView LastTransaction, ElectricianPoints, ElectricianName;
        EditText ElectricianMobile, TransferEP;
        Button Btn_TransferEP;

        /// <summary>
        /// SubElectrician_Id and DistrictId are 0 until a lookup succeeds, and go back to 0 after a
        /// failed lookup or a completed transfer. A value of 0 blocks both validation and sending.
        /// </summary>
        private long CurrentDealerId, SubElectrician_Id, DistrictId;
        /// <summary>
        /// The balance is set on the worker thread in LoadElectricianPoints. It stays 0 until that
        /// load completes, so early amounts all fail the limit check.
        /// </summary>
        private decimal Act_EP;

        /// <summary>
        /// A value of 0 means a transfer may start. TransferPoints sets it to 1, and
        /// PointsValidation resets it only on "No".
        /// </summary>
        int butnCount;
        NordalorNewMBServices.NordalorNewWebServices myserves = new NordalorNewMBServices.NordalorNewWebServices();
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ShareElectricianPoint);
            pb = FindViewById<ProgressBar>(Resource.Id.pbShareElect);
            pb.Visibility = ViewStates.Invisible;
            ISharedPreferences pref = global::Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustomerId = pref.GetString("CustId", null);
            CurrentDealerId = System.Convert.ToInt64(CustomerId);
            LastTransaction = FindViewById<TextView>(Resource.Id.LastTransactionElect);
            ElectricianPoints = FindViewById<TextView>(Resource.Id.CurrElectEPValue);
            ElectricianMobile = FindViewById<EditText>(Resource.Id.ElectricianMobile);
            ElectricianName = FindViewById<TextView>(Resource.Id.ElectricianName);
            TransferEP = FindViewById<EditText>(Resource.Id.TransferElectEP);
            Btn_TransferEP = FindViewById<Button>(Resource.Id.cmdShareElect);
            // Everything below waits for this call. Indexing [0] requires the service to return at
            // least one entry.
            APPFunctions[] APPFunctions = await Task.Run(() => myserves.LoadAppFunctions());
            if (APPFunctions[0].TransferEP == true)
            {
                Btn_TransferEP.Visibility = ViewStates.Visible;
            }
            else if (APPFunctions[0].TransferEP == false)
            {
                Btn_TransferEP.Visibility = ViewStates.Invisible;
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle("App Maintenance");
                alert.SetMessage("Transfer Points stopped due to App maintenance. \nSorry for the inconvenience we will be backup and running as fast as possible.");
                alert.SetPositiveButton("Close", (senderAlert, args) =>
                {
                    // Dismisses the dialog only. The screen stays open with the button hidden.
                    return;
                });
                Dialog dialog = alert.Create();
                dialog.Show();
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Plum));
            }
            Btn_TransferEP.Click += TransferPointsButtonClicked;
            // The button always starts disabled. Only EPTextBoxChangeValue enables it.
            Btn_TransferEP.Enabled = false;
            Btn_TransferEP.SetBackgroundColor(Color.Gray);

            // Runs unawaited, so typing can begin before the balance is known.
            LoadDealersEP();
            LoadElectricianDetails();
            TransferEP.TextChanged += EPTextBoxChangeValue;
        }
        private async void LoadDealersEP()
        {
            pb.Visibility = ViewStates.Visible;
            await LoadElectricianPoints();
            pb.Visibility = ViewStates.Gone;
        }
        private async Task LoadElectricianPoints()
        {
            await Task.Run(() =>
            {
                try
                {
                    // Both service calls run off the UI thread. If either throws, the catch is
                    // empty, ShowEP is not called, and Act_EP keeps its earlier value.
                    string LastTransacInfo=myserves.DealerToElectricianLastTransactionDetails(CurrentDealerId);
                    Act_EP = myserves.GetDealersEP(CurrentDealerId);
                    ShowEP(Act_EP, LastTransacInfo);

                }
                catch (Exception ex)
                {

                }
            });
        }
        public void ShowEP(decimal EP, string LastTranscMsg)
        {
            // Called from the worker thread, so the label changes are posted to the main looper.
            Handler mainRun = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                ElectricianPoints.Text = "Electrician Points: " + EP.ToString();
                LastTransaction.Text = "Last Transaction: " + LastTranscMsg;
            });
            mainRun.Post(myRunnable);
        }
        private void LoadElectricianDetails()
        {
            // The lookup fires when focus leaves the mobile field. The service call is made
            // synchronously on the UI thread.
            ElectricianMobile.FocusChange += (sender, e) =>
            {
                bool focused = e.HasFocus;
                if (!focused)
                {
                    // The raw text length must be exactly 10. Trim is applied only to the value
                    // sent to the service.
                    if (ElectricianMobile.Text.Length == 10)
                    {
                        Electrician[] ElectricianResult = myserves.GetElectricainDetails(ElectricianMobile.Text.Trim());
                        if (ElectricianResult.Length > 0)
                        {
                            // When several electricians match, the loop keeps the last one's name
                            // and ids.
                            foreach (var ElectInfo in ElectricianResult)
                            {
                                // A successful lookup does not enable the button by itself. The
                                // amount must be edited again to re-run validation.
                                ElectricianName.Text = ElectInfo.ElectName; SubElectrician_Id = ElectInfo.Elect_id;
                                DistrictId = ElectInfo.DistrictId;
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Electrician Not Found", ToastLength.Long).Show();
                            ElectricianName.Text = "Electrician Name :N/A"; SubElectrician_Id = 0; DistrictId = 0;
                            Btn_TransferEP.Enabled = false;
                            Btn_TransferEP.SetBackgroundColor(Color.Gray);
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Please Enter 10 Digits Mobile No", ToastLength.Long).Show();
                        ElectricianName.Text = "Electrician Name :N/A"; SubElectrician_Id = 0; DistrictId = 0;
                        Btn_TransferEP.Enabled = false;
                        Btn_TransferEP.SetBackgroundColor(Color.Gray);
                    }
                }
            };
        }
        /// <summary>
        /// Runs on each edit of the amount. An empty box disables the button. A positive amount
        /// with an electrician set is compared with Act_EP: with Act_EP=50, "30" enables the
        /// button, while "70" disables it and shows a toast.
        /// </summary>
        private void EPTextBoxChangeValue(object sender, Android.Text.TextChangedEventArgs e)
        {
            string TxtValue = e.Text.ToString();
            if (TxtValue != "")
            {
                // A lone "." is skipped because it cannot be converted. Other non-numeric text
                // throws here. Zero, or no electrician, leaves the button state unchanged.
                if (TxtValue != "." && System.Convert.ToDecimal(TxtValue) > 0 && SubElectrician_Id > 0)
                {
                    if (System.Convert.ToDecimal(TxtValue) > Act_EP)
                    {
                        Btn_TransferEP.Enabled = false;
                        Btn_TransferEP.SetBackgroundColor(Color.Gray);
                        Toast.MakeText(this, "Transfer EP shouldn't greater than Electrician Points", ToastLength.Long).Show();
                    }
                    else
                    {
                        Btn_TransferEP.Enabled = true;
                        Btn_TransferEP.SetBackgroundColor(Color.OrangeRed);
                    }
                }
            }
            else
            {
                Btn_TransferEP.Enabled = false;
                Btn_TransferEP.SetBackgroundColor(Color.Gray);
            }
        }
        private async void TransferPointsButtonClicked(object sender, EventArgs e)
        {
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
                    // Exchange returns the previous value, so a second tap during or after a
                    // request finds 1 and sends nothing. No electrician id also means nothing is
                    // sent.
                    if (SubElectrician_Id > 0 && Interlocked.Exchange(ref butnCount, 1) == 0)
                    {
                        decimal ValidEP = 0;
                        // An empty box sends 0.
                        if (TransferEP.Text != "")
                        {
                            ValidEP = System.Convert.ToDecimal(TransferEP.Text);
                        }
                        // The reply string decides the outcome: "Yes" shows success, "No" shows an
                        // error and re-arms the button, and any other value shows nothing and
                        // keeps butnCount at 1.
                        string key = myserves.ShareElectricainPoints(SubElectrician_Id, CurrentDealerId, Act_EP, ValidEP, ElectricianMobile.Text, DistrictId);
                        PointsValidation(key);
                    }
                }
                catch (Exception)
                {
                    // Parse and service failures are both reported as "No", which resets butnCount
                    // for a retry.
                    PointsValidation("No");
                }
            });
        }
        public void PointsValidation(string Result)
        {
            // Reached from the worker thread, so the result is shown through the main looper.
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
                        // On OK, the balance reloads and the form is cleared. The intent then
                        // returns to MainMenuActivity, and ClearTop closes the activities above it
                        // if it is already in the task.
                        LoadDealersEP();
                        Btn_TransferEP.Enabled = false;
                        Btn_TransferEP.SetBackgroundColor(Color.Gray);
                        ElectricianName.Text = "Electrician Name :N/A"; SubElectrician_Id = 0; DistrictId = 0;
                        ElectricianMobile.Text = "";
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
                    // Resetting the flag lets the next tap send again.
                    butnCount = 0;
                    Toast.MakeText(this, "Points Transfer Problem, Please contact Admin..", ToastLength.Long).Show();
                }
            });
            mainRun.Post(myRunnable);
        }
    }
}
