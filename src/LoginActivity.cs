/*
 * Signs a member in by mobile number and password. Forgot Password sends the trimmed number to
 * ChangePasswordActivity as extra "MembrId". Login shows the progress bar and calls the web
 * service on a pool thread with ids from the "StateDistrict" preferences. A positive customer id
 * is saved with the returned type in "Mycontacts" and opens ViewWebActivity; any other result or
 * exception gives one failure toast, posted through ShowToast.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nordalor.NordalorMBServices;

namespace Nordalor
{
    [Activity(Label = "LoginActivity")]
    public class LoginActivity : Activity
    {
        ProgressBar pb;
        EditText MobileNo, Password;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Login);
            pb = FindViewById<ProgressBar>(Resource.Id.pbLoading);
            pb.Visibility = ViewStates.Invisible;
            MobileNo = FindViewById<EditText>(Resource.Id.etmobile);
            Password = FindViewById<EditText>(Resource.Id.etpassword);
            FindViewById<Button>(Resource.Id.Loginbtn).Click += LoginButtonClicked;
            FindViewById<Button>(Resource.Id.ForgotPwdbtn).Click += ForgotPasswordClicked;
        }

        private bool IsValidMobile()
        {
            // Only the trimmed length is checked: ten characters that are not a number pass here,
            // then fail in Convert.ToInt64 inside Login and end in the login-failed toast.
            if (MobileNo.Text.Trim().Length == 10)
                return true;
            Toast.MakeText(this, "Please Enter 10 digits Mobile No", ToastLength.Long).Show();
            return false;
        }

        private void ForgotPasswordClicked(object sender, EventArgs e)
        {
            if (IsValidMobile())
            {
                var intent = new Intent(this, typeof(ChangePasswordActivity));
                intent.PutExtra("MembrId", MobileNo.Text.Trim());
                StartActivity(intent);
            }
        }

        private async void LoginButtonClicked(object sender, EventArgs e)
        {
            if (!IsValidMobile())
                return;
            pb.Visibility = ViewStates.Visible;
            await Login();
            // The continuation runs back on the UI thread, so the bar can be hidden here; Gone
            // also frees its layout space, unlike the Invisible set in OnCreate.
            pb.Visibility = ViewStates.Gone;
        }

        private async Task Login()
        {
            await Task.Run(() =>
            {
                try
                {
                    ISharedPreferences preferences = Application.Context.GetSharedPreferences("StateDistrict", FileCreationMode.Private);
                    // A missing id comes back null, and Convert.ToInt64 turns null into 0, so the
                    // service then gets 0 for it.
                    var StateId = preferences.GetString("StateId", null);
                    var DistrictId = preferences.GetString("DistrictId", null);

                    NordalorMBWebService myserve = new NordalorMBWebService();
                    string[] retornVal = myserve.CustomerLoginPassword(Convert.ToInt64(MobileNo.Text.Trim()), Password.Text, Convert.ToInt64(StateId), Convert.ToInt64(DistrictId));
                    // Index 0 is the customer id and index 1 the customer type; text that is not a
                    // number throws and lands in the catch below.
                    Int64 Custid = Convert.ToInt64(retornVal[0]);
                    if (Custid > 0)
                    {
                        ISharedPreferences preferences1 = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
                        ISharedPreferencesEditor editor = preferences1.Edit();
                        editor.PutString("CustId", Custid.ToString());
                        editor.PutString("CustType", retornVal[1]);
                        // The values are committed before the next screen starts, so
                        // MainMenuActivity later finds CustType and CustId.
                        editor.Commit();

                        StartActivity(new Intent(this, typeof(ViewWebActivity)));
                    }
                    else
                    {
                        ShowToast("Login Failed. Please check Mobile No and Password");
                    }
                }
                catch (Exception)
                {
                    ShowToast("Login Failed. Please check Mobile No and Password");
                }
            });
        }

        public void ShowToast(string text)
        {
            // Login's body runs on a pool thread and a toast must be shown from the main thread,
            // so the toast is posted to the main looper.
            Handler iHandler = new Handler(Looper.MainLooper);
            iHandler.Post(new Java.Lang.Runnable(() => Toast.MakeText(this, text, ToastLength.Long).Show()));
        }
    }
}
