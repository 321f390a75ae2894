/*
 * Drives the Android app by typing device console commands and checking the text it prints,
 * against the dispatch server fixture of the "server" collection. Tests that go through AppDevice
 * share one app and one storage folder for the whole process, so what one test stores, such as the
 * chosen language, is seen by the next. Tests that need a clean first start or their own lifetime
 * use a DeviceProcess on a new folder. Each test logs in with its own phone number, so a ban or a
 * login for one does not touch another. Changes to the shared server, such as a stopped host or a
 * store version, are undone in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tests.Server;
using Xunit;

namespace Tests.AndroidApp
{
    /// <summary>
    /// The app's start, login, language, main screen, address, options, crash report and update check,
    /// on the stand-in device against the stand-in server.
    /// </summary>
    [Collection("server")]
    public class AppTests
    {
        /// <summary>
        /// Shared across the "server" collection, so anything a test changes on it stays for the
        /// tests after it unless the test undoes it.
        /// </summary>
        private readonly DispatchServerFixture _server;

        public AppTests(DispatchServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Each call gives a new empty folder, so a DeviceProcess started on it has no stored phone
        /// or language and opens at login.
        /// </summary>
        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "taxi-tests-" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void Start_StaysOnConnectingWhileServerIsDown_ThenShowsLogin()
        {
            // Stopped before the device starts, so its first connection fails and the start screen
            // must show its connecting progress; stopped records whether finally still has to
            // start the host.
            _server.Host.Stop();
            var stopped = true;
            try
            {
                using (var device = new DeviceProcess(NewFolder()))
                {
                    device.WaitFor("== StartActivity");
                    device.WaitFor("progress: Осуществляется соединение с сервером");
                    // Started while the device is still waiting, so reaching the phone field shows
                    // that the app connected once the server came back.
                    _server.Host.Start();
                    stopped = false;
                    device.WaitFor("phoneNumber:");
                }
            }
            finally
            {
                // True only if the test failed before the host was restarted; starting it here
                // keeps the server up for later tests.
                if (stopped)
                    _server.Host.Start();
                // The app in this process lost its connection too: it reconnects within 5 s.
                System.Threading.Thread.Sleep(6000);
            }
        }

        [Fact]
        public void Login_ButtonWaitsForSixDigits_AndStoredNumberLogsInOnNextStart()
        {
            // Both processes use this folder, so the second start sees what the first login
            // stored.
            var folder = NewFolder();
            using (var device = new DeviceProcess(folder))
            {
                device.WaitFor("phoneNumber:");
                // Five digits: the enter button must stay disabled.
                device.Run("type phoneNumber 12345");
                device.WaitFor("enterButton: \"Войти\" (disabled)");
                // The full number replaces the short one, and the button then leads to the code
                // screen.
                device.Run("type phoneNumber 79004000001");
                device.Run("tap enterButton");
                device.WaitFor("== LoginSmsActivationActivity");
                device.Run("type smsCode " + _server.SmsCode("+79004000001"));
                device.Run("tap enterButton");
                device.WaitFor("== SetAddressActivity");
            }
            // A new process on the same folder goes straight to the address screen, with no phone
            // or code typed.
            using (var device = new DeviceProcess(folder))
                device.WaitFor("== SetAddressActivity");
        }

        [Fact]
        public void SmsCode_WrongCodeShowsServerMessage_PrintedCodeOpensMainScreen()
        {
            var device = AppDevice.Start();
            device.WaitFor("phoneNumber:");
            device.Run("type phoneNumber 79004000002");
            device.Run("tap enterButton");
            device.WaitFor("== LoginSmsActivationActivity");
            var code = _server.SmsCode("+79004000002");
            // Sends a code that cannot be the printed one: "2222" when the server printed "1111",
            // otherwise "1111". For a printed "4821" this sends "1111", which the server refuses.
            device.Run("type smsCode " + (code == "1111" ? "2222" : "1111"));
            device.Run("tap enterButton");
            // The wrong code is answered with a dialog; the check looks for "dialog:" in the text
            // printed from the "buttons:" match onward.
            Assert.Contains("dialog:", device.WaitFor("buttons:"));
            // The dialog is closed before the right code is typed.
            device.Run("dialog ok");
            device.Run("type smsCode " + code);
            device.Run("tap enterButton");
            device.WaitFor("== SetAddressActivity");
            // Back from the address screen lands on the main screen.
            device.Run("back");
            device.WaitFor("== MainActivity");
        }

        [Fact]
        public void Login_BannedPhone_ShowsItsMessage()
        {
            // Banned on the server console before this phone logs in, so the login is refused with
            // the ban text waited for below.
            _server.Execute("ban 79004000003");
            var device = AppDevice.Start();
            device.WaitFor("phoneNumber:");
            device.Run("type phoneNumber 79004000003");
            device.Run("tap enterButton");
            device.WaitFor("Заказы от вас не принимаются.");
        }

        [Fact]
        public void Language_ChoiceIsStored_AndAppRestartsInIt()
        {
            var device = AppDevice.Start();
            device.WaitFor("phoneNumber:");
            device.Run("tap buttonChangeLanguage");
            // Entry 2 is English: the login screen then reads "Sign in" and the language button
            // reads "EN".
            device.Run("pick 2");
            var screen = device.WaitFor("enterButton: \"Sign in\"");
            Assert.Contains("buttonChangeLanguage: \"EN\"", screen);
            // A restart on the same process-wide folder comes up in English with nothing picked,
            // so the choice was stored.
            device = AppDevice.Start();
            device.WaitFor("enterButton: \"Sign in\"");
            device.Run("tap buttonChangeLanguage");
            // Entry 1 brings back Russian, which the other AppDevice tests expect, since they
            // share this stored choice.
            device.Run("pick 1");
            device.WaitFor("enterButton: \"Войти\"");
        }

        [Fact]
        public void MainScreen_DrawerShowsUserAndOrders_CallToDispatcherOpensPicker()
        {
            var device = AppDevice.LogIn(_server, "79004000004");
            // LogIn ends on the address screen; back leads to the main screen and its drawer.
            device.Run("back");
            device.WaitFor("== MainActivity");
            device.Run("menu home");
            // The drawer shows the logged-in phone with a leading plus.
            var screen = device.WaitFor("textPhoneNumber: \"+79004000004\"");
            Assert.Contains("Мои заказы", screen);
            device.Run("menu call_to_dispatcher");
            // Both numbers of the server's dispatcher list are offered. Entry 1 is the first,
            // +74950000001, and picking it sends a tel: intent for that number.
            screen = device.WaitFor("+74950000002");
            Assert.Contains("+74950000001", screen);
            device.Run("pick listView 1");
            Assert.Contains("tel:+74950000001", device.Intents.Last());
        }

        [Fact]
        public void SetAddress_SearchStreetBuildingAndMapTap_ApproveReturnsIt()
        {
            var device = AppDevice.LogIn(_server, "79004000005");
            // The server's search matches names that contain the typed text, ignoring case, so
            // "Лесн" finds Лесная улица.
            device.Run("type AutocompleteSearch Лесн");
            device.WaitFor("Лесная улица");
            // Picking the street turns the list into its buildings, named by their numbers; entry
            // 3 is building 3.
            device.Run("pick AutocompleteSearch 1");
            device.WaitFor("2. ");
            device.Run("pick AutocompleteSearch 3");
            device.WaitFor("AutocompleteSearch: \"Лесная улица, 3");
            // Taps the map at latitude 56.0020, longitude 38.0005. The nearest building in the
            // server's town is Проспект Мира 7, which stands exactly there (37.9900 + 7 × 0.0015 =
            // 38.0005, 55.9950 + 7 × 0.0010 = 56.0020).
            device.Run("map 56.0020 38.0005");
            device.WaitFor("AutocompleteSearch: \"Проспект Мира, 7");
            device.Run("tap ApproveAddressButton");
            device.WaitFor("== MainActivity");
            // The approved address appears on the main screen.
            device.WaitFor("Проспект Мира, 7");
        }

        [Fact]
        public void OrderOptions_OneCheckBoxPerOptionOfTheSettings()
        {
            var device = AppDevice.LogIn(_server, "79004000006");
            device.Run("back");
            device.WaitFor("== MainActivity");
            device.Run("menu action_settings");
            // There is one box per option the server sends. Its list has five, with Детское кресло
            // second and Кондиционер last, all unticked.
            var screen = device.WaitFor("Детское кресло [ ]");
            Assert.Contains("Кондиционер [ ]", screen);
            // Ticking box 2 marks Детское кресло, the second option.
            device.Run("tap chechbox 2");
            device.WaitFor("Детское кресло [x]");
        }

        [Fact]
        public void Crash_ReachesTechnicalService()
        {
            AppDevice.Start().Run("crash");
            // (?s) lets .* run across lines, from the report's header in the server's output to
            // the command's message.
            Assert.NotNull(_server.WaitPrinted(@"(?s)Crash report: .*crash command on the UI thread"));
        }
        [Fact]
        public void UpdateCheck_NewerStoreVersion_OffersTheStorePage()
        {
            // Set before the device starts, so its update check meets a store version newer than
            // the app's and offers the store page.
            _server.Host.StoreVersion = "99.0";
            try
            {
                using (var device = new DeviceProcess(NewFolder()))
                {
                    device.WaitFor("phoneNumber:");
                    device.Run("type phoneNumber 79004000007");
                    device.Run("tap enterButton");
                    device.WaitFor("== LoginSmsActivationActivity");
                    device.Run("type smsCode " + _server.SmsCode("+79004000007"));
                    device.Run("tap enterButton");
                    device.WaitFor("== SetAddressActivity");
                    device.Run("back");
                    // After login, the main screen shows the offer naming the store version.
                    device.WaitFor("99.0");
                    device.Run("dialog yes");
                    // Yes opens the app's store page through a market: link.
                    device.WaitFor("market://details?id=mobileapp.client.android");
                }
            }
            finally
            {
                // Reset so that later tests get no update offer.
                _server.Host.StoreVersion = null;
            }
        }
    }
}
