// Stands in for the dispatch server: one app connection, answering each request envelope with the same id.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using JsonSerializer;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Client.Model.Server.Base;
using MobileApp.Model;
using Model;

namespace DispatchServer
{
    /// <summary>
    /// One app connection: the websocket handshake is made here over the TCP stream, then
    /// System.Net.WebSockets carries the frames (websocket-sharp's server drops messages on .NET Core).
    /// </summary>
    public class ClientSession
    {
        private const int HistoryPage = 5;

        private readonly DispatchHost _host;
        private readonly object _sendLock = new object();
        private readonly string _deviceUid;
        private WebSocket _socket;

        /// <summary>
        /// The logged-in client's phone, null before login.
        /// </summary>
        public string Phone { get; private set; }

        private ClientSession(DispatchHost host, NameValueCollection query)
        {
            _host = host;
            _deviceUid = query["deviceuid"] ?? "";
            var phone = NormalizePhone(query["phonenumber"]);
            lock (_host.Sync)
            {
                // A device that already confirmed this phone is logged in at once.
                if (phone.Length > 0 && _host.Confirmed.Contains(_deviceUid + "|" + phone) && !_host.Banned.Contains(phone))
                {
                    Phone = phone;
                }
            }
        }

        private sealed class Refusal : Exception
        {
            public readonly ClientResponseError Error;

            public Refusal(ClientResponseError error)
            {
                Error = error;
            }
        }

        public static string NormalizePhone(string phone)
        {
            var digits = new string((phone ?? "").Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? "" : "+" + digits;
        }

        /// <summary>
        /// Answers the upgrade request of /ClientApp.ashx, then reads messages until the app closes.
        /// </summary>
        public static async Task Serve(DispatchHost host, TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var request = new StringBuilder();
                var one = new byte[1];
                while (!request.ToString().EndsWith("\r\n\r\n") && await stream.ReadAsync(one, 0, 1) == 1)
                {
                    request.Append((char)one[0]);
                }
                var lines = request.ToString().Split("\r\n");
                var target = lines[0].Split(' ').Skip(1).FirstOrDefault() ?? "";
                var key = lines.Where(a => a.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
                    .Select(a => a.Substring(18).Trim()).FirstOrDefault();
                var path = target.Split('?')[0];
                if (path != "/ClientApp.ashx" || key == null)
                {
                    await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n"));
                    return;
                }
                var accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\n" +
                    $"Connection: Upgrade\r\nSec-WebSocket-Accept: {accept}\r\n\r\n"));

                var session = new ClientSession(host, HttpUtility.ParseQueryString(target.Substring(path.Length)));
                session._socket = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true });
                host.Sessions[session] = true;
                try
                {
                    await session.Receive();
                }
                catch (Exception)
                {
                    // the app went away
                }
                finally
                {
                    host.Sessions.TryRemove(session, out _);
                }
            }
        }

        private async Task Receive()
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (_socket.State == WebSocketState.Open)
            {
                var result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    var text = Encoding.UTF8.GetString(message.ToArray());
                    message.SetLength(0);
                    if (text.Length > 0)
                    {
                        OnMessage(text);
                    }
                }
            }
        }

        internal void Close()
        {
            _socket.Abort();
        }

        internal void Send(string json)
        {
            lock (_sendLock)
            {
                if (_socket.State == WebSocketState.Open)
                {
                    _socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(json)), WebSocketMessageType.Text, true,
                        CancellationToken.None).GetAwaiter().GetResult();
                }
            }
        }

        private void OnMessage(string data)
        {
            var head = Json.Deserialize<ClientRequestBase>(data);
            if (head == null)
            {
                return;
            }
            switch (head.Operation)
            {
                case ClientOperation.Login: Reply<ClientLoginRequest, ClientLoginResponse>(data, Login, false); break;
                case ClientOperation.LoginWithSmsCode: Reply<ClientLoginWithSmsCodeRequest, ClientLoginWithSmsCodeResponse>(data, LoginWithSmsCode, false); break;
                case ClientOperation.GetSettings: Reply<ClientSettingsRequest, ClientSettingsResponse>(data, GetSettings, false); break;
                case ClientOperation.SearchAddress:
                    Reply<ClientSearchAddressRequest, ClientSearchAddressResponse>(data,
                        r => new ClientSearchAddressResponse { MapObjects = Town.Search(r.Query) }, false);
                    break;
                case ClientOperation.BuildingsForStreet:
                    Reply<ClientBuildingsForStreetRequest, ClientBuildingsForStreetResponse>(data,
                        r => new ClientBuildingsForStreetResponse { Buildings = Town.BuildingsOf(r.StreetId) }, false);
                    break;
                case ClientOperation.GetMapObject:
                    Reply<ClientGetMapObjectRequest, ClientGetMapObjectResponse>(data,
                        r => Town.MapObject<ClientGetMapObjectResponse>(r.Id, r.PointType), false);
                    break;
                case ClientOperation.GetAddressByLocation:
                    Reply<ClientAddressByLocationRequest, ClientAddressByLocationResponse>(data,
                        r => new ClientAddressByLocationResponse { Building = Town.NearestBuilding(r.Point ?? new WorldPoint()) }, false);
                    break;
                case ClientOperation.GetPreOrderCost: Reply<ClientPreOrderCostRequest, ClientPreOrderCostResponse>(data, GetPreOrderCost, false); break;
                case ClientOperation.GetRoutePoints:
                    Reply<ClientGetRoutePointsRequest, ClientGetRoutePointsResponse>(data,
                        r => new ClientGetRoutePointsResponse { RoutePoints = Town.Line(new[] { r.From, r.To }) }, false);
                    break;
                case ClientOperation.CreateOrder: Reply<ClientCreateOrderRequest, ClientCreateOrderResponse>(data, CreateOrder, true); break;
                case ClientOperation.CancelOrder: Reply<ClientCancelOrderRequest, ClientCancelOrderResponse>(data, CancelOrder, true); break;
                case ClientOperation.GetOrders: Reply<ClientGetOrdersRequest, ClientGetOrdersResponse>(data, GetOrders, true); break;
                case ClientOperation.GetOrderRoutePoints:
                    Reply<ClientGetOrderRoutePointsRequest, ClientGetOrderRoutePointsResponse>(data,
                        r => new ClientGetOrderRoutePointsResponse { OrderRoutePoints = Town.Line(MyOrder(r.OrderId).Points) }, true);
                    break;
                case ClientOperation.GetDriverPosition: Reply<ClientGetDriverPositionRequest, ClientGetDriverPositionResponse>(data, GetDriverPosition, true); break;
                case ClientOperation.ClientInformed: Reply<ClientInformedRequest, ClientInformedResponse>(data, ClientInformed, true); break;
                case ClientOperation.GetClientData:
                    Reply<ClientGetClientDataRequest, ClientGetClientDataResponse>(data,
                        r => new ClientGetClientDataResponse { ClientData = ClientData() }, true);
                    break;
                case ClientOperation.UpdateClientData:
                    Reply<ClientUpdateClientDataRequest, ClientUpdateClientDataResponse>(data, r =>
                    {
                        ClientData().Name = r.ClientData?.Name;
                        return new ClientUpdateClientDataResponse();
                    }, true);
                    break;
                default:
                    Send(Json.Serialize(new ClientResponseBase { Id = head.Id, Operation = head.Operation, Error = ClientResponseError.MethodNotFound }));
                    break;
            }
        }

        /// <summary>
        /// Answers with the request's id and operation; a refusal becomes the envelope's error.
        /// </summary>
        private void Reply<TRequest, TResponse>(string message, Func<TRequest, TResponse> handler, bool needsClient)
            where TRequest : class, IRequest, new() where TResponse : IResponse, new()
        {
            var request = Json.Deserialize<ClientRequestBase<TRequest>>(message);
            var head = Json.Deserialize<ClientRequestBase>(message);
            var response = new ClientResponseBase<TResponse> { Id = head.Id, Operation = head.Operation };
            try
            {
                lock (_host.Sync)
                {
                    if (needsClient && Phone == null)
                    {
                        throw new Refusal(ClientResponseError.NotLogged);
                    }
                    response.Data = handler(request?.Data ?? new TRequest());
                }
            }
            catch (Refusal refusal)
            {
                response.Error = refusal.Error;
                response.Data = new TResponse();
            }
            catch (Exception exception)
            {
                _host.Print($"{head.Operation} failed: {exception.Message}");
                response.Error = ClientResponseError.ServerError;
                response.Data = new TResponse();
            }
            Send(Json.Serialize(response));
        }

        private ClientLoginResponse Login(ClientLoginRequest request)
        {
            var phone = NormalizePhone(request.PhoneNumber);
            var response = new ClientLoginResponse { PhoneNumber = phone };
            if (_host.Banned.Contains(phone))
            {
                response.LoginStatus = LoginStatus.Banned;
            }
            else if (_host.Confirmed.Contains(_deviceUid + "|" + phone))
            {
                Phone = phone;
                response.LoginStatus = LoginStatus.Success;
            }
            else
            {
                var code = _host.NewSmsCode();
                _host.SmsCodes[_deviceUid + "|" + phone] = code;
                _host.Print($"SMS to {phone}: {code}");
                response.LoginStatus = LoginStatus.NeedSmsActivation;
            }
            return response;
        }

        private ClientLoginWithSmsCodeResponse LoginWithSmsCode(ClientLoginWithSmsCodeRequest request)
        {
            var phone = NormalizePhone(request.PhoneNumber);
            if (_host.Banned.Contains(phone))
            {
                return new ClientLoginWithSmsCodeResponse { PhoneNumber = phone, LoginStatus = LoginStatus.Banned };
            }
            var key = _deviceUid + "|" + phone;
            string code;
            if (!_host.SmsCodes.TryGetValue(key, out code) || code != request.SmsCode?.Trim())
            {
                throw new Refusal(ClientResponseError.WrongSmsCode);
            }
            _host.SmsCodes.Remove(key);
            _host.Confirmed.Add(key);
            Phone = phone;
            return new ClientLoginWithSmsCodeResponse { PhoneNumber = phone, LoginStatus = LoginStatus.Success };
        }

        private static ClientSettingsResponse GetSettings(ClientSettingsRequest request)
        {
            return new ClientSettingsResponse
            {
                TaxiTypes = Town.TaxiTypes, OrderOptions = Town.OrderOptions,
                DispatcherPhoneNumbers = Town.DispatcherPhoneNumbers, CurrencySymbol = "₽",
                AverageOneKmTravelTime = Town.AverageOneKmTravelTime
            };
        }

        private static TariffMobile Tariff(TaxiTypeEnum taxiType)
        {
            var tariff = Town.TaxiTypes.FirstOrDefault(a => a.TaxiType == taxiType)?.TariffInfo;
            if (tariff == null)
            {
                throw new Refusal(ClientResponseError.TariffNotFound);
            }
            return tariff;
        }

        private static ClientPreOrderCostResponse GetPreOrderCost(ClientPreOrderCostRequest request)
        {
            var tariff = Tariff(request.TaxiType);
            if (request.OrderPoints == null || request.OrderPoints.All(a => a == null || a.IsEmpty))
            {
                throw new Refusal(ClientResponseError.OrderPointsIsEmpty);
            }
            var km = Town.LengthKm(Town.PointsWithCoordinates(request.OrderPoints));
            return new ClientPreOrderCostResponse { Cost = Town.Cost(tariff, km), WayDistanceM = (int)Math.Round(km * 1000) };
        }

        private ClientCreateOrderResponse CreateOrder(ClientCreateOrderRequest request)
        {
            var tariff = Tariff(request.TaxiType);
            var points = request.OrderPoints?.Where(a => a != null && !a.IsEmpty).ToList();
            if (points == null || points.Count == 0)
            {
                throw new Refusal(ClientResponseError.OrderPointsIsEmpty);
            }
            var coordinates = Town.PointsWithCoordinates(points);
            var order = _host.AddOrder(id => new Order
            {
                Phone = Phone, Points = coordinates,
                Model = new ClientOrderModel
                {
                    Id = id, IsApprove = true, StatusId = OrderStatusEnum.NewOrder,
                    AddressFrom = Address(points[0]), AddressTo = points.Count > 1 ? Address(points[points.Count - 1]) : null,
                    OrderPoints = points.Select(a => new PointWithAddress
                    {
                        Longitude = a.GetPoint().Longitude, Latitude = a.GetPoint().Latitude, Address = Address(a)
                    }).ToList(),
                    Cost = Town.Cost(tariff, Town.LengthKm(coordinates)) + request.AddCost,
                    Options = request.OrderOptions, DateCreate = DateTime.Now, CreatedBy = OrderCreator.MobileApp
                }
            });
            _host.Print($"Order {order.Model.Id} from {Phone}: {order.Model.AddressFrom} -> {order.Model.AddressTo}, " +
                $"cost {order.Model.Cost}{(string.IsNullOrEmpty(request.Notes) ? "" : ", notes: " + request.Notes)}");
            return new ClientCreateOrderResponse { Order = order.Model };
        }

        private static string Address(ClientMapObject point)
        {
            var address = point.GetAddress();
            return string.IsNullOrEmpty(point.Porch) ? address : $"{address}, {point.Porch}";
        }

        private Order MyOrder(int orderId)
        {
            var order = _host.Orders.FirstOrDefault(a => a.Model.Id == orderId && a.Phone == Phone);
            if (order == null)
            {
                throw new Refusal(ClientResponseError.OrderNotFound);
            }
            return order;
        }

        private ClientCancelOrderResponse CancelOrder(ClientCancelOrderRequest request)
        {
            var order = MyOrder(request.OrderId);
            if (!order.IsOpen)
            {
                throw new Refusal(ClientResponseError.OrderNotFound);
            }
            order.Model.StatusId = OrderStatusEnum.OrderCanceled;
            order.Model.DeleteType = OrderDeleteTypeEnum.RefuseClient;
            order.Model.DateDelete = DateTime.Now;
            _host.Print($"Order {order.Model.Id} cancelled by the client");
            return new ClientCancelOrderResponse { OrderId = order.Model.Id, DeleteType = OrderDeleteTypeEnum.RefuseClient };
        }

        private ClientGetOrdersResponse GetOrders(ClientGetOrdersRequest request)
        {
            var mine = _host.Orders.Where(a => a.Phone == Phone);
            if (request.OrderType == ClientGetOrderType.Executed)
            {
                mine = mine.Where(a => !a.IsOpen && (request.EndDateTime == null || Ended(a) < request.EndDateTime))
                    .OrderByDescending(Ended).Take(request.TakeCount ?? HistoryPage);
            }
            else
            {
                mine = mine.Where(a => a.IsOpen);
            }
            return new ClientGetOrdersResponse { Orders = mine.Select(a => a.Model).ToList() };
        }

        private static DateTime Ended(Order order)
        {
            return order.Model.DateClose ?? order.Model.DateDelete.Value;
        }

        private ClientGetDriverPositionResponse GetDriverPosition(ClientGetDriverPositionRequest request)
        {
            var order = _host.Orders.FirstOrDefault(a => a.Phone == Phone && a.IsOpen && a.Model.DriverInfo?.DriverId == request.DriverId);
            if (order == null)
            {
                throw new Refusal(ClientResponseError.DriverNotFound);
            }
            // The driver heads for the pickup until the customer is driven, then for the last point.
            var driven = order.Model.StatusId == OrderStatusEnum.DrivenCustomer;
            return new ClientGetDriverPositionResponse
            {
                Position = order.DriverPosition,
                PointTo = driven ? order.Points.LastOrDefault() : order.Points.FirstOrDefault()
            };
        }

        private ClientInformedResponse ClientInformed(ClientInformedRequest request)
        {
            var order = MyOrder(request.OrderId);
            order.Model.StatusId = OrderStatusEnum.InformedCustomer;
            _host.Print($"Order {order.Model.Id}: the client is informed");
            return new ClientInformedResponse { OrderStatus = order.Model.StatusId };
        }

        private ClientDataModel ClientData()
        {
            ClientDataModel data;
            if (!_host.Clients.TryGetValue(Phone, out data))
            {
                _host.Clients[Phone] = data = new ClientDataModel { PhoneNumber = Phone, Name = "" };
            }
            return data;
        }
    }
}
