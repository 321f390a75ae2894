/*
 * The client's request surface toward the server: login, address lookup, settings, pricing, order
 * lifecycle, driver position, routes and user data. Every call returns a Task of ResultWithError
 * wrapping a typed response. IMessageNotificationService.ShowIfError accepts the non-generic
 * ResultWithError from the same namespace.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Model;
using MobileApp.Client.Core.StateProvider.Server;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;

namespace MobileApp.Client.Core.Server
{
    public interface IServerProxy
    {
        IServerStateProvider FromServer { get; }

        /// <summary>
        /// There are two Login overloads: one takes the phone number alone, the other the phone
        /// number plus an SMS code, and each returns its own response type.
        /// </summary>
        Task<ResultWithError<ClientLoginResponse>> Login(string phoneNumber);
        Task<ResultWithError<ClientLoginWithSmsCodeResponse>> Login(string phoneNumber, string smsCode);

        Task<ResultWithError<ClientAddressByLocationResponse>> AddressByLocation(double longitude, double latitude);
        /// <summary>
        /// Only SearchAddress, GetPreOrderCost and CreateOrder accept a CancellationToken. None of
        /// the other calls can be cancelled through this interface.
        /// </summary>
        Task<ResultWithError<ClientSearchAddressResponse>> SearchAddress(string query, System.Threading.CancellationToken cancellationToken);
        Task<ResultWithError<ClientBuildingsForStreetResponse>> BuildingsForStreet(int streetId);

        Task<ResultWithError<ClientGetMapObjectResponse>> GetMapObject(int id, MapPointType pointType);

        Task<ResultWithError<ClientSettingsResponse>> GetSettings();

        Task<ResultWithError<ClientPreOrderCostResponse>> GetPreOrderCost(TaxiTypeEnum taxiType, OrderOptionEnum orderOptions, List<ClientMapObject> orderPoints, System.Threading.CancellationToken cancellation);

        Task<ResultWithError<ClientCreateOrderResponse>> CreateOrder(ClientCreateOrderRequest clientCreateOrderRequest, System.Threading.CancellationToken cancellation);
        Task<ResultWithError<ClientCancelOrderResponse>> CancelOrder(int orderId);

        /// <summary>
        /// driverId is nullable, so callers may request a position without supplying an id.
        /// </summary>
        Task<ResultWithError<ClientGetDriverPositionResponse>> GetDriverPosition(int? driverId);

        Task<ResultWithError<ClientInformedResponse>> ClientInformed(int orderId);

        Task<ResultWithError<ClientGetOrdersResponse>> GetMyCurrentOrders();
        Task<ResultWithError<ClientGetOrdersResponse>> GetExecutedOrders(DateTime? endDateTime);
        Task<ResultWithError<ClientGetOrderRoutePointsResponse>> GetOrderRoutePoints(int orderId);

        Task<ResultWithError<ClientGetRoutePointsResponse>> GetRoutePoints(WorldPoint fromPoint, WorldPoint toPoint);

        Task<ResultWithError<ClientGetClientDataResponse>> GetUserData();
        Task<ResultWithError<ClientUpdateClientDataResponse>> UpdateUserData(ClientDataModel clientDataModel);
    }
}
