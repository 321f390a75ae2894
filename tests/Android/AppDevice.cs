using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Android.Host;
using Tests.Server;

namespace Tests.AndroidApp
{
    /// <summary>
    /// The app on the stand-in device in this process (one app per process: each Start restarts it).
    /// </summary>
    public static class AppDevice
    {
        private static readonly string StorageFolder = Path.Combine(Path.GetTempPath(), "taxi-tests-" + Guid.NewGuid().ToString("N"));

        public static Device Start()
        {
            return Device.Start(StorageFolder);
        }

        /// <summary>
        /// Restarts the app and logs in with the phone and the code the server printed; returns the
        /// device showing the pickup address screen that follows the login.
        /// </summary>
        public static Device LogIn(DispatchServerFixture server, string phone)
        {
            var device = Start();
            device.WaitFor("phoneNumber:");
            device.Run($"type phoneNumber {phone}");
            device.Run("tap enterButton");
            device.WaitFor("== LoginSmsActivationActivity");
            device.Run($"type smsCode {server.SmsCode("+" + phone)}");
            device.Run("tap enterButton");
            device.WaitFor("== SetAddressActivity");
            return device;
        }
    }

    /// <summary>
    /// README's device console in its own process, on its own storage folder.
    /// </summary>
    public sealed class DeviceProcess : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        private int _seen;

        public DeviceProcess(string storageFolder)
        {
            var bin = AppContext.BaseDirectory;
            var configuration = new DirectoryInfo(bin).Parent.Name;
            var dll = Path.GetFullPath(Path.Combine(bin, "../../../../stubs/Android/Device/bin", configuration, "net10.0/Device.dll"));
            if (!File.Exists(dll))
                throw new FileNotFoundException("The device console is built with the solution (dotnet build TaxiClient.slnx).", dll);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(dll);
            start.ArgumentList.Add(storageFolder);
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, args) =>
            {
                lock (_output)
                {
                    _output.AppendLine(args.Data);
                }
            };
            _process.BeginOutputReadLine();
        }

        public void Run(string command)
        {
            _process.StandardInput.WriteLine(command);
        }

        /// <summary>
        /// Waits for the text in what the device printed since the last match, asking for the screen
        /// twice a second; TimeoutException with that output otherwise.
        /// </summary>
        public string WaitFor(string text, double seconds = 20)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); ; Thread.Sleep(500))
            {
                lock (_output)
                {
                    var output = _output.ToString();
                    var index = output.IndexOf(text, _seen, StringComparison.Ordinal);
                    if (index >= 0)
                    {
                        _seen = index + text.Length;
                        return output.Substring(index);
                    }
                    if (DateTime.UtcNow > end)
                        throw new TimeoutException($"\"{text}\" did not show; the device printed:\n{output.Substring(_seen)}");
                }
                Run("show");
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.Dispose();
        }
    }
}
