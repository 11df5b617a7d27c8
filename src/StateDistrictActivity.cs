/*
 * Lets a user with no stored customer id pick a state and then a district from lists fetched
 * through the web service, then saves both ids and opens the login screen. OnCreate either sends
 * an already known customer to the web dashboard, or fills the state spinner and wires the
 * handlers. The selection handlers look up ids on background tasks and keep them in the State_Id
 * and District_Id fields, which the button's save step later reads. The district row only becomes
 * visible once the chosen state returns districts.
 */
using System;
using System.Linq;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Content;
using Nordalor.NordalorMBServices;
using System.Threading.Tasks;

namespace Nordalor
{
    [Activity(Label = "StateDistrictActivity", MainLauncher = true)]
    public class StateDistrictActivity : Activity   
    {
        NordalorMBWebService myservs = new NordalorMBWebService();
        ProgressBar pb;
        Spinner Spiner2;
        TextView txt;
        /// <summary>
        /// Set by the selection handlers; zero means no usable choice, and saving needs both ids
        /// above zero.
        /// </summary>
        long State_Id;
        long District_Id;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.StateDistrict);

            ISharedPreferences prefs = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustomerId = prefs.GetString("CustId", null);

            // An empty or missing customer id shows the picker; any stored id skips straight to
            // the dashboard activity.
            if (CustomerId == "" || CustomerId == null)
            {
                // The progress bar and the district controls start hidden; the district row is
                // shown only after a state yields districts.
                pb = FindViewById<ProgressBar>(Resource.Id.progressBarCircle);
                pb.Visibility = Android.Views.ViewStates.Invisible;
                Spiner2 = FindViewById<Spinner>(Resource.Id.spinner2);
                Spiner2.Visibility = Android.Views.ViewStates.Invisible;
                txt = FindViewById<TextView>(Resource.Id.textView2);
                txt.Visibility = Android.Views.ViewStates.Invisible;

                var spinner = FindViewById<Spinner>(Resource.Id.spinner1);
                // The state list is fetched off the UI thread, and the adapter is built once the
                // await resumes.
                var adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, await Task.Run(() => myservs.GetStateList()));
                spinner.Adapter = adapter;
                spinner.ItemSelected += spinner_ItemSelected;

                var button = FindViewById<Button>(Resource.Id.translateButton);
                button.Click += translateButtonClicked;
            }
            else
            {
                Intent intent = new Intent(this, typeof(ViewWebActivity));
                StartActivity(intent);
            }



        }

        private async void spinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;

            string statename = spinner.GetItemAtPosition(e.Position).ToString();
            State_Id = Convert.ToInt64(await Task.Run(() => myservs.GetStateId(statename)));

            // Only state ids 0, 1 and 2 load districts; any other id clears the district choice,
            // hides the district row and shows the maintenance toast.
            if (State_Id == 0 || State_Id == 1 || State_Id == 2)
            {
                var adapter2 = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, await Task.Run(() => myservs.GetDistrictList(State_Id)));
                Spiner2.Adapter = adapter2;
                Spiner2.ItemSelected += spinner2_ItemSelected;

                if (adapter2.Count > 0)
                {

                    Spiner2.Visibility = Android.Views.ViewStates.Visible;
                    txt.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    // Resetting to zero keeps a district from an earlier state from passing the
                    // save check.
                    District_Id = 0;
                    Spiner2.Visibility = Android.Views.ViewStates.Invisible;
                    txt.Visibility = Android.Views.ViewStates.Invisible;
                }

            }
            else
            {
                District_Id = 0;
                Spiner2.Visibility = Android.Views.ViewStates.Invisible;
                txt.Visibility = Android.Views.ViewStates.Invisible;
                Toast.MakeText(this, "Sorry, This App is Undergoing Maintenance Right Now", ToastLength.Long).Show();
            }
        }

        private async void spinner2_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;

            string districtname = spinner.GetItemAtPosition(e.Position).ToString();
            // Looks the id up by the displayed name; SaveStateDistrict reads this field later.
            District_Id = Convert.ToInt64(await Task.Run(() => myservs.GetDistrictId(districtname)));
        }

        async void translateButtonClicked(object sender, EventArgs e)
        {
            // Stays visible while the background save runs, then is set to Gone so it takes no
            // layout space.
            pb.Visibility = Android.Views.ViewStates.Visible;


            await SaveStateDistrict();
            pb.Visibility = Android.Views.ViewStates.Gone;
        }

        private async Task SaveStateDistrict()
        {
            await Task.Run(() =>
            {
                try
                {
                    // Both ids must be positive; for example state 1 with district 0 only shows
                    // the prompt toast and saves nothing.
                    if (State_Id > 0 && District_Id > 0)
                    {
                        //save this id choice
                        ISharedPreferences prefs = Application.Context.GetSharedPreferences("StateDistrict", FileCreationMode.Private);
                        ISharedPreferencesEditor editor = prefs.Edit();
                        // Ids are stored as strings in a preferences file separate from the
                        // customer data.
                        editor.PutString("StateId", State_Id.ToString());
                        editor.PutString("DistrictId", District_Id.ToString());
                        editor.Commit();

                        StartActivity(new Intent(Application.Context, typeof(LoginActivity)));
                    }
                    else
                    {
                        ShowToast("Please Select State and District", false);
                    }
                }
                catch (Exception) { }
            });

        }

        /// <summary>
        /// Posts the toast to the main looper, because SaveStateDistrict calls it from a worker
        /// thread, where showing a toast directly is not allowed.
        /// </summary>
        public void ShowToast(string text, bool IsLengthShort = false)
        {
            var mainLooper = new Handler(Looper.MainLooper);

            var myRunnable = new Java.Lang.Runnable(()=> 
            {
                var length = IsLengthShort ? ToastLength.Short : ToastLength.Long;
                Toast.MakeText(this, text, length).Show();
            });
            mainLooper.Post(myRunnable);
        }
    }
}
