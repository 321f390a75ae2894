/*
 * Sends typed requests to the server over IConnectionToServer and turns the replies into tasks of
 * ResultWithError. Each public request method goes through waitResponse, which wraps the request
 * in an envelope with a fresh id from a process-wide counter, registers a completion callback
 * under that id in _actions, and sends it. Incoming messages reach HandleResponse through the
 * connection's Message event; it removes the callback for the envelope id and dispatches on the
 * operation to handle, which parses the typed payload. A reply with a waiting callback completes
 * that task, and a reply with none is published on the UI thread through the matching FromServer
 * state message.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;
using Model;
using MobileApp.Client.Core.StateProvider.Server;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using JsonSerializer;
using MobileApp.Client.Model.Server.Base;
using ReactiveUI.StateMessage;


namespace MobileApp.Client.Core.Server
{
    public class ServerProxy : IServerProxy
    {
        /// <summary>
        /// Pending reply callbacks keyed by request id; an entry is added before sending and
        /// removed by whichever comes first: the reply, cancellation or a failed send.
        /// </summary>
        private readonly ConcurrentDictionary<int, Action<ClientResponseBase>> _actions =
            new ConcurrentDictionary<int, Action<ClientResponseBase>>();

        private readonly IConnectionToServer _connectionToServer;
        /// <summary>
        /// Static, so ids are unique across all ServerProxy instances in the process; the first
        /// Interlocked.Increment gives id 1.
        /// </summary>
        private static int _requestId;

        public ServerProxy(IConnectionToServer connectionToServer, IServerStateProvider serverStateProvider)
        {
            FromServer = serverStateProvider;
            _connectionToServer = connectionToServer;
            // Only the message text is passed on and the sender argument is ignored;
            // HandleResponse runs on whichever thread raises Message.
            _connectionToServer.Message += ((server, data) => HandleResponse(data));
        }

        #region IServerProxy Members

        public IServerStateProvider FromServer { get; }

        #endregion IServerProxy Members

        /// <summary>
        /// Protected so a derived class can change the envelope parsing HandleResponse does; handle
        /// calls Json directly and is not affected.
        /// </summary>
        protected T Deserialize<T>(string data)
        {
            return Json.Deserialize<T>(data);
        }

        protected void HandleResponse(string message)
        {
            // The first pass reads only the common envelope fields to choose the payload type;
            // handle parses the same message again with that type.
            ClientResponseBase envelope = Deserialize<ClientResponseBase>(message);
            // A null envelope is dropped before any callback is removed.
            if (envelope == null)
                return;

            Action<ClientResponseBase> action;
            // Removing before dispatch makes each callback fire at most once; when the id has no
            // entry, action stays null.
            _actions.TryRemove(envelope.Id, out action);

            // An operation absent from this switch is ignored, though its callback has already
            // been removed above.
            switch (envelope.Operation)
            {
                case ClientOperation.LoginWithSmsCode:
                    handle<ClientLoginWithSmsCodeResponse>(message, action);
                    break;

                case ClientOperation.Login:
                    handle<ClientLoginResponse>(message, action);
                    break;

                case ClientOperation.GetAddressByLocation:
                    handle<ClientAddressByLocationResponse>(message, action);
                    break;

                case ClientOperation.SearchAddress:
                    handle<ClientSearchAddressResponse>(message, action);
                    break;

                case ClientOperation.GetMapObject:
                    handle<ClientGetMapObjectResponse>(message, action);
                    break;

                case ClientOperation.BuildingsForStreet:
                    handle<ClientBuildingsForStreetResponse>(message, action);
                    break;

                case ClientOperation.GetSettings:
                    handle<ClientSettingsResponse>(message, action);
                    break;

                case ClientOperation.GetPreOrderCost:
                    handle<ClientPreOrderCostResponse>(message, action);
                    break;

                case ClientOperation.CreateOrder:
                    handle<ClientCreateOrderResponse>(message, action);
                    break;

                // UpdateOrder and CancelOrder take both: a reply to a pending request completes
                // its task, and one with no pending callback goes to the FromServer stream.
                case ClientOperation.UpdateOrder:
                    handle<ClientUpdateOrderResponse>(message, action, FromServer.OrderUpdate);
                    break;

                case ClientOperation.CancelOrder:
                    handle<ClientCancelOrderResponse>(message, action, FromServer.OrderCancel);
                    break;

                // Server-pushed events pass null as the callback, so they always go to their
                // FromServer stream even if a callback was removed for the same id.
                case ClientOperation.OrderClosed:
                    handle<ClientOrderClosedResponse>(message, null, FromServer.OrderClosed);
                    break;

                case ClientOperation.OrderStatusChanged:
                    handle<ClientOrderStatusChangedResponse>(message, null, FromServer.OrderStatusChanged);
                    break;

                case ClientOperation.DriverTakesOrder:
                    handle<ClientDriverTakesOrderResponse>(message, null, FromServer.DriverTakesOrder);
                    break;

                case ClientOperation.GetDriverPosition:
                    handle<ClientGetDriverPositionResponse>(message, action);
                    break;

                case ClientOperation.DriverSetSupplyTime:
                    handle<ClientDriverSetSupplyTimeResponse>(message, null, FromServer.DriverSetSupplyTime);
                    break;

                case ClientOperation.DriverSetLateTime:
                    handle<ClientDriverSetLateTimeResponse>(message, null, FromServer.DriverSetLateTime);
                    break;

                case ClientOperation.ClientInformed:
                    handle<ClientInformedResponse>(message, action);
                    break;

                case ClientOperation.GetOrders:
                    handle<ClientGetOrdersResponse>(message, action);
                    break;

                case ClientOperation.GetOrderRoutePoints:
                    handle<ClientGetOrderRoutePointsResponse>(message, action);
                    break;

                case ClientOperation.GetRoutePoints:
                    handle<ClientGetRoutePointsResponse>(message, action);
                    break;

                case ClientOperation.GetClientData:
                    handle<ClientGetClientDataResponse>(message, action);
                    break;

                case ClientOperation.UpdateClientData:
                    handle<ClientUpdateClientDataResponse>(message, action);
                    break;
            }
        }

        /// <summary>
        /// Delivers the parsed envelope to one target: the request callback if there is one,
        /// otherwise the state message on the UI thread; with neither, the reply is dropped.
        /// </summary>
        private static void handle<T>(string message, Action<ClientResponseBase> responseAction,
            IStateMessage<T> evenAction = null) where T : IResponse, new()
        {
            // The second argument builds a ClientResponseBase<T> from the base envelope with Id,
            // Operation and Error copied and Data left at its default; Json.Deserialize decides
            // when it is used.
            ClientResponseBase<T> response = Json.Deserialize<ClientResponseBase<T>>(message, () =>
            {
                ClientResponseBase envelope = Json.Deserialize<ClientResponseBase>(message);
                if (envelope == null)
                    return null;

                var responseWithoutData = new ClientResponseBase<T>();
                responseWithoutData.Id = envelope.Id;
                responseWithoutData.Operation = envelope.Operation;
                responseWithoutData.Error = envelope.Error;

                return responseWithoutData;
            });

            // Neither a typed nor a rebuilt envelope was produced, so there is nothing to deliver.
            if (response == null)
            {
                return;
            }

            if (responseAction != null)
            {
                // The callback runs on the thread that raised Message; it is not moved to the UI
                // thread.
                responseAction(response);
            }
            else
            {
                // Only pushed or unclaimed replies are marshalled to the UI thread; evenAction may
                // be null, and then nothing is sent.
                UiThread.Run(() => { evenAction?.Send(response.Data); });
            }
        }

        /// <summary>
        /// Overload for requests that cannot be cancelled.
        /// </summary>
        private Task<ResultWithError<TResponse>> waitResponse<TResponse>(
            IRequest<TResponse> request) where TResponse : IResponse
        {
            return waitResponse(request, CancellationToken.None);
        }

        /// <summary>
        /// Every completion path sets a ResultWithError result, and none faults the task: the
        /// reply, cancellation ("Canceled") or a failed send (LostConnection). TrySetResult lets
        /// the first path win and makes the later ones no-ops. With no token and a successful send,
        /// the task waits for a reply with no timeout.
        /// </summary>
        private Task<ResultWithError<TResponse>> waitResponse<TResponse>(IRequest<TResponse> requestData,
            CancellationToken cancellation) where TResponse : IResponse
        {
            // The request's own Operation becomes the envelope operation, and createRequest
            // assigns the id.
            ClientRequestBase<IRequest<TResponse>> request = createRequest(requestData.Operation, requestData);
            var taskCompletionSource = new TaskCompletionSource<ResultWithError<TResponse>>();
            // Registered before sending, so a fast reply cannot arrive before its callback exists.
            _actions.TryAdd(request.Id,
                a => { taskCompletionSource.TrySetResult(a.ToResultWithError<TResponse>()); });

            // Cancelling drops the callback and completes the task with an error; the request has
            // already been sent.
            cancellation.Register(_ =>
            {
                Action<ClientResponseBase> action;
                _actions.TryRemove(request.Id, out action);
                taskCompletionSource.TrySetResult(new ResultWithError<TResponse>("Canceled"));
            }, null);

            // A request that cannot be sent gets no reply: it completes at once as a lost connection.
            _connectionToServer.SendAsync(request).ContinueWith(sent =>
            {
                // A send counts as done only if its task ran to completion and returned true; a
                // false result, a fault or a cancellation of the send all fall through.
                if (sent.IsCompletedSuccessfully && sent.Result)
                    return;
                Action<ClientResponseBase> action;
                _actions.TryRemove(request.Id, out action);
                taskCompletionSource.TrySetResult(new ResultWithError<TResponse>(default(TResponse), ClientResponseError.LostConnection));
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Ids come from Interlocked.Increment on the shared counter, so concurrent callers get
        /// distinct ids; two callers racing from 5 receive 6 and 7.
        /// </summary>
        private static ClientRequestBase<T> createRequest<T>(ClientOperation operation, T requestData)
            where T : IRequest
        {
            var request = new ClientRequestBase<T>();
            request.Id = Interlocked.Increment(ref _requestId);
            request.Operation = operation;
            request.Data = requestData;
            return request;
        }

        public Task<ResultWithError<ClientLoginResponse>> Login(string phoneNumber)
        {
            return waitResponse(new ClientLoginRequest {PhoneNumber = phoneNumber});
        }

        public Task<ResultWithError<ClientLoginWithSmsCodeResponse>> Login(string phoneNumber,
            string smsCode)
        {
            return waitResponse(new ClientLoginWithSmsCodeRequest {PhoneNumber = phoneNumber, SmsCode = smsCode});
        }

        public Task<ResultWithError<ClientAddressByLocationResponse>> AddressByLocation(double longitude,
            double latitude)
        {
            return waitResponse(new ClientAddressByLocationRequest
            {
                Point = new WorldPoint(longitude, latitude)
            });
        }

        /// <summary>
        /// Only SearchAddress, GetPreOrderCost and CreateOrder accept a cancellation token; the
        /// other methods use CancellationToken.None.
        /// </summary>
        public Task<ResultWithError<ClientSearchAddressResponse>> SearchAddress(string query,
            CancellationToken cancellation)
        {
            return waitResponse(new ClientSearchAddressRequest {Query = query}, cancellation);
        }

        public Task<ResultWithError<ClientBuildingsForStreetResponse>> BuildingsForStreet(int streetId)
        {
            return waitResponse(new ClientBuildingsForStreetRequest {StreetId = streetId});
        }

        public Task<ResultWithError<ClientGetMapObjectResponse>> GetMapObject(int id, MapPointType pointType)
        {
            return waitResponse(new ClientGetMapObjectRequest {Id = id, PointType = pointType});
        }

        public Task<ResultWithError<ClientSettingsResponse>> GetSettings()
        {
            return waitResponse(new ClientSettingsRequest());
        }

        public Task<ResultWithError<ClientPreOrderCostResponse>> GetPreOrderCost(TaxiTypeEnum taxiType,
            OrderOptionEnum orderOptions, System.Collections.Generic.List<ClientMapObject> orderPoints,
            CancellationToken cancellation)
        {
            return waitResponse(new ClientPreOrderCostRequest
            {
                TaxiType = taxiType,
                OrderOptions = orderOptions,
                OrderPoints = orderPoints
            }, cancellation);
        }

        /// <summary>
        /// The caller's request object is sent as given, and its Operation property picks the
        /// operation code.
        /// </summary>
        public Task<ResultWithError<ClientCreateOrderResponse>> CreateOrder(
            ClientCreateOrderRequest clientCreateOrderRequest, CancellationToken cancellation)
        {
            return waitResponse(clientCreateOrderRequest, cancellation);
        }

        /// <summary>
        /// A CancelOrder reply that finds no pending callback is sent to FromServer.OrderCancel
        /// instead.
        /// </summary>
        public Task<ResultWithError<ClientCancelOrderResponse>> CancelOrder(int orderId)
        {
            return waitResponse(new ClientCancelOrderRequest {OrderId = orderId});
        }

        public Task<ResultWithError<ClientGetDriverPositionResponse>> GetDriverPosition(int? driverId)
        {
            // With no driver id the server is not called; the task completes at once with an empty
            // response and error Ok, so HasError is false.
            if (driverId == null)
                return
                    Task.FromResult(new ResultWithError<ClientGetDriverPositionResponse>(
                        new ClientGetDriverPositionResponse(), ClientResponseError.Ok));

            return waitResponse(new ClientGetDriverPositionRequest {DriverId = driverId.Value});
        }

        public Task<ResultWithError<ClientInformedResponse>> ClientInformed(int orderId)
        {
            return waitResponse(new ClientInformedRequest {OrderId = orderId});
        }

        public Task<ResultWithError<ClientGetOrdersResponse>> GetMyCurrentOrders()
        {
            return waitResponse(new ClientGetOrdersRequest {OrderType = ClientGetOrderType.Active});
        }

        public Task<ResultWithError<ClientGetOrdersResponse>> GetExecutedOrders(DateTime? endDateTime)
        {
            // EndDateTime is passed through as given, null included.
            return
                waitResponse(new ClientGetOrdersRequest {OrderType = ClientGetOrderType.Executed, EndDateTime = endDateTime});
        }

        public Task<ResultWithError<ClientGetOrderRoutePointsResponse>> GetOrderRoutePoints(int orderId)
        {
            return waitResponse(new ClientGetOrderRoutePointsRequest {OrderId = orderId});
        }

        public Task<ResultWithError<ClientGetRoutePointsResponse>> GetRoutePoints(WorldPoint fromPoint,
            WorldPoint toPoint)
        {
            // If either endpoint is null, no request is sent and an empty RoutePoints list comes
            // back with Ok, so callers can iterate it without a null check.
            if (fromPoint == null || toPoint == null)
                return Task.FromResult(new ResultWithError<ClientGetRoutePointsResponse>(
                    new ClientGetRoutePointsResponse {RoutePoints = new System.Collections.Generic.List<WorldPoint>()},
                    ClientResponseError.Ok));

            return waitResponse(new ClientGetRoutePointsRequest {From = fromPoint, To = toPoint});
        }

        public Task<ResultWithError<ClientGetClientDataResponse>> GetUserData()
        {
            return waitResponse(new ClientGetClientDataRequest());
        }

        public Task<ResultWithError<ClientUpdateClientDataResponse>> UpdateUserData(
            ClientDataModel clientDataModel)
        {
            return waitResponse(new ClientUpdateClientDataRequest {ClientData = clientDataModel});
        }
    }
}
