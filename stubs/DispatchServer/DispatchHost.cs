// Stands in for the dispatch server: its websocket endpoint (ws://...:17005/ClientApp.ashx), the technical service and the dispatcher's console.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dispatcher.TechnicalService.Model;
using JsonSerializer;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Client.Model.Server.Base;
using Model;
using WebSocketSharp.Server;

namespace DispatchServer
{
    /// <summary>
    /// An order the server keeps, with its owner and the driver's last position.
    /// </summary>
    public class Order
    {
        public ClientOrderModel Model;
        public string Phone;
        public List<WorldPoint> Points;
        public WorldPoint DriverPosition;

        public bool IsOpen => Model.DateClose == null && Model.DateDelete == null;
    }

    public class DispatchHost : IDisposable
    {
        public const int ClientPort = 17005;
        public const int TechnicalServicePort = 80;

        private readonly TextWriter _output;
        private readonly Random _random = new Random();
        private TcpListener _listener;
        private HttpServer _httpServer;
        private int _lastOrderId;

        internal readonly object Sync = new object();
        internal readonly List<Order> Orders = new List<Order>();
        internal readonly HashSet<string> Banned = new HashSet<string>();
        /// <summary>
        /// Phones each device confirmed with an SMS code ("device|phone"), and the codes still awaited.
        /// </summary>
        internal readonly HashSet<string> Confirmed = new HashSet<string>();
        internal readonly Dictionary<string, string> SmsCodes = new Dictionary<string, string>();
        internal readonly Dictionary<string, ClientDataModel> Clients = new Dictionary<string, ClientDataModel>();
        internal readonly ConcurrentDictionary<ClientSession, bool> Sessions = new ConcurrentDictionary<ClientSession, bool>();

        /// <param name="output">Where the SMS codes, crash reports and dispatcher answers are printed.</param>
        /// <param name="storeVersion">The app version the store offers; null means the app's own.</param>
        public DispatchHost(TextWriter output, string storeVersion = null)
        {
            _output = output;
            StoreVersion = storeVersion;
        }

        /// <summary>The app version the store offers; null means the app's own.</summary>
        public string StoreVersion { get; set; }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, ClientPort);
            _listener.Start();
            Task.Run(Accept);

            _httpServer = new HttpServer(IPAddress.Loopback, TechnicalServicePort);
            _httpServer.OnPost += (sender, e) => TechnicalService(e);
            _httpServer.Start();
            Print($"Dispatch server on port {ClientPort}, technical service on port {TechnicalServicePort}. Type help.");
        }

        private async Task Accept()
        {
            var listener = _listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => ClientSession.Serve(this, client));
            }
        }

        public void Stop()
        {
            _listener?.Stop();
            _httpServer?.Stop();
            foreach (var session in Sessions.Keys)
            {
                session.Close();
            }
            _listener = null;
            _httpServer = null;
        }

        public void Dispose()
        {
            Stop();
        }

        internal void Print(string line)
        {
            lock (_output)
            {
                _output.WriteLine(line);
                _output.Flush();
            }
        }

        internal string NewSmsCode()
        {
            lock (_random)
            {
                return _random.Next(1000, 10000).ToString();
            }
        }

        internal Order AddOrder(Func<int, Order> create)
        {
            var order = create(++_lastOrderId);
            Orders.Add(order);
            return order;
        }

        private void TechnicalService(HttpRequestEventArgs e)
        {
            string body;
            using (var reader = new StreamReader(e.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string answer;
            switch (e.Request.Url.AbsolutePath)
            {
                case "/TechnicalService.svc/AppCreshReport":
                    Print("Crash report: " + Json.Deserialize<AppCreshReportRequest>(body));
                    answer = "";
                    break;
                case "/TechnicalService.svc/PlayMarketAppVersion":
                    var request = Json.Deserialize<PlayMarketAppVersionRequest>(body) ?? new PlayMarketAppVersionRequest();
                    var storeVersion = StoreVersion ?? request.MyAppVersion;
                    Version store, mine;
                    var response = new PlayMarketAppVersionResponse
                    {
                        MyAppVersion = request.MyAppVersion, PlayMarketAppVersion = storeVersion,
                        IsNewVersion = Version.TryParse(storeVersion, out store) &&
                            Version.TryParse(request.MyAppVersion, out mine) && store > mine
                    };
                    Print("Update check: " + response);
                    answer = Json.Serialize(response);
                    break;
                default:
                    e.Response.StatusCode = 404;
                    e.Response.Close();
                    return;
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            e.Response.ContentType = "application/json";
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
        }

        /// <summary>
        /// Sends a server event (no request id) to every connection of the order's client.
        /// </summary>
        private void Push<T>(Order order, ClientOperation operation, T data) where T : IResponse
        {
            var json = Json.Serialize(new ClientResponseBase<T> { Operation = operation, Data = data });
            var sessions = Sessions.Keys.Where(a => a.Phone == order.Phone).ToList();
            foreach (var session in sessions)
            {
                session.Send(json);
            }
            Print($"{operation} sent to {order.Phone} ({sessions.Count} connection(s))");
        }

        /// <summary>
        /// Runs one dispatcher command line, as typed on the console; a wrong one changes nothing.
        /// </summary>
        public void Execute(string line)
        {
            var args = (line ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
            {
                return;
            }
            lock (Sync)
            {
                var error = ExecuteInternal(args[0].ToLowerInvariant(), args);
                if (error != null)
                {
                    Print(error);
                }
            }
        }

        private string ExecuteInternal(string command, string[] args)
        {
            switch (command)
            {
                case "help":
                    Print(Help);
                    return null;
                case "orders":
                    foreach (var o in Orders)
                    {
                        Print($"{o.Model.Id} {o.Model.StatusId} {o.Phone} {o.Model.AddressFrom} -> {o.Model.AddressTo} " +
                            $"cost {o.Model.Cost} driver {o.Model.DriverInfo?.Name ?? "-"}{(o.IsOpen ? "" : " (closed)")}");
                    }
                    Print($"{Orders.Count} order(s)");
                    return null;
                case "ban":
                    if (args.Length != 2)
                    {
                        return "Usage: ban PHONE";
                    }
                    Banned.Add(ClientSession.NormalizePhone(args[1]));
                    Print($"{ClientSession.NormalizePhone(args[1])} is banned");
                    return null;
            }

            int id;
            if (args.Length < 2 || !int.TryParse(args[1], out id))
            {
                return Commands.ContainsKey(command) ? "Usage: " + Commands[command] : $"Unknown command '{command}'. Type help.";
            }
            var order = Orders.FirstOrDefault(a => a.Model.Id == id);
            if (order == null || !order.IsOpen)
            {
                return $"No open order {id}";
            }
            var model = order.Model;
            int minutes;
            double latitude, longitude;
            decimal amount;
            switch (command)
            {
                case "take" when args.Length == 2:
                    var driver = Town.Drivers[(id - 1) % Town.Drivers.Count];
                    model.DriverInfo = driver;
                    model.StatusId = OrderStatusEnum.TakeОrder;
                    var pickup = order.Points.FirstOrDefault() ?? Town.Objects[0].Point;
                    order.DriverPosition = new WorldPoint(pickup.Longitude + 0.01, pickup.Latitude + 0.005);
                    Push(order, ClientOperation.DriverTakesOrder,
                        new ClientDriverTakesOrderResponse { OrderId = id, OrderStatus = model.StatusId, DriverInfo = driver });
                    return null;
                case "supply" when args.Length == 3 && int.TryParse(args[2], out minutes):
                    model.DateSupply = DateTime.Now.AddMinutes(minutes);
                    Push(order, ClientOperation.DriverSetSupplyTime,
                        new ClientDriverSetSupplyTimeResponse { OrderId = id, SupplyTime = model.DateSupply.Value });
                    return null;
                case "late" when args.Length == 3 && int.TryParse(args[2], out minutes):
                    model.LateMinutes = minutes;
                    Push(order, ClientOperation.DriverSetLateTime,
                        new ClientDriverSetLateTimeResponse { OrderId = id, LateMinutes = minutes });
                    return null;
                case "status" when args.Length == 3:
                    var status = ParseEnum<OrderStatusEnum>(args[2]);
                    if (status == null)
                    {
                        return $"Unknown status '{args[2]}': " + string.Join(", ", Enum.GetNames(typeof(OrderStatusEnum)));
                    }
                    model.StatusId = status.Value;
                    Push(order, ClientOperation.OrderStatusChanged, new ClientOrderStatusChangedResponse
                    {
                        OrderId = id, OrderStatus = status.Value, DeleteType = OrderDeleteTypeEnum.None
                    });
                    return null;
                case "move" when args.Length == 4 && TryParse(args[2], out latitude) && TryParse(args[3], out longitude):
                    if (model.DriverInfo == null)
                    {
                        return $"Order {id} has no driver";
                    }
                    order.DriverPosition = new WorldPoint(longitude, latitude);
                    Print($"Driver of order {id} at {latitude}, {longitude}");
                    return null;
                case "cost" when args.Length == 3 && decimal.TryParse(args[2], System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.InvariantCulture, out amount):
                    model.Cost = amount;
                    Push(order, ClientOperation.UpdateOrder, new ClientUpdateOrderResponse { Order = model });
                    return null;
                case "close" when args.Length == 3:
                    var by = ParseEnum<ActionByUser>(args[2]);
                    if (by != ActionByUser.Driver && by != ActionByUser.Dispatcher)
                    {
                        return "Usage: " + Commands[command];
                    }
                    model.StatusId = OrderStatusEnum.OrderExecuted;
                    model.DeleteType = OrderDeleteTypeEnum.EndOrder;
                    model.DateClose = DateTime.Now;
                    Push(order, ClientOperation.OrderClosed, new ClientOrderClosedResponse { OrderId = id, ActionByUser = by.Value });
                    return null;
                case "cancel" when args.Length == 3:
                    var deleteType = ParseEnum<OrderDeleteTypeEnum>(args[2]);
                    if (deleteType == null)
                    {
                        return $"Unknown reason '{args[2]}': " + string.Join(", ", Enum.GetNames(typeof(OrderDeleteTypeEnum)));
                    }
                    model.StatusId = OrderStatusEnum.OrderCanceled;
                    model.DeleteType = deleteType;
                    model.DateDelete = DateTime.Now;
                    Push(order, ClientOperation.CancelOrder, new ClientCancelOrderResponse { OrderId = id, DeleteType = deleteType.Value });
                    return null;
            }
            return Commands.ContainsKey(command) ? "Usage: " + Commands[command] : $"Unknown command '{command}'. Type help.";
        }

        private static bool TryParse(string text, out double value)
        {
            return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Any case; a Latin O stands for the Cyrillic one in TakeОrder.
        /// </summary>
        private static T? ParseEnum<T>(string name) where T : struct, Enum
        {
            var names = Enum.GetNames(typeof(T));
            var found = names.FirstOrDefault(a => string.Equals(a.Replace('О', 'O'), name.Replace('О', 'O'), StringComparison.OrdinalIgnoreCase));
            return found == null ? (T?)null : (T)Enum.Parse(typeof(T), found);
        }

        private static readonly Dictionary<string, string> Commands = new Dictionary<string, string>
        {
            ["orders"] = "orders                      list the orders",
            ["take"] = "take ID                     a driver takes the order",
            ["supply"] = "supply ID MIN               the car arrives in MIN minutes",
            ["late"] = "late ID MIN                 the driver is MIN minutes late",
            ["status"] = "status ID NAME              set the order status (an OrderStatusEnum name)",
            ["move"] = "move ID LAT LON             the driver's position",
            ["cost"] = "cost ID AMOUNT              change the order cost",
            ["close"] = "close ID Driver|Dispatcher  the order is done",
            ["cancel"] = "cancel ID NAME              the dispatcher cancels (an OrderDeleteTypeEnum name)",
            ["ban"] = "ban PHONE                   refuse logins of this phone",
            ["help"] = "help                        this list"
        };

        private static string Help => string.Join(Environment.NewLine, Commands.Values);
    }
}
