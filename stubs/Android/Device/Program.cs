// The device program (Android stand-in): mono Device.exe APP.dll [DATA_DIR] starts the app's launcher
// activity, then runs one command a line from standard input and prints the screen after each.
using System;
using System.Reflection;

static class Program
{
    static void Main(string[] args)
    {
        var device = new Android.Device(Assembly.LoadFrom(args[0]), args.Length > 1 ? args[1] : "device-data");
        Console.WriteLine(device.Start());
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim() != "") Console.WriteLine(device.Command(line.Trim()));
    }
}
