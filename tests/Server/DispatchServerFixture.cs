using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using DispatchServer;
using Xunit;

namespace Tests.Server
{
    /// <summary>
    /// The stand-in dispatch server (ws 127.0.0.1:17005, technical service 127.0.0.1:80), started once
    /// for every test class in the "server" collection. Use it as:
    /// <code>
    /// [Collection("server")]
    /// public class MyTests
    /// {
    ///     public MyTests(DispatchServerFixture server) { ... server.SmsCode("+79001112233") ...
    ///         server.Execute("take 1") ... server.Printed ... }
    /// }
    /// </code>
    /// The app reaches it as taxi-server.example / tech.example (through /etc/hosts). Its state lives
    /// for the whole test run, so give each test its own phone number.
    /// </summary>
    public sealed class DispatchServerFixture : IDisposable
    {
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _output;

        public DispatchHost Host { get; }

        public DispatchServerFixture()
        {
            _output = TextWriter.Synchronized(_log);
            Host = new DispatchHost(_output);
            Host.Start();
        }

        /// <summary>
        /// Everything the server printed so far, as on its console.
        /// </summary>
        public string Printed
        {
            get
            {
                lock (_output)
                {
                    return _log.ToString();
                }
            }
        }

        /// <summary>
        /// Runs one dispatcher command line, as typed on the server's console ("take 3", "close 3 Driver").
        /// </summary>
        public void Execute(string commandLine)
        {
            Host.Execute(commandLine);
        }

        /// <summary>
        /// The last printed line matching the pattern, waiting up to five seconds; null if none.
        /// </summary>
        public Match WaitPrinted(string pattern, int milliseconds = 5000)
        {
            for (var waited = 0; ; waited += 50)
            {
                var match = Regex.Matches(Printed, pattern).Cast<Match>().LastOrDefault();
                if (match != null || waited >= milliseconds)
                {
                    return match;
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The last SMS code printed for the phone (digits with a leading +, as the server prints it).
        /// </summary>
        public string SmsCode(string phone)
        {
            return WaitPrinted($@"SMS to {Regex.Escape(phone)}: (\d+)")?.Groups[1].Value;
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<DispatchServerFixture>
    {
    }
}
