/*
 * Integration tests wiring the app's core classes (sqlite-backed Storage, ConnectionToServer,
 * ServerProxy, WorkflowStateProvider) to the shared dispatch server. The test class serves as its
 * own UI thread, running each action inline, and as the message service, recording messages and
 * answering yes to every question, so the workflow runs without a device. Each instance gets a new
 * temp database file and a unique phone number. Start can be called again on the same file to act
 * as an app restart. Wait and Until bound every wait to about five seconds, and Dispose runs the
 * collected cleanup actions newest first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JsonSerializer;
using MobileApp.Client.Core;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Core.StateProvider.Server;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Client.Model.Server.Base;
using MobileApp.Client.Shared;
using MobileApp.Client.Shared.Cache;
using Model;
using ReactiveUI;
using SQLite;
using Xunit;

namespace Tests.Server
{
    /// <summary>
    /// The app's own connection, storage, server proxy and workflow against the stand-in server.
    /// </summary>
    [Collection("server")]
    public sealed class DispatchServerTests : IDisposable, IUiThread, IMessageNotificationService
    {
        /// <summary>
        /// Shared by all instances and raised with Interlocked; the third instance gets
        /// "+79005550003", since D4 pads to four digits.
        /// </summary>
        private static int _lastPhone;

        private readonly DispatchServerFixture _server;
        private readonly IUiThread _previousUiThread = UiThread.Instance;
        /// <summary>
        /// A new file per instance; Dispose deletes it.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly string _phone = "+7900555" + Interlocked.Increment(ref _lastPhone).ToString("D4");
        /// <summary>
        /// Filled by Start and by tests; Dispose runs the entries in reverse order.
        /// </summary>
        private readonly List<Action> _cleanup = new List<Action>();
        private readonly List<string> _messages = new List<string>();
        private Storage _storage;
        private ConnectionToServer _connection;
        private ServerProxy _proxy;
        private WorkflowStateProvider _workflow;

        public DispatchServerTests(DispatchServerFixture server)
        {
            _server = server;
            // Set before Start, so the workflow's Run already goes through this class's inline
            // Run.
            UiThread.Instance = this;
            Start();
        }

        /// <summary>
        /// An app start: storage in the sqlite file, the connection, the proxy and the workflow.
        /// </summary>
        private void Start()
        {
            var cache = new SQLiteSimpleCache(new SQLiteConnectionString(_database, storeDateTimeAsTicks: true), Json.Instance);
            var storage = _storage = new Storage(cache);
            var connection = _connection = new ConnectionToServer(storage);
            var bus = new MessageBus();
            _proxy = new ServerProxy(connection, new MessageBusServerStateProvider(bus));
            // This class is passed as the message service, so shown messages land in _messages.
            _workflow = new WorkflowStateProvider(_proxy, connection, new MessageBusSetAddressStateProvider(bus), this,
                new NavigationService(bus), storage, new LocalizationService(), bus);
            // Entries from every Start are kept, so after a second Start both sets are released in
            // Dispose, newest first.
            _cleanup.Add(cache.Dispose);
            _cleanup.Add(connection.Disconnect);
            Wait(_workflow.Run());
        }

        private static T Wait<T>(Task<T> task)
        {
            // The message shows in the failure when the task has not finished within 5000 ms.
            Assert.True(task.Wait(5000), "no answer in 5 s");
            return task.Result;
        }

        private static void Wait(Task task)
        {
            Assert.True(task.Wait(5000), "no answer in 5 s");
        }

        private static void Until(Func<bool> condition)
        {
            // Polls up to 100 times at 50 ms, about five seconds; the final assert checks the
            // condition once more.
            for (var i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private void LogIn()
        {
            // Login without a code returns false and makes the server print an SMS code; logging
            // in with that code returns true.
            Assert.False(Wait(_workflow.Login(_phone)));
            Assert.True(Wait(_workflow.Login(_phone, _server.SmsCode(_phone))));
        }

        private static ClientMapObject Building(int id)
        {
            // Single throws unless exactly one building has this id.
            return new ClientMapObject { Building = DispatchServer.Town.Buildings.Single(a => a.Id == id) };
        }

        private ClientOrderModel CreateOrder(TaxiTypeEnum taxiType = TaxiTypeEnum.Econom)
        {
            var result = Wait(_proxy.CreateOrder(new ClientCreateOrderRequest
            {
                TaxiType = taxiType, AddCost = 50, OrderPoints = new List<ClientMapObject> { Building(1001), Building(3012) }
            }, CancellationToken.None));
            Assert.False(result.HasError);
            return result.Result.Order;
        }

        [Fact]
        public void Login_WithPrintedCode_LoadsSettingsUserDataAndOrders_AndNextStartNeedsNoCode()
        {
            LogIn();
            Settings settings = null;
            IUserData userData = null;
            // ListenIncludeLatest hands over the current value at once, so both locals are set by
            // the asserts that follow.
            _workflow.Settings.ListenIncludeLatest(this, a => settings = a);
            _workflow.UserData.ListenIncludeLatest(this, a => userData = a);
            Assert.Equal(3, settings.TaxiTypes.Count);
            Assert.NotEmpty(settings.OrderOptions);
            Assert.Equal(_phone, userData.PhoneNumber);
            Assert.Empty(_workflow.MyCurrentOrders);
            var order = CreateOrder();

            // The device id and the phone persist in the sqlite file: the next start logs in at once.
            Start();
            // Here Login without a code returns true.
            Assert.True(Wait(_workflow.Login(_phone)));
            // The order created before the restart is loaded.
            Assert.Equal(order.Id, Assert.Single(_workflow.MyCurrentOrders).Id);
        }

        [Fact]
        public void WrongCode_Banned_AndCallsBeforeLogin_AreRefused()
        {
            // Before login the server answers NotLogged.
            Assert.Equal(ClientResponseError.NotLogged, Wait(_proxy.GetMyCurrentOrders()).Error);
            Assert.False(Wait(_workflow.Login(_phone)));
            var code = _server.SmsCode(_phone);
            // A code that differs from the printed one: "1001" if the printed code is "1000", else
            // "1000".
            Assert.False(Wait(_workflow.Login(_phone, code == "1000" ? "1001" : "1000")));
            Assert.Equal("WrongSmsCode", _messages.Last());

            _server.Execute("ban " + _phone);
            Assert.False(Wait(_workflow.Login(_phone, code)));
            // Polled with Until; the test does not rely on the message being shown by the time the
            // login task completes.
            Until(() => _messages.Last() == new LocalizationService().YouAreBanned);
        }

        [Fact]
        public void Search_Buildings_MapObject_AndAddressByLocation()
        {
            // The upper-case query finds exactly one object, a street.
            var found = Wait(_proxy.SearchAddress("САДОВ", CancellationToken.None)).Result.MapObjects;
            var street = Assert.Single(found);
            Assert.Equal(MapPointType.Street, street.PointType);

            var buildings = Wait(_proxy.BuildingsForStreet(street.Id)).Result.Buildings;
            // The street has 20 buildings; index 4 is number 5.
            Assert.Equal(20, buildings.Count);
            var building = Wait(_proxy.GetMapObject(buildings[4].Id, MapPointType.Building)).Result;
            Assert.Equal("Садовая улица, 5", building.GetAddress());

            var point = building.GetPoint();
            // Moving 0.0001 degree of longitude off the building still resolves to that same
            // building.
            var nearest = Wait(_proxy.AddressByLocation(point.Longitude + 0.0001, point.Latitude)).Result;
            Assert.Equal(buildings[4].Id, nearest.Building.Id);
        }

        [Fact]
        public void PreOrderCost_FollowsTaxiTypeTariff_AndRefusesMissingTariffOrPoints()
        {
            var points = new List<ClientMapObject> { Building(1001), Building(4030) };
            var econom = Wait(_proxy.GetPreOrderCost(TaxiTypeEnum.Econom, OrderOptionEnum.None, points, CancellationToken.None)).Result;
            var comfort = Wait(_proxy.GetPreOrderCost(TaxiTypeEnum.Comfort, OrderOptionEnum.None, points, CancellationToken.None)).Result;
            Assert.InRange(econom.WayDistanceM, 3000, 6000);
            // Both types give the same distance, so only the tariff makes the costs differ.
            Assert.Equal(econom.WayDistanceM, comfort.WayDistanceM);
            Assert.True(comfort.Cost > econom.Cost);

            var noTariff = Wait(_proxy.GetPreOrderCost(TaxiTypeEnum.Vip, OrderOptionEnum.None, points, CancellationToken.None));
            Assert.Equal(ClientResponseError.TariffNotFound, noTariff.Error);
            // A ClientMapObject with nothing set counts as no order point.
            var noPoints = Wait(_proxy.GetPreOrderCost(TaxiTypeEnum.Econom, OrderOptionEnum.None,
                new List<ClientMapObject> { new ClientMapObject() }, CancellationToken.None));
            Assert.Equal(ClientResponseError.OrderPointsIsEmpty, noPoints.Error);
        }

        [Fact]
        public void Order_IsCreated_TakenByDriver_AndCancelled()
        {
            LogIn();
            var order = CreateOrder();
            Assert.Equal(OrderStatusEnum.NewOrder, order.StatusId);
            Assert.Equal("Садовая улица, 1", order.AddressFrom);
            Wait(_workflow.RefreshMyCurrentOrders());
            var mine = Assert.Single(_workflow.MyCurrentOrders);

            // An unknown order id leaves this order unchanged.
            _server.Execute("take 999999");
            Assert.Null(mine.DriverInfo);
            _server.Execute($"take {order.Id}");
            // The server's push updates this same order object, so polling it is enough; no
            // refresh is needed.
            Until(() => mine.DriverInfo != null);
            Assert.Equal(OrderStatusEnum.TakeОrder, mine.StatusId);
            var position = Wait(_proxy.GetDriverPosition(mine.DriverInfo.DriverId)).Result;
            // The driver heads to the order's first point.
            Assert.Equal(order.OrderPoints[0].Latitude, position.PointTo.Latitude);

            var cancel = Wait(_proxy.CancelOrder(order.Id));
            Assert.Equal(OrderDeleteTypeEnum.RefuseClient, cancel.Result.DeleteType);
            Wait(_workflow.RefreshMyCurrentOrders());
            Assert.Empty(_workflow.MyCurrentOrders);
        }

        [Fact]
        public void AfterDisconnect_RequestsFailAtOnce_AndTheStartConnectsToTheSameHostAgain()
        {
            _connection.Disconnect();
            // Once disconnected, SendAsync returns false, and a proxy request ends with
            // LostConnection rather than waiting.
            Assert.False(Wait(_connection.SendAsync(new ClientRequestBase())));
            Assert.Equal(ClientResponseError.LostConnection, Wait(_proxy.GetSettings()).Error);

            // Running the workflow again connects once more, after which requests succeed.
            Wait(_workflow.Run());
            Assert.False(Wait(_proxy.GetSettings()).HasError);
        }

        [Fact]
        public void WebSocketClientConnection_ReadsLongMessagesWhole_AndConnectsAgainAfterDisconnect()
        {
            LogIn();
            // The socket reports its states from its own threads while the test reads them.
            var states = new ConcurrentQueue<ConnectionState>();
            var connection = new WebSocketClientConnectionToServer(_storage);
            connection.ConnectionStateChanged += (_, state) => states.Enqueue(state);
            var proxy = new ServerProxy(connection, new MessageBusServerStateProvider(new MessageBus()));
            _cleanup.Add(connection.Disconnect);
            // Connect can finish before the Connected state is reported, so the state is polled as
            // well.
            Wait(connection.Connect("taxi-server.example:17005"));
            Until(() => states.LastOrDefault() == ConnectionState.Connected);

            // A long Cyrillic name comes back in several receive chunks, characters split between them.
            var name = string.Concat(Enumerable.Repeat("Анна-Мария ", 300));
            Assert.False(Wait(proxy.Login(_phone)).HasError);
            Assert.False(Wait(proxy.UpdateUserData(new ClientDataModel { Name = name })).HasError);
            Assert.Equal(name, Wait(proxy.GetUserData()).Result.ClientData.Name);

            connection.Disconnect();
            // Cleared so the Contains check sees only states from the second Connect.
            states.Clear();
            Wait(connection.Connect("taxi-server.example:17005"));
            Assert.Contains(ConnectionState.Connecting, states);
        }

        [Fact]
        public void History_PagesByClosingDate()
        {
            LogIn();
            var ids = Enumerable.Range(0, 6).Select(_ => CreateOrder().Id).ToList();
            // The workflow refreshes its order list so it tracks all six orders.
            Wait(_workflow.RefreshMyCurrentOrders());
            foreach (var id in ids.Take(5))
            {
                _server.Execute($"close {id} Driver");
                // A 2 ms pause between closings gives each order its own closing time, so paging
                // by closing date has a fixed order.
                Thread.Sleep(2);
            }
            // The sixth order is cancelled last, so it has the newest closing date.
            _server.Execute($"cancel {ids[5]} NoCar");
            Until(() => _workflow.MyCurrentOrders.Count == 0);

            var history = new OrdersHistoryViewModel(_proxy);
            Wait(history.LoadMore());
            // The first page holds the five newest, newest first: ids[5] down to ids[1]; the next
            // page adds ids[0].
            Assert.Equal(new[] { ids[5], ids[4], ids[3], ids[2], ids[1] }, history.Orders.Select(a => a.Id));
            Wait(history.LoadMore());
            Assert.Equal(ids[0], history.Orders.Last().Id);
            Assert.Equal(6, history.Orders.Count);
        }

        public void Dispose()
        {
            // Reversed, so connections are disconnected before the cache they were built on is
            // disposed.
            _cleanup.Reverse();
            _cleanup.ForEach(a => a());
            UiThread.Instance = _previousUiThread;
            // The file is deleted after the cache has been disposed.
            File.Delete(_database);
        }

        void IUiThread.Run(Action action) => action();

        Task IMessageNotificationService.ShowMessage(string message)
        {
            _messages.Add(message);
            return Task.CompletedTask;
        }

        Task IMessageNotificationService.ShowMessage(string message, CancellationToken cancellation)
            => ((IMessageNotificationService)this).ShowMessage(message);

        /// <summary>
        /// Every yes/no question is answered yes, so workflow steps that ask first go ahead.
        /// </summary>
        Task<bool> IMessageNotificationService.ShowYesNoQuestion(string question) => Task.FromResult(true);

        Task<bool?> IMessageNotificationService.ShowYesNoCancelQuestion(string question, string yesButton, string noButton,
            string cancelButton) => Task.FromResult<bool?>(true);

        /// <summary>
        /// Nothing is shown; the result only reports whether the response had an error.
        /// </summary>
        Task<bool> IMessageNotificationService.ShowIfError(ResultWithError response) => Task.FromResult(response.HasError);
    }
}
