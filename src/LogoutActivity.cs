using Android.App;
using Android.Content;
using Android.OS;

namespace Nordalor
{
    /// <summary>Forgets the member and the dealer roles, and opens the login screen on a cleared stack.</summary>
    [Activity(Label = "LogoutActivity")]
    public class LogoutActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private).Edit().Clear().Commit();
            Application.Context.GetSharedPreferences("DealerRoles", FileCreationMode.Private).Edit().Clear().Commit();

            var intent = new Intent(this, typeof(LoginActivity));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
        }
    }
}
