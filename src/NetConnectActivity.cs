using Android.App;
using Android.OS;

namespace Nordalor
{
    /// <summary>Tells the member that there is no internet connection.</summary>
    [Activity(Label = "NetConnectActivity")]
    public class NetConnectActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NetConnect);
        }
    }
}
