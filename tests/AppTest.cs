using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nordalor.Tests
{
    /// <summary>Starts the app on a new device (one at a time) and runs device commands on it.</summary>
    public abstract class AppTest
    {
        /// <summary>
        /// A device command that follows this dashboard link, which brings up the main menu from
        /// the dashboard web view.
        /// </summary>
        protected const string MenuLink = "link https://dashboard.example/Portal/MainMenu.aspx";
        protected Device Device;
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a fresh GUID
        /// directory and therefore no saved login, unless the test changes DataDir before calling
        /// StartApp.
        /// </summary>
        protected string DataDir = Path.Combine(Path.GetTempPath(), "nordalor-tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs once, before the first use of any test class, so the server is checked or started a
        /// single time per run.
        /// </summary>
        static AppTest() => StartServer();

        /// <summary>Starts the server stand-in from its build output when none answers, and stops it when the test run ends.</summary>
        static void StartServer([CallerFilePath] string here = null)
        {
            // If something already answers, it is reused and is neither started nor killed here.
            if (ServerAnswers()) return;
            var server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(Path.GetDirectoryName(here), "../stubs/NordalorServer/bin/Debug/net10.0/NordalorServer.dll") + "\"") { UseShellExecute = false });
            EventHandler stop = (sender, e) => { if (!server.HasExited) server.Kill(); };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // Polls up to 100 times, 300 ms apart (about 30 seconds), then carries on whether or
            // not the server came up.
            for (int i = 0; i < 100 && !ServerAnswers(); i++) Thread.Sleep(300);
        }

        static bool ServerAnswers()
        {
            // Any WebException, such as a refused connection or an error status, counts as not
            // answering; the address is fixed to the server's default URL.
            try { using (var client = new WebClient()) client.DownloadString("http://localhost:5080/"); return true; }
            catch (WebException) { return false; }
        }

        protected string StartApp()
        {
            // Calling this again with the same DataDir starts a new device over the same saved
            // data, which is how tests check what the app remembers.
            Device = new Device(typeof(StateDistrictActivity).Assembly, DataDir);
            return Device.Start();
        }

        protected string Run(params string[] commands)
        {
            string screen = null;
            // Only the screen returned by the last command is kept; with no commands the result is
            // null.
            foreach (var command in commands) screen = Device.Command(command);
            return screen;
        }

        /// <summary>Karnataka and Bengaluru Urban are selected when the screen opens.</summary>
        protected string LogIn(string mobile, string password)
        {
            StartApp();
            // The first click accepts the preselected state and district and moves on to the login
            // screen.
            return Run("click translateButton", "type etmobile " + mobile, "type etpassword " + password, "click Loginbtn");
        }

        protected string OpenMenu(string mobile, string password)
        {
            LogIn(mobile, password);
            return Run(MenuLink);
        }

        /// <summary>
        /// Rows of a dump are indented two spaces and start with the view's id name and a space, so
        /// "TransferDP" cannot match a row for a longer id; a missing row throws with the whole
        /// screen in the message.
        /// </summary>
        protected static string Line(string screen, string idName) =>
            screen.Split('\n').FirstOrDefault(l => l.StartsWith("  " + idName + " ")) ?? throw new Exception(idName + " is not on\n" + screen);
    }
}
