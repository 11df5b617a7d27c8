/*
 * Opens the main menu for each member type and checks the points shown, which tiles open and which
 * refuse for lack of a role. It also checks that a tile opened while the device's network is off
 * leads to the no-connection screen. The profile theory updates each member's address and
 * district, then reopens the tab to check that they were saved. Its values are derived from the
 * clock and from the current selection, so repeated runs against the same server still make a real
 * change.
 */
using Xunit;

namespace Nordalor.Tests
{
    /// <summary>The main menu of each member type, its tiles, the profile tab and the no-connection screen.</summary>
    public class MenuTests : AppTest
    {
        [Fact]
        public void DealerMenuShowsPointsAndGatesTilesByRoleAndConnection()
        {
            // This dealer is seeded with 100 DP and 40 EP; the star marks the selected Home tab.
            var screen = OpenMenu("9000000003", "mahesh12");
            Assert.StartsWith("MainMenuActivity", screen);
            Assert.Contains("tv_DealerPoints TextView \"100\"", screen);
            Assert.Contains("tv_ElectPoints TextView \"40\"", screen);
            Assert.Contains("navigation BottomNavigationView [*Home, Profile]", screen);
            // This dealer has neither the add-dealer nor the electrician-points transfer role, so
            // both tiles give a permission toast and stay on the menu.
            Assert.Contains("toast: You don't have permission to Add Dealer", Run("click AddDealer"));
            Assert.Contains("toast: You don't have permission to Transfer Electrician Points", Run("click TransferEP"));
            // With the network off, opening a tile goes to the no-connection screen instead.
            screen = Run("network off", "click SelectGift");
            Assert.StartsWith("NetConnectActivity", screen);
            Assert.Contains("tvNoConnection TextView \"No Internet Connection.", screen);
        }

        [Fact]
        public void DealerRolesOpenTheirTiles()
        {
            // This dealer lacks the add-dealer role but has the add-electrician one, so the two
            // tiles behave differently.
            OpenMenu("9000000002", "suresh12");
            Assert.Contains("toast: You don't have permission to Add Dealer", Run("click AddDealer"));
            Assert.StartsWith("AddElectricianDetailsActivity", Run("click AddElect"));
        }

        [Fact]
        public void ElectricianMenuShowsPoints()
        {
            var screen = OpenMenu("9100000001", "anil1234");
            Assert.Contains("tv_ElectPoints TextView \"800\"", screen);
            Assert.Contains("ElectSelectGift CardView", screen);
        }

        [Fact]
        public void RepMenuOpensItsTilesAndNeedsAConnection()
        {
            var screen = OpenMenu("9200000001", "prakash1");
            // The representative's menu shows a slider web view and has its own tile ids.
            Assert.Contains("webView1 WebView https://slides.example/ImageSliders.aspx", screen);
            Assert.StartsWith("AddDealerDetailsActivity", Run("click AddDealerCardView"));
            // "back" returns to the menu first, and the network stays off for all later commands
            // in this test.
            Assert.StartsWith("NetConnectActivity", Run("back", "network off", "click AddElectrCardView"));
            // Switching to Profile and back to Home while offline ends on the no-connection
            // screen.
            Assert.StartsWith("NetConnectActivity", Run("back", "click menu_profile", "click menu_home"));
        }

        /// <summary>
        /// Each row checks a field that differs by member type: a dealer sees his company name,
        /// while an electrician's company field and a representative's GST field are hidden.
        /// </summary>
        [Theory]
        [InlineData("9000000001", "ravi123", "Dealer :Ravi Kumar", "UPComp EditText \"Kumar Electricals\"")]
        [InlineData("9100000002", "vijay123", "Electrician :Vijay Naik", "UPComp EditText \"\" hint \"Company Name\" invisible")]
        [InlineData("9200000001", "prakash1", "Representative :Prakash Hegde", "UPgst EditText \"\" hint \"GST No\" invisible")]
        public void ProfileLoadsAndUpdates(string mobile, string password, string member, string field)
        {
            OpenMenu(mobile, password);
            var screen = Run("click menu_profile");
            Assert.Contains("Txtuser TextView \"" + member + "\"", screen);
            Assert.Contains(field, screen);
            // The mobile number is shown but cannot be edited.
            Assert.Contains("UPMob1 EditText \"" + mobile + "\" disabled", screen);
            // The address changes with the clock, so each run writes a value that differs from
            // what is stored.
            string address = "Door " + System.DateTime.Now.Ticks % 10000;
            bool mysuru = screen.Contains("*Mysuru");
            // The starred district is the current one; index 2 is chosen when Mysuru is selected
            // and index 1 otherwise, so the district changes on every run (Mysuru to Belagavi and
            // back).
            screen = Run("type UPadres " + address, "select UPdist " + (mysuru ? 2 : 1), "click btn_update");
            Assert.Contains("dialog: Success: Profile Updated Successfully [Ok]", screen);
            // Going Home and back to Profile reloads the tab, so the assertions read the saved
            // values.
            screen = Run("dialog Ok", "click menu_home", "click menu_profile");
            Assert.Contains("UPadres EditText \"" + address + "\"", screen);
            Assert.Contains(mysuru ? "*Belagavi" : "*Mysuru", screen);
        }
    }
}
