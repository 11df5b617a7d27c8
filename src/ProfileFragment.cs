/*
 * Shows and edits the signed-in member's profile inside a support-library fragment. OnCreateView
 * reads the member id and type from the "Mycontacts" preferences and binds the form views. It then
 * starts two async loads: the district list, whose task is kept in DistrictsLoaded, and the
 * profile for the member type, which waits on that task before choosing a spinner position.
 * Service calls run through Task.Run, and their results reach the views either by awaiting back on
 * the UI thread or by posting to the main looper. The update button sends the fields plus
 * District_Id to the service and shows a success dialog for a positive status.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.App;
using Plugin.Connectivity;
using Android.Graphics.Drawables;
using Plugin.Connectivity.Abstractions;


namespace Nordalor
{
 public class ProfileFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Web service proxy shared by the district lookups, the profile loads and the update.
        /// </summary>
        private Nordalor.NordalorNewMBServices.NordalorNewWebServices myserves = new Nordalor.NordalorNewMBServices.NordalorNewWebServices();
        long MemberId;

        EditText CompanyNm, FullName, MobileNo1, MobileNo2, Address, City, Pincode, Aadhar, GST, Transport;
        TextView MemberName;

        ProgressBar pb;
        Button Updtbtn;

        String MemberType;

        Spinner District;
        /// <summary>
        /// District id sent by UpdateProfile; it is set from the loaded profile and replaced
        /// whenever the spinner reports a selection.
        /// </summary>
        long District_Id;
        /// <summary>
        /// DistrictPosition awaits this task, so it must be assigned before any profile branch
        /// reaches that call; awaiting a null task would throw.
        /// </summary>
        Task DistrictsLoaded;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.profile_layout, container, false);

            //For Local Data Retrivals
            Android.Content.ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("Mycontacts", Android.Content.FileCreationMode.Private);
            String MID = preferences.GetString("CustId", null);
            String MType = preferences.GetString("CustType", null);
            // Convert.ToInt64 turns a missing (null) id into 0, and a non-numeric string throws a
            // FormatException here.
            MemberId = Convert.ToInt64(MID);
            // LoadProfiles only fetches data for "Dealer", "Representative" and "Electrician"; any
            // other value, null included, leaves the form as inflated.
            MemberType = MType;

            pb = v.FindViewById<ProgressBar>(Resource.Id.progress_bar);
            pb.Visibility = ViewStates.Invisible;

            //Assingning Edit Texts and Buttons
            MemberName = v.FindViewById<TextView>(Resource.Id.Txtuser);
            CompanyNm = v.FindViewById<EditText>(Resource.Id.UPComp);
            FullName = v.FindViewById<EditText>(Resource.Id.UPFullnm);
            MobileNo1 = v.FindViewById<EditText>(Resource.Id.UPMob1);
            MobileNo2 = v.FindViewById<EditText>(Resource.Id.UPMob2);
            Address = v.FindViewById<EditText>(Resource.Id.UPadres);
            City = v.FindViewById<EditText>(Resource.Id.UPCity);
            District = v.FindViewById<Spinner>(Resource.Id.UPdist);
            Pincode = v.FindViewById<EditText>(Resource.Id.UPpinco);
            Aadhar = v.FindViewById<EditText>(Resource.Id.Upadhr);
            GST = v.FindViewById<EditText>(Resource.Id.UPgst);
            Transport = v.FindViewById<EditText>(Resource.Id.UPtrans);

            Updtbtn = v.FindViewById<Button>(Resource.Id.btn_update);
            Updtbtn.Click += UpdateProfileButtonClicked;

            //Loading Function For District
            LoadDistrictList();
           
            //Loading Function For Profile
            LoadProfiles();

            // Both loads have started before the view is returned; LoadDistrictList sets
            // DistrictsLoaded before its first await yields, which is why it is called ahead of
            // LoadProfiles.
            return v;
        }


        //Binding Spinners with data

        async void LoadDistrictList()
        {
            pb.Visibility = ViewStates.Visible;
            // The assignment runs before the await, so DistrictsLoaded is set as soon as
            // LoadDistricts returns its task; the bar is hidden when the worker ends, which can be
            // before the posted adapter reaches the spinner.
            await (DistrictsLoaded = LoadDistricts());
            pb.Visibility = ViewStates.Gone;
        }

        async Task LoadDistricts()
        {
            await Task.Run(() =>
            {
                try
                {
                    // The list is fetched and the adapter built on a worker thread; if either
                    // throws, the exception is caught, no adapter is set and DistrictPosition then
                    // finds nothing to search.
                    var adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItem1, myserves.LoadDistrictList());

                    SetDistricts(adapter);
                }
                catch (Exception a)
                {

                }

            });
        }


        public void SetDistricts(ArrayAdapter adapter)
        {
            // Views may only be changed on the UI thread, so the adapter and the selection handler
            // are posted to the main looper instead of being set from the worker.
            var mainLoop = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            mainLoop.Post(new Java.Lang.Runnable(() =>
            {
                District.Adapter = adapter;

                District.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
            }));
        }

        async void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            // The item text is the district name, which is all the service needs to find the id.
            string selectedItem = spinner.GetItemAtPosition(e.Position).ToString();

            //Getting District ID from myserves methods
            District_Id = Convert.ToInt64(await Task.Run(() => myserves.GetDistrictId(selectedItem)));

        }

        /// <summary>
        /// The spinner lists district names, so the member's district is the name that the service
        /// turns into the member's district id; it is looked for once the district list is set.
        /// </summary>
        async Task<int> DistrictPosition(long DistrictId)
        {
            await DistrictsLoaded;
            // Walks positions 0 to Count-1, asking the service for each name's id until one equals
            // DistrictId; with a match at position 2 it makes three calls and returns 2. No match,
            // or no adapter (count 0), gives FirstOrDefault's default of 0, the first entry.
            return await Task.Run(() => Enumerable.Range(0, District.Adapter?.Count ?? 0).FirstOrDefault(i => myserves.GetDistrictId(District.GetItemAtPosition(i).ToString()) == DistrictId));
        }

        /// <summary>
        /// The profile call runs off the UI thread; the fields are filled back on it.
        /// </summary>
        async void LoadProfiles()
        {
            // The three branches differ in the service call, the label prefix and which fields are
            // shown; only the Dealer branch fills CompanyNm and GST and clears Transport.
            if (MemberType == "Dealer")
            {
                NordalorNewMBServices.DealerProfile[] Dealerdata;
                Dealerdata = await Task.Run(() => myserves.LoadDealerProfile(MemberId));
                
                // Each returned profile overwrites the same views, so with several the last one
                // stays shown, and an empty array leaves the form unchanged.
                foreach (NordalorNewMBServices.DealerProfile profile in Dealerdata)
                {
                    // The primary mobile number is shown but not editable, and UpdateProfile does
                    // not send it.
                    MobileNo1.Enabled = false;
                    MemberName.Text = "Dealer :" + profile.Fullname;
                    CompanyNm.Text = profile.CompanyNm;
                    FullName.Text = profile.Fullname;
                    MobileNo1.Text = profile.Mobile1;
                    MobileNo2.Text = profile.Mobile2;
                    Address.Text = profile.Address;
                    City.Text = profile.City;
                    Pincode.Text = profile.Pincode;
                    Aadhar.Text = profile.Aadhar;
                    GST.Text = profile.GST;
                    Transport.Text = "";

                    
                    // The member's district id is kept for the update and shown once the district
                    // list is set.
                    District_Id = profile.DistrictId;
                    // This resumes on the UI thread after the district task ends, so SetSelection
                    // runs there; the selection can in turn reach spinner_ItemSelected, which
                    // looks the id up again by name.
                    District.SetSelection(await DistrictPosition(District_Id));

                }
            }
            if (MemberType == "Representative")
            {
                NordalorNewMBServices.RepresentiveProfile[] Repdata;

                Repdata = await Task.Run(() => myserves.LoadRepProfile(MemberId));
                
                foreach (NordalorNewMBServices.RepresentiveProfile profile in Repdata)
                {
                    MobileNo1.Enabled = false;
                    MemberName.Text = "Representative :" + profile.Fullname;
                    FullName.Text = profile.Fullname;
                    MobileNo1.Text = profile.Mobile1;
                    MobileNo2.Text = profile.Mobile2;
                    Address.Text = profile.Address;
                    City.Text = profile.City;
                    Pincode.Text = profile.Pincode;
                    Aadhar.Text = profile.Aadhar;

                    // Invisible keeps the space these views take in the layout, and UpdateProfile
                    // still sends their text.
                    GST.Visibility = ViewStates.Invisible;
                    Transport.Visibility = ViewStates.Invisible;
                    CompanyNm.Visibility = ViewStates.Invisible;

                    District_Id = profile.DistrictId;
                    District.SetSelection(await DistrictPosition(District_Id));
                }
            }
            // Same as the Representative branch apart from the service call and the label prefix.
            if (MemberType == "Electrician")
            {
                NordalorNewMBServices.ElectricianProfile[] Electricdata;

                Electricdata = await Task.Run(() => myserves.LoadElectricianProfile(MemberId));
                
                foreach (NordalorNewMBServices.ElectricianProfile profile in Electricdata)
                {
                    MobileNo1.Enabled = false;
                    MemberName.Text = "Electrician :" + profile.Fullname;
                    FullName.Text = profile.Fullname;
                    MobileNo1.Text = profile.Mobile1;
                    MobileNo2.Text = profile.Mobile2;
                    Address.Text = profile.Address;
                    City.Text = profile.City;
                    Pincode.Text = profile.Pincode;
                    Aadhar.Text = profile.Aadhar;

                    GST.Visibility = ViewStates.Invisible;
                    Transport.Visibility = ViewStates.Invisible;
                    CompanyNm.Visibility = ViewStates.Invisible;

                    District_Id = profile.DistrictId;
                    District.SetSelection(await DistrictPosition(District_Id));

                }
            }

        }

        private async void UpdateProfileButtonClicked(object sender, EventArgs e)
        {
            // The bar stays visible until the update task ends, which also happens when the
            // service call throws, since that exception is caught inside the task.
            pb.Visibility = ViewStates.Visible;
            await UpdateProfile();
            pb.Visibility = ViewStates.Gone;
        }

        async Task UpdateProfile()
        {
            await Task.Run(() =>
            {
                try
                {
                    //For Local Data Retrivals
                    Android.Content.ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("Mycontacts", Android.Content.FileCreationMode.Private);
                    // Id and type are read again from preferences instead of from MemberId and
                    // MemberType, so the update uses whatever is stored at click time.
                    String MID = preferences.GetString("CustId", null);
                    String MType = preferences.GetString("CustType", null);
                    
                    // Field text is read on a worker thread here, with the selected district id.
                    long status = myserves.UpdateMembersProfile(Convert.ToInt64(MID), CompanyNm.Text, FullName.Text, MobileNo2.Text, Aadhar.Text, Address.Text, City.Text, GST.Text, Pincode.Text, Transport.Text, District_Id.ToString(), MType);

                    // The status is passed on whatever its value; an exception above skips this
                    // call, so no dialog appears.
                    ProfileValidation(status);
                }
                catch (Exception a)
                {

                }
            });

        }


        public void ProfileValidation(long ID)
        {
            var mainLoop = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            mainLoop.Post(new Java.Lang.Runnable(() =>
            {
                // Only a positive status shows the dialog; zero or a negative value shows nothing.
                if (ID > 0)
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity);
                    alert.SetTitle("Success");
                    alert.SetMessage("Profile Updated Successfully");
                    alert.SetPositiveButton("Ok", (senderAlert, args) => { });
                    Dialog dialog = alert.Create();
                    dialog.Show();
                    dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.LightGreen));
                }
            }));
        }
        public static ProfileFragment newInstance(string text)
        {
            var fragment = new ProfileFragment();
            var bundle = new Bundle();
            // Stores the text under the key "msg" in the fragment's arguments bundle.
            bundle.PutString("msg", text);
            fragment.Arguments = bundle;
            return fragment;
        }

 
    }

}
