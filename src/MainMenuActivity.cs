/*
 * Builds the main menu from the member type saved at login. For a dealer, OnCreate first loads the
 * dealer's role flags from the web service on a pool thread into the "DealerRoles" preferences.
 * Only then does it wire the bottom navigation and show the Home fragment for the member type. The
 * Profile tab shows the profile fragment.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Nordalor.NordalorNewMBServices;

namespace Nordalor
{
    /// <summary>Home (the menu of the member's type) and Profile, switched by bottom navigation.</summary>
    [Activity(Label = "MainMenuActivity")]
    public class MainMenuActivity : AppCompatActivity
    {
        string CustType;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.MainMenu);

            ISharedPreferences prefs = Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            CustType = prefs.GetString("CustType", null);
            // The comparison is exact and case-sensitive; while the roles load, the layout is
            // shown with no fragment in its content frame.
            if (CustType == "Dealer")
                await Task.Run(() => SaveDealerRoles(Convert.ToInt64(prefs.GetString("CustId", null))));

            var navigation = FindViewById<BottomNavigationView>(Resource.Id.navigation);
            navigation.InflateMenu(Resource.Menu.navigation);
            navigation.NavigationItemSelected += (sender, e) => LoadFragment(e.Item.ItemId);
            LoadFragment(Resource.Id.menu_home);
        }

        private void SaveDealerRoles(long DealerId)
        {
            ISharedPreferencesEditor editor = Application.Context.GetSharedPreferences("DealerRoles", FileCreationMode.Private).Edit();
            // The file is emptied first. Each role returned overwrites the same four keys, so the
            // last one wins; an empty result leaves no keys, so readers get their defaults.
            editor.Clear();
            foreach (DealerRoles role in new NordalorNewWebServices().LoadDealerRoles(DealerId))
            {
                editor.PutBoolean("CreateDealer", role.CreateDealer);
                editor.PutBoolean("CreateElectrician", role.CreateElectrician);
                editor.PutBoolean("ShareDealerPoints", role.ShareDealerPoints);
                editor.PutBoolean("ShareElectPoints", role.ShareElectPoints);
            }
            editor.Commit();
        }

        private void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;
            if (id == Resource.Id.menu_profile)
                fragment = ProfileFragment.newInstance("Profile");
            else if (CustType == "Dealer")
                fragment = DealerMenuFragment.newInstance("Home");
            else if (CustType == "Electrician")
                fragment = ElectricianMenuFragment.newInstance("Home");
            else if (CustType == "Representative")
                fragment = RepMenuFragment.newInstance("Home");
            // A null or unknown CustType builds no Home fragment, so the content frame keeps what
            // it showed before.
            if (fragment != null)
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment).Commit();
        }
    }
}
