using System;
using System.IO;
using System.Linq;
using Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nordalor.Tests
{
    /// <summary>Starts the app on a new device (one at a time) and runs device commands on it.</summary>
    public abstract class AppTest
    {
        protected const string MenuLink = "link http://dashboard.example/Portal/MainMenu.aspx";
        protected Device Device;
        protected string DataDir = Path.Combine(Path.GetTempPath(), "nordalor-tests", Guid.NewGuid().ToString("N"));

        protected string StartApp()
        {
            Device = new Device(typeof(StateDistrictActivity).Assembly, DataDir);
            return Device.Start();
        }

        protected string Run(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands) screen = Device.Command(command);
            return screen;
        }

        /// <summary>Karnataka and Bengaluru Urban are selected when the screen opens.</summary>
        protected string LogIn(string mobile, string password)
        {
            StartApp();
            return Run("click translateButton", "type etmobile " + mobile, "type etpassword " + password, "click Loginbtn");
        }

        protected string OpenMenu(string mobile, string password)
        {
            LogIn(mobile, password);
            return Run(MenuLink);
        }

        protected static string Line(string screen, string idName) =>
            screen.Split('\n').FirstOrDefault(l => l.StartsWith("  " + idName + " ")) ?? throw new Exception(idName + " is not on\n" + screen);
    }
}
