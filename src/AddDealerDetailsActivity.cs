/*
 * Collects a new dealer's details on a form and submits them to the web service. On creation it
 * binds the fields and loads district names into a spinner in the background. It also hooks a
 * check that runs when the first mobile number loses focus and disables or re-enables the add
 * button. Choosing a district looks up its numeric id through the service and stores it in
 * District_Id, which the save call later reads. Submitting repeats the duplicate-number check and
 * runs the save on a worker thread, then posts the result to the UI thread as a success dialog or
 * an error toast.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Nordalor.NordalorNewMBServices;

namespace Nordalor
{  
    [Activity(Label = "AddDealerDetailsActivity")]
    public class AddDealerDetailsActivity : Activity
    {
        /// <summary>
        /// One service client serves the district load, the district id lookup, both mobile-number
        /// checks and the save.
        /// </summary>
        NordalorNewWebServices myserves = new NordalorNewWebServices();
        
        ProgressBar pb;
        /// <summary>
        /// Set by spinner_ItemSelected from the service's lookup of the chosen district name. It
        /// stays 0 until a lookup completes and is reset to 0 after a successful save.
        /// </summary>
        long District_Id;
        EditText  CompanyNm, FullName, MobileNo1, MobileNo2, Address, City, Pincode, Aadhar, GST, Transport;
        /// <summary>
        /// Re-entry guard for AddDealer. It is 0 when idle and 1 while a submission runs, and goes
        /// back to 0 when that submission ends or throws, so taps made during a save do nothing.
        /// </summary>
        int butnCount;
        Spinner DistrictSpiner;
        Button Addbuttn;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.AddDealer_Prof);

            pb = FindViewById<ProgressBar>(Resource.Id.pbLoading);
            pb.Visibility = ViewStates.Invisible;

            DistrictSpiner = this.FindViewById<Spinner>(Resource.Id.districtId);
                    CompanyNm = FindViewById<EditText>(Resource.Id.etcompnyNm);
                    FullName = FindViewById<EditText>(Resource.Id.etFullNm);
                    MobileNo1 = FindViewById<EditText>(Resource.Id.etmobileno1);
                    MobileNo2 = FindViewById<EditText>(Resource.Id.etmobileno2);
                    Address = FindViewById<EditText>(Resource.Id.etaddress);
                    City = FindViewById<EditText>(Resource.Id.etcity);
                    Pincode = FindViewById<EditText>(Resource.Id.etpincode);
                    Aadhar = FindViewById<EditText>(Resource.Id.etaadhar);
                    GST = FindViewById<EditText>(Resource.Id.etgst);
                    Transport = FindViewById<EditText>(Resource.Id.ettransportNm);

            // LoadDistrictList is async void and is not awaited, so OnCreate goes on to wire the
            // mobile check and the button while the list is still being fetched.
            LoadDistrictList();
            CheckDealerMobileNoExisted();
            Addbuttn = FindViewById<Button>(Resource.Id.AddDealerBtn);
            Addbuttn.Click += AddDealerButtonClicked;
        }

        private void CheckDealerMobileNoExisted()
        {
            // The check runs only when the field loses focus, not on each keystroke. The service
            // call runs on a worker thread, and the await resumes on the UI thread, so the dialog
            // and button changes below run there.
            MobileNo1.FocusChange += async delegate (object sender, View.FocusChangeEventArgs e)
            {
                bool hasFocus = e.HasFocus;

                if (hasFocus == false)
                {
                    var info = await Task.Run(() => myserves.CheckMobileNumberValidation(MobileNo1.Text.Trim()));

                    // Only the exact reply "Yes" counts as an existing number. Any other reply,
                    // including an empty field's result, enables the button and colours it
                    // orange-red.
                    if (info == "Yes")
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(this);
                        alert.SetTitle("Warning!");
                        alert.SetMessage("Mobile Number already Existed");
                        // The button is disabled and greyed only when the user taps Ok, not when
                        // the warning first appears.
                        alert.SetPositiveButton("Ok", (senderAlert, args) =>
                        {
                            Addbuttn.Enabled = false;
                            Addbuttn.SetBackgroundColor(Android.Graphics.Color.Gray);
                            return;
                        });
                        Dialog dialog = alert.Create();
                        dialog.Show();
                        dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.LightPink));
             
                    }
                    else
                    {
                        Addbuttn.Enabled = true;
                        Addbuttn.SetBackgroundColor(Android.Graphics.Color.OrangeRed);
                    }
                }
            };
        }

        private async void AddDealerButtonClicked(object sender, EventArgs e)
        {
            // The progress bar starts Invisible in OnCreate and is set to Gone once the save
            // finishes.
            pb.Visibility = ViewStates.Visible;
            await AddDealer();
            pb.Visibility = ViewStates.Gone;
        }

        private async Task AddDealer()
        {
            await Task.Run(() =>
            {
                try
                {
                    // When butnCount is already 1, the whole body is skipped and the user sees no
                    // message.
                    if (butnCount == 0)
                    {
                        butnCount = 1;
                        // These are the keys ChangePasswordActivity writes after a login. When
                        // CustId is missing, Convert.ToInt64 of null gives 0.
                        ISharedPreferences preferences = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
                        var CustId = preferences.GetString("CustId", null);
                        var CustType = preferences.GetString("CustType", null);

                        // The number is checked again at submit time because the focus check may
                        // not have run. If it already exists, nothing is saved, no message is
                        // shown and only the guard is released.
                        var info = myserves.CheckMobileNumberValidation(MobileNo1.Text.Trim());

                        if (info != "Yes")
                        {


                            // The service returns the new dealer id. DealerValidation treats any
                            // value above 0 as success, so a returned 0 or negative id shows the
                            // error toast.
                            long DealrId = myserves.SaveDealer(District_Id,CompanyNm.Text,FullName.Text, MobileNo1.Text, MobileNo2.Text, 
                                                  Aadhar.Text, Address.Text, City.Text, GST.Text, Transport.Text, Pincode.Text,CustType,Convert.ToInt64(CustId));

                            DealerValidation(DealrId);

                        }
                        butnCount = 0;
                    };
                }
                catch (Exception) { butnCount = 0; DealerValidation(0); }
            });
          

        }

        private async void LoadDistrictList()
        {
            pb.Visibility = ViewStates.Visible;
            await LoadDistricts();
            pb.Visibility = ViewStates.Gone;
        }

        private async Task LoadDistricts()
        {
            await Task.Run(() =>
            {
                try
                {
                    // The district list is fetched and the adapter built on the worker thread. Any
                    // exception is swallowed and leaves the spinner empty, with no message.
                    ArrayAdapter adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleListItem1, myserves.LoadDistrictList());
                    SetDistricts(adapter);
                }
                catch (Exception) { }
            });
        }

        public void SetDistricts(ArrayAdapter adapter)
        {
            // Called from the Task.Run worker, so the adapter assignment is posted to the main
            // looper, where views may be touched. ItemSelected is attached only here, after the
            // adapter exists.
            Handler iHandler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                this.DistrictSpiner.Adapter = adapter;
                this.DistrictSpiner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
            });
            iHandler.Post(myRunnable);
        }

        public void DealerValidation(long DealerId)
        {
            // Runs the outcome on the UI thread because callers reach this from the worker thread.
            // The catch path passes 0 and so always ends in the toast.
            Handler handler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                if (DealerId > 0)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetTitle("Success");
                    alert.SetMessage("Dealer Added Successfully");
                    alert.SetPositiveButton("Ok", (senderAlert, args) =>
                    {
                        Addbuttn.Enabled = false;
                        // The form and the selected district id are cleared before navigating.
                        // ClearTop brings an existing MainMenuActivity in the task to the front
                        // and finishes the activities above it.
                        District_Id = 0;

                        CompanyNm.Text = "";
                        FullName.Text = "";
                        MobileNo1.Text = "";
                        MobileNo2.Text = "";
                        Address.Text = "";
                        City.Text = "";
                        Pincode.Text = "";
                        Aadhar.Text = "";
                        GST.Text = "";

                        Transport.Text = "";

                        var intent = new Intent(this, typeof(MainMenuActivity));
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);

                        return;
                    });
                    Dialog dialog = alert.Create();
                    dialog.Show();
                    dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.LightGreen));
                }

                else
                {

                    Toast.MakeText(this, "Dealer Adding Problem, Please contact Admin..", ToastLength.Long).Show();

                }

            });
            handler.Post(myRunnable);
        }

        async void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string selectedItem = spinner.GetItemAtPosition(e.Position).ToString();
            // The id is looked up by the displayed district name. District_Id holds the last
            // completed lookup, so a save started before this await returns uses the earlier
            // value.
            District_Id = Convert.ToInt64(await Task.Run(() => myserves.GetDistrictId(selectedItem)));
        }

    }
}
