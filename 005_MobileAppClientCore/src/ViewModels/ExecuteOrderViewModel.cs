/*
 * Tracks one client order while it is being carried out. The order handed over through the
 * navigation service's ToExecuteOrder channel is taken and the channel is cleared. A timer then
 * polls the server for the driver's position and target, which feed a RoadTrekker that supplies
 * the route and its distance. Changes to the order's status drive the rest: search statuses reset
 * the map state, DrivenCustomer lists the remaining stops, and WaitingCustomer shows a cancellable
 * prompt whose dismissal is reported to the server. If no order was handed over, none of this is
 * set up and Route stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;

using MobileApp.Model;
using Model;
using ReactiveUI;

namespace MobileApp.Client.Core.ViewModels
{
    public class ExecuteOrderViewModel : BaseViewModel
    {
        private ClientOrderModel _order;
        private readonly RoadTrekker _roadTrekker;
        private readonly IServerProxy _serverProxy;
        private readonly ICallService _callService;
        private readonly IWorkflowStateProvider _workflowStateProvider;
        private readonly IMessageNotificationService _messageNotification;
        private WorldPoint _driverPosition;
        private string _minInWayInfo;
        /// <summary>
        /// Token source for the open driver-is-waiting prompt; null while no prompt is pending, and
        /// cancelled by any later status.
        /// </summary>
        private CancellationTokenSource _cancellation;
        /// <summary>
        /// Travel time per kilometre from settings, multiplied by the route distance in OnDistance
        /// to give the waiting-time text.
        /// </summary>
        private readonly double _averageOneKmTravelTime;
        private PointWithAddress _driverPointTo;
        private bool _isSearchingForCar;

        public ClientOrderModel Order
        {
            get => _order;
            private set => this.RaiseAndSetIfChanged(ref _order, value);
        }

        public WorldPoint DriverPosition
        {
            get => _driverPosition;
            private set => this.RaiseAndSetIfChanged(ref _driverPosition, value);
        }

        public string MinInWayInfo
        {
            get => _minInWayInfo;
            private set => this.RaiseAndSetIfChanged(ref _minInWayInfo, value);
        }
        public PointWithAddress DriverPointTo
        {
            get => _driverPointTo;
            private set => this.RaiseAndSetIfChanged(ref _driverPointTo, value);
        }

        public bool IsSearchingForCar
        {
            get => _isSearchingForCar;
            private set => this.RaiseAndSetIfChanged(ref _isSearchingForCar, value);
        }

        /// <summary>
        /// Same list instance as the RoadTrekker's route, so route updates reach the view without
        /// copying; stays null when the constructor returns early with no order.
        /// </summary>
        public ReactiveList<WorldPoint> Route { get; }

        public ReactiveList<PointWithAddress> AddressPoints { get; } = new ReactiveList<PointWithAddress>();

        public ExecuteOrderViewModel(INavigationService navigationService, IWorkflowStateProvider workflowStateProvider, IServerProxy serverProxy, ICallService callService, IMessageNotificationService messageNotification)
        {
            _workflowStateProvider = workflowStateProvider;
            _serverProxy = serverProxy;
            _callService = callService;
            _messageNotification = messageNotification;
            // Sending null after reading clears the channel, so a later instance does not pick up
            // the same order again.
            Order = navigationService.ToExecuteOrder.GetCurrentOrDefault();
            navigationService.ToExecuteOrder.Send(null);
            // With no order, no RoadTrekker, timer or subscriptions are created; the methods below
            // read Order and _roadTrekker without null checks.
            if (Order == null) return;
            {
                var settings = workflowStateProvider.Settings.GetCurrentOrDefault();
                _averageOneKmTravelTime = settings.AverageOneKmTravelTime;
                _roadTrekker = new RoadTrekker(_serverProxy);
                Route = _roadTrekker.Route;
                _roadTrekker.WhenAnyValue(_ => _.Distance)
                    .Subscribe(OnDistance).DisposeWith(this);

                // Entering a search status clears the driver position, target, route text and stop
                // list.
                this.WhenAnyValue(_ => _.IsSearchingForCar)
                    .Subscribe(isSearchingForCar =>
                    {
                        if (isSearchingForCar) Reset();
                    }).DisposeWith(this);

                // Fires at once and then every four seconds; UpdateDriverPosition itself returns
                // early for statuses without an assigned driver.
                Observable
                    .Timer(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(4))
                    .Subscribe(a => UpdateDriverPosition()).DisposeWith(this);

                Order
                    .WhenAnyValue(_ => _.StatusId)
                    .Subscribe(OrderStatusChanged).DisposeWith(this);
                // WhenAnyValue emits the current value on subscribe, so the stop list is built at
                // start if the customer is already being driven.
                Order
                    .WhenAnyValue(_ => _.OrderPoints)
                    .Subscribe(a => OrderPointsChanged(Order.OrderPoints)).DisposeWith(this);
            }
        }

        /// <summary>
        /// Builds the stop list shown while the customer is driven, skipping the first order point
        /// and numbering the rest from 1: points [A, B, C] give "1. B" and "2. C". Notifications
        /// are suppressed so the view gets one reset instead of an event per item.
        /// </summary>
        private void OrderPointsChanged(List<PointWithAddress> orderPoints)
        {
            if (Order.StatusId != OrderStatusEnum.DrivenCustomer) return;
            using (AddressPoints.SuppressChangeNotifications())
            {
                AddressPoints.Clear();
                for (var index = 1; index < orderPoints.Count; index++)
                {
                    var orderPoint = orderPoints[index];
                    AddressPoints.Add(new PointWithAddress
                    {
                        Longitude = orderPoint.Longitude,
                        Latitude = orderPoint.Latitude,
                        Address = $"{index}. {orderPoint.Address}"
                    });
                }
            }
        }

        /// <summary>
        /// The estimate is distance times per-km time, e.g. 3.5 × 2 = 7 passed to
        /// Localization.MinInWayInfo. It is set on the UI thread because the property is bound.
        /// </summary>
        private void OnDistance(double distance)
        {
            UiThread.Run(() =>
            {
                MinInWayInfo = Localization.MinInWayInfo(distance * _averageOneKmTravelTime);
            });
        }

        private void Reset()
        {
            _roadTrekker.Reset();
            AddressPoints.Clear();
            MinInWayInfo = string.Empty;
            DriverPointTo = null;
            DriverPosition = new WorldPoint();
        }

        private async void OrderStatusChanged(OrderStatusEnum status)
        {
            // Four statuses count as still searching; any other status turns the flag off without
            // a reset.
            IsSearchingForCar = status == OrderStatusEnum.NewOrder || status == OrderStatusEnum.NeedConfirm || status == OrderStatusEnum.OrderRejected || status == OrderStatusEnum.ExpiredOrder;

            if (status == OrderStatusEnum.DrivenCustomer)
            {
                OrderPointsChanged(Order.OrderPoints);
            }


            if (status == OrderStatusEnum.WaitingCustomer)
            {
                // Reuses an existing token source so a repeated WaitingCustomer status shares the
                // pending prompt's token.
                _cancellation = _cancellation ?? new CancellationTokenSource();
                // The prompt ends either when the user dismisses it, after which the server is
                // told, or when a later status cancels the token. That cancellation throws, and
                // the empty catch swallows it, so ClientInformed is skipped.
                try
                {
                    await _messageNotification.ShowMessage(Localization.DriverIsWaiting, _cancellation.Token);
                    ClientInformed();
                }
                catch
                {
                }

                // Cleared once the prompt ends either way, so the next WaitingCustomer status
                // creates a fresh token source.
                _cancellation = null;
            }

            // Relies on enum ordering: any status after WaitingCustomer dismisses an open waiting
            // prompt.
            if (status > OrderStatusEnum.WaitingCustomer)
            {
                _cancellation?.Cancel();
                _cancellation = null;
            }

        }

        /// <summary>
        /// Runs only while a driver is assigned and the order is taken, en route, waiting or
        /// driving. Every exception is caught because an exception thrown from async void would not
        /// return to the timer.
        /// </summary>
        public async void UpdateDriverPosition()
        {
            try
            {
                if ((Order.StatusId != OrderStatusEnum.TakeОrder &&
                     Order.StatusId != OrderStatusEnum.WentToCustomer &&
                     Order.StatusId != OrderStatusEnum.WaitingCustomer &&
                     Order.StatusId != OrderStatusEnum.DrivenCustomer) ||
                    Order.DriverInfo?.DriverId == null)
                {
                    return;
                }

                var resultWithError = await _serverProxy.GetDriverPosition(Order.DriverInfo.DriverId);
                var result = resultWithError.Result;
                if (result == null) return;

                // The target is updated before the position checks, so a new target is applied
                // even when the position is zero or unchanged.
                UpdateDriverPointTo(result.PointTo);

                var driverPosition = result.Position;
                if (driverPosition.IsNullOrZero()) return;
                if (driverPosition == _driverPosition) return;

                // The field is written directly and the change is then raised on the UI thread,
                // which keeps the route update off the UI thread.
                _driverPosition = driverPosition;
                _roadTrekker.UpdateFromPoint(_driverPosition);

                
                UiThread.Run(() =>
                {
                    this.RaisePropertyChanged(nameof(DriverPosition));
                });
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Matches the driver's target to an order point within 0.00001 degrees on each axis. A
        /// zero target clears DriverPointTo, and a target matching no order point also sets it to
        /// null without moving the route target.
        /// </summary>
        private void UpdateDriverPointTo(WorldPoint pointTo)
        {
            if (pointTo.IsNullOrZero())
            {
                if (DriverPointTo != null)
                {
                    UiThread.Run(() =>
                    {
                        DriverPointTo = null;
                    });
                }
                return;
            }

            // The target is unchanged within tolerance, so nothing is done.
            if (DriverPointTo?.ToWorldPoint() != null 
                && Math.Abs(DriverPointTo.ToWorldPoint().Latitude - pointTo.Latitude) < 0.00001 
                && Math.Abs(DriverPointTo.ToWorldPoint().Longitude - pointTo.Longitude) < 0.00001) return;

            var address = Order.OrderPoints?
                .FirstOrDefault(
                    a =>
                        Math.Abs(a.Latitude - pointTo.Latitude) < 0.00001 && Math.Abs(a.Longitude - pointTo.Longitude) < 0.00001);
            if (address != null)
            {
                // Nulling the last position makes the next poll's position count as new, so the
                // route is rebuilt from the driver to the new target.
                _driverPosition = null;
                _roadTrekker.SetPointTo(pointTo);
            }

            UiThread.Run(() =>
            {
                DriverPointTo = address;
            });
        }

        /// <summary>
        /// Returns true only when the user confirms, the server cancels the order and it is removed
        /// locally. It returns false if the user declines or the server reports an error.
        /// </summary>
        public async Task<bool> CancelOrder()
        {
            if (!await _messageNotification.ShowYesNoQuestion(Localization.CancelOrderQ))
                return false;

            ResultWithError<ClientCancelOrderResponse> resultWithError;
            // The busy indicator covers only the server call, not the prompts.
            using (MakeBusy())
            {
                resultWithError = await _serverProxy.CancelOrder(Order.Id);
            }
            // The order is removed locally only once the server has cancelled it; on an error it
            // stays, and so does the screen.
            if (await _messageNotification.ShowIfError(resultWithError))
                return false;
            _workflowStateProvider.RemoveOrder(Order.Id);

            await _messageNotification.ShowMessage(Localization.OrderWasCanceled);
            return true;
        }
        public void CallToDriver()
        {
            // If no driver is assigned, null is sent to the call service.
            _callService.Call.Send(Order.DriverInfo?.PhoneNumber);
        }

        /// <summary>
        /// Writing the returned status into Order fires the StatusId subscription, which calls
        /// OrderStatusChanged again with the new status.
        /// </summary>
        private async void ClientInformed()
        {
            var response = await _serverProxy.ClientInformed(Order.Id);
            if (this.HasError(response)) return;

            Order.StatusId = response.Result.OrderStatus;
        }

        /// <summary>
        /// On a server error this returns an empty list rather than null, so callers can iterate it
        /// unchecked.
        /// </summary>
        public async Task<List<WorldPoint>> GetOrderRoutePoints()
        {
            var resultWithError = await _serverProxy.GetOrderRoutePoints(Order.Id);
            if (resultWithError.HasError)
                return  new List<WorldPoint>();

            return resultWithError.Result.OrderRoutePoints;
        }

        
    }
}
