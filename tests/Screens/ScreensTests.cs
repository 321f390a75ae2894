/*
 * UI tests that drive the Android app through a Device object. Run sends a text command (tap,
 * pick, type, seek, dialog, menu, map, back) and returns screen text. WaitFor blocks until some
 * text shows and returns the screen. OnUi runs code on the app's UI thread. The server side is
 * driven with Execute and checked through the fixture's Printed log and WaitPrinted. All classes
 * in the "server" collection share one server for the whole run, so each test logs in with its own
 * phone number. The helpers build on each other: MainScreen, then SetPoints, then CreateOrder, and
 * OrderScreen chains all three.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Host;
using DispatchServer;
using MobileApp.Client.Core;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Shared;
using Model;
using Tests.AndroidApp;
using Tests.Server;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The create-order screen, the order screen, the active and history lists and the profile, on the
    /// stand-in device against the stand-in server.
    /// </summary>
    [Collection("server")]
    public class ScreensTests
    {
        private const string From = "Проспект Мира, 1";
        private const string To = "Проспект Мира, 26";
        private readonly DispatchServerFixture _server;

        public ScreensTests(DispatchServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Logs in, leaves the pickup screen and removes the points left by earlier tests.
        /// </summary>
        private Device MainScreen(string phone)
        {
            var device = AppDevice.LogIn(_server, phone);
            // Logging in leaves the device on the pickup screen; back returns to the main screen.
            device.Run("back");
            device.WaitFor("== MainActivity");
            // Taps the remove button on row 1 until the reply starts with "!", which the loop
            // reads as "no more to remove". It taps at most five times, so a command that keeps
            // working cannot loop forever. The empty body is intended, since the work is done in
            // the condition.
            for (var i = 0; i < 5 && !device.Run("tap btnRemovePoint 1").StartsWith("!"); i++)
            {
            }
            return device;
        }

        private static void SetPoint(Device device, int row, string latLon, string address)
        {
            // Rows are numbered from 1. Picking a row opens the address screen for that point.
            device.Run($"pick lvOrderPoints {row}");
            device.WaitFor("== SetAddressActivity");
            // A map tap at "latitude longitude"; the app then fills the autocomplete box with the
            // address found there, which WaitFor checks word for word.
            device.Run($"map {latLon}");
            device.WaitFor($"AutocompleteSearch: \"{address}\"");
            device.Run("tap ApproveAddressButton");
            // Once approved, the order list shows the row as "N. address".
            device.WaitFor($"{row}. {address}");
        }

        private static void SetPoints(Device device)
        {
            // Coordinates here are latitude first; WorldPoint in the test below takes longitude
            // first, so the same two points show up there with swapped values.
            SetPoint(device, 1, "55.996 37.9915", From);
            SetPoint(device, 2, "56.021 38.029", To);
        }

        /// <summary>
        /// Creates the order on the main screen; returns its id once the order screen shows.
        /// </summary>
        private int CreateOrder(Device device, string phone)
        {
            // The server logs each order as "Order id from +phone:"; the phone is passed without
            // its plus, hence the escaped \+.
            var pattern = $@"Order (\d+) from \+{phone}:";
            // Matches are counted before the tap. WaitPrinted returns the last match, which could
            // belong to an earlier order for the same phone (the history test creates six), so the
            // count check proves this tap added exactly one.
            var before = Regex.Matches(_server.Printed, pattern).Count;
            device.Run("tap btnCreateOrder");
            device.WaitFor("== ExecuteOrderActivity");
            var match = _server.WaitPrinted(pattern);
            Assert.Equal(before + 1, Regex.Matches(_server.Printed, pattern).Count);
            // Group 1 is the order id from the newest log line.
            return int.Parse(match.Groups[1].Value);
        }

        /// <summary>
        /// Returns the device on the order screen together with the new order's id.
        /// </summary>
        private (Device, int) OrderScreen(string phone)
        {
            var device = MainScreen(phone);
            SetPoints(device);
            return (device, CreateOrder(device, phone));
        }

        private static void Disconnect(Device device)
        {
            // Disconnect exists on the concrete ConnectionToServer, so the service is cast to it;
            // the lambda returns 0 to fit the value-returning form of OnUi.
            device.OnUi(() => { ((ConnectionToServer)AppCore.GetService<IConnectionToServer>()).Disconnect(); return 0; });
        }

        private static void Reconnect(Device device)
        {
            // OnUi returns the Connect task; Wait(5000) fails the test if the reconnect takes
            // longer than five seconds.
            Assert.True(device.OnUi(() => AppCore.GetService<IConnectionToServer>().Connect("taxi-server.example:17005")).Wait(5000));
        }

        private static decimal Number(string text)
        {
            // The screen may use a comma as the decimal separator: "12,5" becomes "12.5" and
            // parses as 12.5 under the invariant culture.
            return decimal.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        private static decimal Cost(string screen, string id)
        {
            // Takes the number between the opening quote and the first space after the view id, so
            // cvAddedCost: "5 ₽" gives 5.
            return Number(Regex.Match(screen, id + @": ""([\d.,]+) ").Groups[1].Value);
        }

        [Fact]
        public void CreateOrder_SendsPointsTypeOptionNotesAndAddedCost_AndOpensOrderScreen()
        {
            var device = MainScreen("79005000001");
            // Create stays disabled until both points are set.
            Assert.Contains("btnCreateOrder: \"Создать\" (disabled)", device.Screen);
            SetPoints(device);
            // The server's estimate for the straight line between the two points, per taxi type.
            var km = new WorldPoint(37.9915, 55.996).DistanceInKm(new WorldPoint(38.029, 56.021));
            var econom = Town.Cost(Town.TaxiTypes[0].TariffInfo, km);
            var comfort = Town.Cost(Town.TaxiTypes[1].TariffInfo, km);
            // The two prices must differ, or the wait after picking the second type would not show
            // that the type changed.
            Assert.NotEqual(econom, comfort);
            device.WaitFor($"cvPreCost: \"{econom} ₽\"");
            // List row 2 is Town.TaxiTypes[1], because rows count from 1 and the array from 0.
            device.Run("pick lvTaxiTypes 2");
            device.WaitFor($"cvPreCost: \"{comfort} ₽\"");
            // Checkbox 2 is Town.OrderOptions[1], whose mask is checked on the created order at
            // the end.
            device.Run("tap chechbox 2");
            device.Run("tap btnNotes");
            device.Run("type editTextNotes Подъезд 2");
            device.Run("dialog ok");
            device.Run("tap btnAddCost");
            // The test expects seek position 10 to give an added cost of 5, as the assertion below
            // reads from cvAddedCost.
            device.Run("seek seekBar 10");
            device.Run("dialog ok");
            Assert.Equal(5, Cost(device.WaitFor("textNotes: \"Подъезд 2\""), "cvAddedCost"));

            CreateOrder(device, "79005000001");
            // The server logs the order's route, cost and notes; the cost sent must be the comfort
            // estimate plus the added 5.
            var line = _server.WaitPrinted($@"\+79005000001: {From} -> {To}, cost ([\d.,]+), notes: Подъезд 2");
            Assert.NotNull(line);
            Assert.Equal(comfort + 5, Number(line.Groups[1].Value));
            // The order list is read on the app's UI thread; Single also asserts there is exactly
            // one order.
            var order = device.OnUi(() => AppCore.GetService<IWorkflowStateProvider>().MyCurrentOrders.Single());
            Assert.Equal(Town.OrderOptions[1].Mask, order.Options);
        }

        [Fact]
        public void TariffDialog_ShowsTypePrices_AndCancelKeepsNotesAndAddedCost()
        {
            var device = MainScreen("79005000002");
            var tariff = Town.TaxiTypes[1].TariffInfo;
            // Row 2's info button opens the tariff dialog for Town.TaxiTypes[1]; Run returns the
            // dialog's text.
            var dialog = device.Run("tap btnTariffInfo 2");
            Assert.Contains($"txtDialogTaxiInfoName: \"{Town.TaxiTypes[1].Name}\"", dialog);
            // Cost returns decimal, so each tariff value is cast to decimal before comparing.
            Assert.Equal((decimal)tariff.StartPrice, Cost(dialog, "cvTariffStartPrice"));
            Assert.Equal((decimal)tariff.PriceKm, Cost(dialog, "cvTariffPriceKm"));
            Assert.Equal((decimal)tariff.PriceMin, Cost(dialog, "cvTariffPriceMin"));
            Assert.Contains($"txtTariffKmInStartPrice: \"{tariff.KmInStartPrice}\"", dialog);
            device.Run("back");

            // The notes and added-cost lines are saved before editing, so the checks below can
            // prove that cancelling both dialogs left them exactly as they were.
            var notes = Regex.Match(device.Screen, "textNotes: .*").Value;
            var added = Regex.Match(device.Screen, "cvAddedCost: .*").Value;
            device.Run("tap btnNotes");
            device.Run("type editTextNotes другое");
            device.Run("dialog cancel");
            device.Run("tap btnAddCost");
            device.Run("seek seekBar 7");
            var screen = device.Run("dialog cancel");
            Assert.Contains(notes, screen);
            Assert.Contains(added, screen);
            Assert.DoesNotContain("dialog", screen);
        }

        [Fact]
        public void OrderScreen_FollowsDriver_WaitingPromptInformsServer_AndClosesWithOrder()
        {
            var (device, id) = OrderScreen("79005000003");
            // The test expects the server to give order id to driver (id - 1) mod count; for
            // example, id 7 with five drivers picks Town.Drivers[1].
            var driver = Town.Drivers[(id - 1) % Town.Drivers.Count];
            // While no driver has taken the order, the progress view shows with no "(hidden)"
            // suffix.
            Assert.Contains("progressSearching:\n", device.Screen);
            _server.Execute($"take {id}");
            device.WaitFor($"textCarInfo: \"{driver.CarModel}, {driver.CarColor}, {driver.CarNumber}\"");
            _server.Execute($"late {id} 3");
            device.WaitFor("textLateTime: \"Опоздание, мин: 3\"\n");
            _server.Execute($"move {id} 56.01 38.01");
            device.WaitFor($"marker \"{driver.Name}\" 56.01,38.01");
            // The minutes-in-way text starts with "<" once a driver position is known; WaitFor
            // returns the screen so the next checks read that same state.
            var screen = device.WaitFor("textMinInWay: \"Мин. в пути: <");
            Assert.Contains("progressSearching: (hidden)", screen);
            Assert.Contains($"textDriverPointTo: \"{From}\"", screen);

            // WaitingCustomer makes the app show an arrival prompt; confirming it makes the app
            // tell the server, which the log line proves.
            _server.Execute($"status {id} WaitingCustomer");
            device.WaitFor("Водитель прибыл");
            device.Run("dialog ok");
            Assert.NotNull(_server.WaitPrinted($"Order {id}: the client is informed"));
            device.Run("tap btnCallDriver");
            // The call button starts a dial intent with the driver's phone, the last intent the
            // device recorded.
            Assert.Contains($"tel:{driver.PhoneNumber}", device.Intents.Last());

            _server.Execute($"close {id} Driver");
            device.WaitFor("Заказ выполнен.");
            device.Run("dialog ok");
            device.WaitFor("== MainActivity");
        }

        [Fact]
        public void CancelOrder_AsksFirst_ThenCancelsOnServerAndCloses()
        {
            var (device, id) = OrderScreen("79005000004");
            device.Run("tap btnCancelOrder");
            device.WaitFor("Вы действительно хотите отменить данный заказ ?");
            device.Run("dialog no");
            // With a 500 ms limit WaitPrinted returns null when no such line appears, showing that
            // answering no sent nothing.
            Assert.Null(_server.WaitPrinted($"Order {id} cancelled by the client", 500));

            // With the connection dropped the cancel fails: the order and its screen stay.
            Disconnect(device);
            device.Run("tap btnCancelOrder");
            device.Run("dialog yes");
            device.WaitFor("LostConnection");
            device.Run("dialog ok");
            Assert.Contains("== ExecuteOrderActivity", device.Screen);
            // The failed cancel leaves the order in the app's list.
            Assert.Single(device.OnUi(() => AppCore.GetService<IWorkflowStateProvider>().MyCurrentOrders));
            Reconnect(device);

            device.Run("tap btnCancelOrder");
            device.Run("dialog yes");
            device.WaitFor("Заказ был отменен");
            Assert.NotNull(_server.WaitPrinted($"Order {id} cancelled by the client"));
            device.Run("dialog ok");
            device.WaitFor("== MainActivity");
            device.Run("menu home");
            // The newline makes the match require nothing more after the label on that line.
            device.WaitFor("my_orders_active \"Мои заказы\"\n");
        }

        [Fact]
        public void DispatcherCancel_ShowsReason_AndClosesOrderScreen()
        {
            var (device, id) = OrderScreen("79005000005");
            // The reason code NoCar must show as its text in the dialog.
            _server.Execute($"cancel {id} NoCar");
            device.WaitFor("Заказ отменён.\n  Причина: Машина не подходит.");
            device.Run("dialog ok");
            device.WaitFor("== MainActivity");
        }

        [Fact]
        public void ActiveOrders_TapOpensThatOrder()
        {
            var (device, first) = OrderScreen("79005000006");
            device.Run("back");
            device.Run("tap btnCreateOrder");
            device.WaitFor("У вас уже имеется оформленный заказ");
            // The app warns about an existing order; choosing to create anyway opens a second
            // order.
            device.Run("dialog Создать");
            device.WaitFor("== ExecuteOrderActivity");
            device.Run("back");
            // Only the first order is taken, so the list shows it as taken and the second as still
            // searching.
            _server.Execute($"take {first}");

            device.Run("menu my_orders_active");
            var list = device.WaitFor("2. Ищем для вас");
            Assert.Contains("1. Принять заказ.", list);
            // Picking row 1 opens the order screen for the first order, shown by its taken status.
            device.Run("pick lvOrders 1");
            device.WaitFor("textStatus: \"Принять заказ.\"");
        }

        [Fact]
        public void History_ShowsClosedOrders_AndLoadsAnOlderPage()
        {
            var device = MainScreen("79005000007");
            SetPoints(device);
            // The points set once serve all six orders; each is closed by the server and its
            // closing dialog dismissed before the next.
            for (var i = 0; i < 6; i++)
            {
                _server.Execute($"close {CreateOrder(device, "79005000007")} Driver");
                device.WaitFor("Заказ выполнен.");
                device.Run("dialog ok");
                device.WaitFor("== MainActivity");
            }

            device.Run("menu my_orders_history");
            // The first history page shows five rows; the sixth only comes after Load more.
            var page = device.WaitFor("5. Заказ выполнен.");
            Assert.DoesNotContain("6. ", page);
            // Each row shows start, finish, cost, created and closed times.
            Assert.Matches($"{From} \\| Адрес финиша: {To} \\| \\d+ ₽ \\| Создан: [\\d. :]+, Закрыт: [\\d. :]+", page);
            device.Run("tap btnLoadMore");
            device.WaitFor("6. Заказ выполнен.");
        }

        [Fact]
        public void Profile_SaveIsDisabledWhileNameUnchanged_SavedNameReachesServerAndDrawer()
        {
            var device = MainScreen("79005000008");
            device.Run("menu user_data");
            var screen = device.WaitFor("textPhoneNumber: \"+79005000008\"");
            Assert.Contains("btnSave: \"Сохранить\" (disabled)", screen);
            device.Run("type editName Анна");
            // The "\n" is appended to the screen so the pattern matches even when btnSave is the
            // last line; it also rules out a "(disabled)" suffix.
            Assert.Contains("btnSave: \"Сохранить\"\n", device.Screen + "\n");

            // A save that cannot reach the server keeps the old name, so Save can be tried again.
            Disconnect(device);
            device.Run("tap btnSave");
            // The name held in the app is still not the new one after the failed save.
            Assert.NotEqual("Анна", device.OnUi(() => AppCore.GetService<IWorkflowStateProvider>().UserData.GetCurrentOrDefault().Name));
            Assert.Contains("== UserDataActivity", device.Screen);
            Reconnect(device);

            device.Run("tap btnSave");
            device.WaitFor("== MainActivity");

            device.Run("menu home");
            device.WaitFor("textName: \"Анна\"");
            // OnUi returns the request task, and GetAwaiter().GetResult() blocks on it, so the
            // name is read back from the server rather than from the app's cache.
            var data = device.OnUi(() => AppCore.GetService<IServerProxy>().GetUserData()).GetAwaiter().GetResult();
            Assert.Equal("Анна", data.Result.ClientData.Name);
        }
    }
}
