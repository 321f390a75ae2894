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
            // The screen goes to standard output; what the app itself prints goes to standard error, as to a device's log.
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            var device = Device.Start(args.Length > 0 ? args[0] : null);
            screen.WriteLine(device.Screen);
            screen.Flush();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "")
                    continue;
                screen.WriteLine($"> {line.Trim()}");
                screen.WriteLine(device.Run(line));
                screen.Flush();
            }
            Environment.Exit(0);
        }
    }
}
