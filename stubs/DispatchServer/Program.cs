// Stands in for the dispatch server: the console where it runs and the dispatcher types commands.
using System;

namespace DispatchServer
{
    public static class Program
    {
        /// <summary>
        /// Options: --store-version X.Y.Z, the app version the update check reports as the store's.
        /// </summary>
        public static void Main(string[] args)
        {
            var index = Array.IndexOf(args, "--store-version");
            var storeVersion = index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
            using (var host = new DispatchHost(Console.Out, storeVersion))
            {
                host.Start();
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "exit")
                {
                    host.Execute(line);
                }
            }
        }
    }
}
