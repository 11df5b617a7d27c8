/*
 * Covers the app from its first screen: choosing state and district, logging in, resetting a
 * password, the dashboard's web view and exit dialog, and logout. Several tests call StartApp
 * again with the same DataDir to check what the app remembers across starts. A saved login goes
 * straight to the dashboard, while logout returns to the first screen. The forgot-password test
 * switches DataDir so that its final login cannot reuse the saved session.
 */
using Xunit;

namespace Nordalor.Tests
{
    /// <summary>State and district, login, forgot password, dashboard, logout.</summary>
    public class StartTests : AppTest
    {
        [Fact]
        public void StateAndDistrictGoOnToLogin()
        {
            // A fresh data directory starts on state selection, with Karnataka preselected.
            var screen = StartApp();
            Assert.StartsWith("StateDistrictActivity", screen);
            Assert.Contains("spinner1 Spinner [*Karnataka, Kerala, Tamil Nadu]", screen);
            // Picks the district at index 1 and continues to login.
            screen = Run("select spinner2 1", "click translateButton");
            Assert.StartsWith("LoginActivity", screen);
        }

        [Fact]
        public void StateOutsideServiceOrWithoutDistrictStaysOnTheScreen()
        {
            StartApp();
            // The state at index 2 gives a maintenance toast and hides the district spinner, and
            // continuing is refused.
            var screen = Run("select spinner1 2");
            Assert.Contains("toast: Sorry, This App is Undergoing Maintenance Right Now", screen);
            Assert.EndsWith("invisible", Line(screen, "spinner2").Trim());
            Assert.Contains("toast: Please Select State and District", Run("click translateButton"));
            // The state at index 1 has no districts, so the list is empty and hidden and the
            // screen does not move on.
            screen = Run("select spinner1 1", "click translateButton");
            Assert.Contains("spinner2 Spinner [] invisible", screen);
            Assert.Contains("toast: Please Select State and District", screen);
            Assert.StartsWith("StateDistrictActivity", screen);
        }

        [Fact]
        public void LoginOpensTheDashboardAndALaterStartGoesStraightThere()
        {
            var screen = LogIn("9000000001", "ravi123");
            Assert.StartsWith("ViewWebActivity", screen);
            Assert.Contains("webView1 WebView https://dashboard.example/Portal/Dashbrd.aspx?custmerid=1&Type=Dealer", screen);
            // A second start over the same data directory skips login and opens the dashboard.
            Assert.StartsWith("ViewWebActivity", StartApp());
        }

        [Fact]
        public void WrongPasswordOrShortMobileIsRefused()
        {
            var screen = LogIn("9000000001", "wrong");
            Assert.StartsWith("LoginActivity", screen);
            Assert.Contains("toast: Login Failed. Please check Mobile No and Password", screen);
            // A 5-digit mobile is refused before any login attempt, and the forgot-password button
            // checks the same rule.
            screen = Run("type etmobile 90000", "click Loginbtn");
            Assert.Contains("toast: Please Enter 10 digits Mobile No", screen);
            Assert.Contains("toast: Please Enter 10 digits Mobile No", Run("click ForgotPwdbtn"));
        }

        [Fact]
        public void ForgotPasswordSetsANewPasswordAndLogsIn()
        {
            StartApp();
            // Typing a new password for an unregistered mobile ends in the failure toast.
            var screen = Run("click translateButton", "type etmobile 9100000099", "click ForgotPwdbtn", "type etnewpword abcd", "click ChangePwdbtn");
            Assert.Contains("toast: Some thing Wrong Happend. Please Try Again Latter", screen);
            StartApp();
            screen = Run("click translateButton", "type etmobile 9100000003", "click ForgotPwdbtn");
            Assert.StartsWith("ChangePasswordActivity", screen);
            // A three-letter password is refused by the length check.
            Assert.Contains("toast: Password should be 4 or 6 letters", Run("type etnewpword abc", "click ChangePwdbtn"));
            // "back" keeps the app on the change-password screen.
            Assert.StartsWith("ChangePasswordActivity", Run("back"));
            // A different password on each run makes the change a real one.
            string password = "k" + System.DateTime.Now.Ticks % 100000;
            screen = Run("type etnewpword " + password, "click ChangePwdbtn");
            // A successful change opens the dashboard for member 7 as an electrician.
            Assert.Contains("custmerid=7&Type=Electrician", screen);
            // A new data directory drops the saved login, so the next LogIn must use the new
            // password.
            DataDir += "-again";
            Assert.StartsWith("ViewWebActivity", LogIn("9100000003", password));
        }

        [Fact]
        public void DashboardKeepsItsLinksOpensTheMenuAndAsksBeforeExit()
        {
            LogIn("9100000001", "anil1234");
            // Other dashboard links open in the same web view, and "back" returns to the dashboard
            // page.
            var screen = Run("link https://dashboard.example/Portal/Offers.aspx");
            Assert.Contains("webView1 WebView https://dashboard.example/Portal/Offers.aspx", screen);
            Assert.Contains("Dashbrd.aspx", Run("back"));
            // At the dashboard root, "back" asks before exiting, and No cancels with a toast.
            screen = Run("back");
            Assert.Contains("dialog: Exit Notification: Are you sure you want to exit? [Yes] [No]", screen);
            Assert.Contains("toast: Cancelled!", Run("dialog No"));
            // Yes closes the app, leaving no activity.
            Assert.StartsWith("(no activity)", Run("back", "dialog Yes"));
            // Exiting keeps the login, so a restart opens the dashboard, and the menu link still
            // works.
            Assert.StartsWith("ViewWebActivity", StartApp());
            Assert.StartsWith("MainMenuActivity", Run(MenuLink));
        }

        [Fact]
        public void LogoutForgetsTheMemberAndHisRoles()
        {
            OpenMenu("9000000001", "ravi123");
            var screen = Run("click Logout");
            Assert.Contains("dialog: Logout Notification: Are you sure you want to Logout? [Yes] [No]", screen);
            screen = Run("dialog Yes");
            Assert.StartsWith("LoginActivity", screen);
            // Logging in as the dealer without the add-dealer role shows the refusal, which proves
            // the previous member's roles were not kept.
            Run("type etmobile 9000000003", "type etpassword mahesh12", "click Loginbtn", MenuLink);
            Assert.Contains("toast: You don't have permission to Add Dealer", Run("click AddDealer"));
            Run("click Logout", "dialog Yes");
            // After logout, a restart begins at state selection again.
            Assert.StartsWith("StateDistrictActivity", StartApp());
        }
    }
}
