/*
 * Sets a new password for a member and then logs them in with it. The member id comes from the
 * "MembrId" intent extra. A password of at least four characters after trimming goes to the
 * service, and on success the login call uses it with the state and district ids stored in the
 * "StateDistrict" preferences. A positive customer id from that login is saved with the customer
 * type to "Mycontacts" before ViewWebActivity opens. Failures show a long toast posted to the UI
 * thread, and the back button is ignored.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using System.Threading.Tasks;
using Nordalor.NordalorMBServices;


namespace Nordalor
{
    [Activity( Label = "ChangePasswordActivity")]
    public class ChangePasswordActivity : Activity
    {
       ProgressBar pb;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);          
            // Create your application here
            SetContentView(Resource.Layout.Changepwd);
            pb = FindViewById<ProgressBar>(Resource.Id.pbLoading);
            pb.Visibility = ViewStates.Invisible;
            Button ChangePwdButn = FindViewById<Button>(Resource.Id.ChangePwdbtn);            
            ChangePwdButn.Click += ChangePasswordButtonClicked;
        }

        private async void ChangePasswordButtonClicked(object sender, EventArgs e)
        {
            pb.Visibility = ViewStates.Visible;
            await ChangePassword();
            pb.Visibility = ViewStates.Gone;
        }

        private async Task ChangePassword()
        {
            await Task.Run(() =>
            {
                EditText NewpwordEt = FindViewById<EditText>(Resource.Id.etnewpword);
                string Updatepword = NewpwordEt.Text.Trim();

                // A missing extra becomes an empty string before the conversion to a member id.
                string memberID = Intent.GetStringExtra("MembrId") ?? string.Empty;

                long Memberid = Convert.ToInt64(memberID);

                // Only a minimum length is checked. For example, "abcd" passes, "abc" shows the
                // toast, and there is no upper limit.
                if(Updatepword.Length >= 4)
                    {
                    NordalorMBWebService myserves = new NordalorMBWebService();
                    try
                    {

                        bool retVal = myserves.UpdateForgotPassword(Memberid, Updatepword);

                        if (retVal == true)
                        {

                            ISharedPreferences preferences = Application.Context.GetSharedPreferences("StateDistrict", FileCreationMode.Private);
                            var StateId = preferences.GetString("StateId", null);
                            var DistrictId = preferences.GetString("DistrictId", null);

                            // The reply is read by position: element 0 is the customer id as text
                            // and element 1 is the customer type. Missing state or district
                            // preferences convert to 0.
                            System.Collections.Generic.List<String> retornVal = myserves.CustomerLoginPassword(Memberid, Updatepword, Convert.ToInt64(StateId), Convert.ToInt64(DistrictId)).ToList();
                            Int64 Custid = Convert.ToInt64(retornVal[0]);
                            String CustomerType = retornVal[1];
                            // A customer id of 0 or less means the login after the update failed,
                            // so nothing is stored.
                            if (Custid > 0)
                            {
                                // The add-dealer and add-electrician screens read these two keys
                                // as the logged-in customer.
                                ISharedPreferences preferences1 = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preferences1.Edit();
                                editor.PutString("CustId", Custid.ToString());
                                editor.PutString("CustType", CustomerType);
                                editor.Commit();

                                var DashboardPage = new Intent(this, typeof(ViewWebActivity));
                                StartActivity(DashboardPage);
                            }
                            else
                            {
                                ShowToast("Some thing Wrong Happend. Please Try Again Latter ");
                            }

                        }
                        else
                        {
                            ShowToast("Some thing Wrong Happend. Please Try Again Latter ");
                        }
                    }
                    catch(Exception) { ShowToast("Some thing Wrong Happend. Please Try Again Latter "); }
                }                   
                else
                {
                    ShowToast("Password should be 4 or 6 letters");
                }
            });

        }

        /// <summary>
        /// Posted to the main looper because callers run on the Task.Run worker. The default false
        /// gives a long toast.
        /// </summary>
        public void ShowToast(string text, bool IsLengthShort = false)
        {
            Handler iHandler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                ToastLength retval = IsLengthShort ? ToastLength.Short : ToastLength.Long;
                Toast.MakeText(this, text, retval).Show();
            });
            iHandler.Post(myRunnable);
        }

        /// <summary>
        /// Returning without calling the base method ignores the back button, so the screen can
        /// only be left by completing the change.
        /// </summary>
        public override void OnBackPressed()
        {
            return;
        }
    }
}
