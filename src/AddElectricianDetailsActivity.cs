/*
 * Collects a new electrician's details and submits them to the web service, along with the dealer
 * who referred them. On creation it reads the logged-in customer's id and type from the
 * "Mycontacts" preferences, and for a "Dealer" it hides the reference-dealer fields. Focus-loss
 * handlers look up the reference dealer by a 10-character mobile number and check whether the
 * electrician's mobile number already exists, enabling or disabling the add button. Spinner
 * selection sets District_Id. Submission saves on a worker thread with the reference dealer id,
 * member type and current customer id, then posts success or failure back to the UI thread.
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
    [Activity(Label = "AddElectricianDetailsActivity")]
    public class AddElectricianDetailsActivity: Activity
    {
        NordalorNewWebServices myserves = new NordalorNewWebServices();
        /// <summary>
        /// Holds the customer type from preferences. It is compared with "Dealer" to hide the
        /// reference fields and is passed to SaveElectrician.
        /// </summary>
        private string MemberType = "";
        ProgressBar pb;
        /// <summary>
        /// Ref_DealerId is 0 until the reference lookup finds a dealer. It goes back to 0 when a
        /// lookup finds none or the number is not 10 characters long.
        /// </summary>
        long District_Id, Ref_DealerId;
        /// <summary>
        /// The logged-in customer's id. Convert.ToInt64 yields 0 when the CustId preference is
        /// missing.
        /// </summary>
        long CurrentDealerId;
        EditText RefDelMobile, FullName, MobileNo1, MobileNo2, Address, City, Pincode, Aadhar;
        TextView RefDealName;
        /// <summary>
        /// Re-entry guard for AddElectrician: 0 when idle, 1 while a submission is running.
        /// </summary>
        int butnCount;
        Spinner DistrictSpiner;
        Button AddElctbuttn;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.Addelectrician_Prof);
            pb = FindViewById<ProgressBar>(Resource.Id.pbLoading);
            pb.Visibility = ViewStates.Invisible;

            RefDelMobile = FindViewById<EditText>(Resource.Id.etrefdealrmobile);
            RefDealName = FindViewById<TextView>(Resource.Id.tvrefDealerNm);

            DistrictSpiner = this.FindViewById<Spinner>(Resource.Id.districtId);
            FullName = FindViewById<EditText>(Resource.Id.etFullNm);
            MobileNo1 = FindViewById<EditText>(Resource.Id.etmobileno1);
            MobileNo2 = FindViewById<EditText>(Resource.Id.etmobileno2);
            Address = FindViewById<EditText>(Resource.Id.etaddress);
            City = FindViewById<EditText>(Resource.Id.etcity);
            Pincode = FindViewById<EditText>(Resource.Id.etpincode);
            Aadhar = FindViewById<EditText>(Resource.Id.etaadhar);
            var inputLayout = FindViewById<TextInputLayout>(Resource.Id.rfDelLayout);

            ISharedPreferences preferences = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            var CustId = preferences.GetString("CustId", null);
            var CustomerType = preferences.GetString("CustType", null);
            CurrentDealerId = Convert.ToInt64(CustId);
            MemberType = CustomerType;
            // For a dealer, the three reference views are made Invisible rather than Gone, so they
            // keep their layout space. Their focus handler is still attached below.
            if (MemberType == "Dealer")
            {
                RefDelMobile.Visibility = ViewStates.Invisible;
                RefDealName.Visibility = ViewStates.Invisible;
                inputLayout.Visibility = ViewStates.Invisible;
            }


            LoadDistrictList();
            CheckElectricianMobileNoExisted();
            GetReferenceDealerDetails();
            AddElctbuttn = FindViewById<Button>(Resource.Id.AddElectricianBtn);
            AddElctbuttn.Click += AddElectricianButtonClicked;
        }


        private void GetReferenceDealerDetails()
        {
            RefDelMobile.FocusChange += async delegate (object sender, View.FocusChangeEventArgs e)
            {
                bool hasFocus = e.HasFocus;

                if (hasFocus == false)
                {
                    // Only the length is checked, not the characters. For example, 9 digits shows
                    // the toast, sets the name to N/A and clears Ref_DealerId.
                    if (RefDelMobile.Text.Length == 10)
                    {
                        // The text is sent untrimmed here, while the mobile-number check trims its
                        // input.
                        var infos = await Task.Run(() => myserves.GetAutoCompleteDealerData(RefDelMobile.Text));

                        // When several dealers match, the loop overwrites the name and id each
                        // time, so the last match wins.
                        if (infos.Length > 0)
                        {
                            foreach (var dealer in infos)
                            {
                                RefDealName.Text = "Ref Dealer Name: " + dealer.DealerName;
                                Ref_DealerId = dealer.Dealr_id;
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Dealer Not Found", ToastLength.Long).Show();
                            RefDealName.Text = "Ref Dealer Name:N/A";
                            Ref_DealerId = 0;
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Please Enter 10 digits Mobile No", ToastLength.Long).Show();
                        RefDealName.Text = "Ref Dealer Name:N/A";
                        Ref_DealerId = 0;

                    }
                }
            };
        }

        private void CheckElectricianMobileNoExisted()
        {
            MobileNo1.FocusChange += async delegate (object sender, View.FocusChangeEventArgs e)
            {
                bool hasFocus = e.HasFocus;

                if (hasFocus == false)
                {
                    // Runs on losing focus. The service call runs on a worker thread, and the
                    // await returns to the UI thread for the dialog and button changes.
                    var info = await Task.Run(() => myserves.CheckMobileNumberValidation(MobileNo1.Text.Trim()));

                    // Only the exact reply "Yes" is treated as a duplicate. Any other reply
                    // enables the button and colours it orange-red.
                    if (info == "Yes")
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(this);
                        alert.SetTitle("Warning!");
                        alert.SetMessage("Mobile Number already Existed");
                        // The button is disabled and greyed only after the user taps Ok on the
                        // warning.
                        alert.SetPositiveButton("Ok", (senderAlert, args) =>
                        {
                            AddElctbuttn.Enabled = false;
                            AddElctbuttn.SetBackgroundColor(Android.Graphics.Color.Gray);
                            return;
                        });
                        Dialog dialog = alert.Create();
                        dialog.Show();
                        dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.LightPink));

                    }
                    else
                    {
                        AddElctbuttn.Enabled = true;
                        AddElctbuttn.SetBackgroundColor(Android.Graphics.Color.OrangeRed);
                    }
                }
            };
        }

        private async void LoadDistrictList()
        {
            // The progress bar starts Invisible in OnCreate and is set to Gone after the districts
            // load.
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
                    // Fetches on the worker thread. Any failure is swallowed and leaves the
                    // spinner empty, with no message.
                    ArrayAdapter adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleListItem1, myserves.LoadDistrictList());
                    SetDistricts(adapter);
                }
                catch (Exception) { }
            });
        }

        public void SetDistricts(ArrayAdapter adapter)
        {
            // Posted to the main looper because it is called from the Task.Run worker.
            // ItemSelected is attached only after the adapter is set.
            Handler iHandler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                this.DistrictSpiner.Adapter = adapter;
                this.DistrictSpiner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
            });
            iHandler.Post(myRunnable);
        }

        async void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string selectedItem = spinner.GetItemAtPosition(e.Position).ToString();
            // The district name text is resolved to its id. A save that starts before this await
            // finishes uses the previous District_Id.
            District_Id = Convert.ToInt64(await Task.Run(() => myserves.GetDistrictId(selectedItem)));
        }

        private async void AddElectricianButtonClicked(object sender, EventArgs e)
        {
            pb.Visibility = ViewStates.Visible;
            await AddElectrician();
            pb.Visibility = ViewStates.Gone;
        }

        private async Task AddElectrician()
        {
            await Task.Run(() =>
            {
                try
                {
                    // While butnCount is 1, further taps pass through without saving or showing
                    // anything.
                    if (butnCount == 0)
                    {
                        butnCount = 1;
                        string mob1 = MobileNo1.Text.Trim();
                        // With an empty mobile number, nothing is saved and no message is shown.
                        // The guard is simply released.
                        if (mob1 != "" && mob1 != null)
                        {
                            var info = myserves.CheckMobileNumberValidation(MobileNo1.Text.Trim());

                            // The duplicate check is repeated at submit time. An existing number
                            // skips the save silently.
                            if (info != "Yes")
                            {
                                // The company name is always sent as "". Ref_DealerId is 0 when no
                                // reference dealer was found or the fields were hidden for a
                                // dealer.
                                long ElectricianId = myserves.SaveElectrician(District_Id, "", FullName.Text, MobileNo1.Text, MobileNo2.Text,
                                                               Aadhar.Text, Address.Text, City.Text, Pincode.Text, Ref_DealerId, MemberType,CurrentDealerId);

                                ElectricianValidation(ElectricianId);

                            }
                        }
                        butnCount = 0;
                       

                    };
                }
                catch (Exception) { butnCount = 0; ElectricianValidation(0); }
            });


        }

        /// <summary>
        /// Marshals the outcome to the UI thread. A value above 0 is success, and the catch path's
        /// 0 always shows the toast. Unlike the dealer screen, success leaves the form fields as
        /// they are.
        /// </summary>
        public void ElectricianValidation(long ElectId)
        {
            Handler handler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                if (ElectId > 0)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetTitle("Success");
                    alert.SetMessage("Electrician Added Successfully");
                    alert.SetPositiveButton("Ok", (senderAlert, args) =>
                    {
                        AddElctbuttn.Enabled = false;                      

                        var intent = new Intent(this, typeof(MainMenuActivity));
                        // ClearTop returns to an existing MainMenuActivity in the task and
                        // finishes the activities above it, including this one.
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

                    Toast.MakeText(this, "Electrician Adding Problem, Please contact Admin..", ToastLength.Long).Show();

                }

            });
            handler.Post(myRunnable);
        }

    }
}
