// Stands in for an Android device (Xamarin.Android): launches the app's main activity, then reads device commands
// from standard input, one a line, and prints the screen after each. Argument: the device's storage folder.
using System;
using Android.Host;

namespace DeviceConsole
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var device = Device.Start(args.Length > 0 ? args[0] : null);
            Console.WriteLine(device.Screen);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "")
                    continue;
                Console.WriteLine($"> {line.Trim()}");
                Console.WriteLine(device.Run(line));
            }
            Environment.Exit(0);
        }
    }
}
