/*
 * Drives the order form: the supply point, the later points, taxi type, options, notes and added
 * cost, which it turns into a create-order request. The point list starts with two placeholder
 * entries. Picking an address goes through the workflow state, and the point it returns replaces
 * the one that was picked. An add-point placeholder is appended again once every point is filled.
 * Settings from the workflow state refill the taxi types and options. Any change to the points,
 * taxi type or option selection asks the server for a fresh pre-order price and cancels the
 * previous request.
 */
using System.Windows.Input;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Core.Server;
using Model;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Model;
using ReactiveUI;
using ReactiveUI.Extension.Selectable;

namespace MobileApp.Client.Core.ViewModels
{
    public class CreateOrderViewModel : BaseViewModel
    {
        public ReactiveList<ClientTaxiTypeModel> TaxiTypes { get; } = new ReactiveList<ClientTaxiTypeModel>(); 

        public ReactiveList<ClientMapObject> OrderPoints { get; } = new ReactiveList<ClientMapObject>{ ChangeTrackingEnabled = true };

        /// <summary>
        /// With ChangeTrackingEnabled, ItemChanged reports property changes inside the items; the
        /// cost refresh relies on it to catch IsSelected flips.
        /// </summary>
        public ReactiveList<ISelectableModel<OrderOptionMobile>> OrderOptions { get; } = new ReactiveList<ISelectableModel<OrderOptionMobile>>() { ChangeTrackingEnabled = true };

        public ClientTaxiTypeModel SelectedTaxiType
        {
            get { return _selectedTaxiType; }
            set { this.RaiseAndSetIfChanged(ref _selectedTaxiType, value); }
        }
        private ClientTaxiTypeModel _selectedTaxiType;

        public decimal? PreCost
        {
            get { return _preCost; }
            set { this.RaiseAndSetIfChanged(ref _preCost, value); }
        }
        private decimal? _preCost;

        public decimal AddedCost
        {
            get { return _addedCost; }
            set { this.RaiseAndSetIfChanged(ref _addedCost, value); }
        }
        private decimal _addedCost;

        public string Notes
        {
            get { return _notes; }
            set { this.RaiseAndSetIfChanged(ref _notes, value); }
        }
        private string _notes;

        private readonly ClientMapObject _orderSupplyPoint;
        private readonly ClientMapObject _orderAddNewPoint;
        private readonly IServerProxy _serverProxy;
        private readonly IWorkflowStateProvider _workflowState;
        private readonly IMessageNotificationService _messageNotification;

        public ICommand SetAddressCommand { get; }

        public ICommand RemoveAddressCommand { get; }

        public ICommand CreateOrderCommand { get; }

        public CreateOrderViewModel(
            IServerProxy serverProxy, 
            IWorkflowStateProvider workflowState, 
            ISetAddressStateProvider setAddressStateProvider, 
            IMessageNotificationService messageNotification,
            ILocalizationService localizationService
        )
        {
            _serverProxy = serverProxy;
            _workflowState = workflowState;
            _messageNotification = messageNotification;
            // Placeholders read their label from the localization service each time their address
            // is asked for, so they follow a culture change.
            _orderSupplyPoint = new OrderPoint(() => localizationService.OrderSupplyPoint);
            _orderAddNewPoint = new OrderPoint(() => localizationService.OrderToPoint);

            OrderPoints.Add(_orderSupplyPoint);
            OrderPoints.Add(_orderAddNewPoint);

            _workflowState.Settings.ListenIncludeLatest(this, settings =>
            {
                if (settings == null)
                    return;
                
                // The list is rebuilt with notifications suppressed, so observers see one reset
                // instead of one event per item. The first taxi type then becomes selected, or
                // null when there is none.
                using(TaxiTypes.SuppressChangeNotifications())
                {
                    TaxiTypes.Clear();

                    if (settings.TaxiTypes != null)
                        TaxiTypes.AddRange(settings.TaxiTypes);
                }
                SelectedTaxiType = TaxiTypes.FirstOrDefault();

                using(OrderOptions.SuppressChangeNotifications())
                {
                    OrderOptions.Clear();
                    if (settings.OrderOptions != null)
                        OrderOptions.AddRange(settings.OrderOptions.Select(a => new SelectableModel<OrderOptionMobile>(a)));
                }
            });

            SetAddressCommand = ReactiveCommand.Create<ClientMapObject>(SetAddress);
            RemoveAddressCommand = ReactiveCommand.Create<ClientMapObject>(RemoveAddress);

            // Creation is allowed only when the first point is not empty. An empty list gives null
            // from the ?. chain, and null is not false, so the command stays disabled.
            var canCreateOrderObservable = OrderPoints.Changed.Select(_ => OrderPoints.FirstOrDefault()?.IsEmpty == false);
            CreateOrderCommand = ReactiveCommand.Create(CreateOrder, canCreateOrderObservable);

            // A value from any of these sources recomputes the pre-order price; the values
            // themselves are ignored.
            Observable
                .Merge(
                    canCreateOrderObservable,
                    this.WhenAnyValue(_ => _.SelectedTaxiType).Select(a => SelectedTaxiType != null),
                    OrderOptions.ItemChanged.Where(a => a.PropertyName == "IsSelected").Select(a => true)
                )
                .Subscribe(a=> UpdateOrderCost());

            // When the state provider signals a supply address, the first point is edited as if
            // the user had picked it.
            setAddressStateProvider.SetSupplyAddress.ListenIncludeLatest(this, setSupplyAddress =>
            {
                if (setSupplyAddress)
                    SetAddress(OrderPoints.FirstOrDefault());
            });
        }

        /// <summary>
        /// Placeholders are never removed. If fewer than two points remain, the supply placeholder
        /// goes back in front. Removing A from [A, B] leaves [B], which becomes [supply
        /// placeholder, B]. Removing A from [A, B, add-new placeholder] leaves [B, add-new
        /// placeholder], and B becomes the first point.
        /// </summary>
        private void RemoveAddress(ClientMapObject mapObject)
        {
            if (CanRemoveOrderPoint(mapObject))
                OrderPoints.Remove(mapObject);

            if (OrderPoints.Count < 2)
                OrderPoints.Insert(0, _orderSupplyPoint);
        }

        /// <summary>
        /// The point's position decides two things: whether the workflow treats it as the supply
        /// point (index 0), and which slot the returned point replaces. On a null result the list
        /// is left as it was.
        /// </summary>
        private async void SetAddress(ClientMapObject mapObject)
        {
            if (mapObject == null)
                return;
            var index = OrderPoints.IndexOf(mapObject);
            if (index < 0)
                return;

            var newMapObject = await _workflowState.SetAddress(mapObject, index == 0);
            if (newMapObject == null)
                return;
            OrderPoints[index] = newMapObject;

            if (OrderPoints.All(a => !a.IsEmpty))
                //Add next order point
                OrderPoints.Add(_orderAddNewPoint);
        }

        /// <summary>
        /// Placeholder point whose address text comes from a delegate. CanRemoveOrderPoint uses
        /// this type to tell placeholders from real points.
        /// </summary>
        class OrderPoint : ClientMapObject
        {
            private readonly Func<string> _getAddress;

            public OrderPoint(Func<string> getAddress)
            {
                _getAddress = getAddress;
            }

            public override string GetAddress()
            {
                return _getAddress.Invoke();
            }
        }

        private async void CreateOrder()
        {
            // With an existing order, the user is asked first. A null answer ends here, false goes
            // to the active orders, and any other answer goes on to create.
            if (!_workflowState.MyCurrentOrders.IsEmpty)
            {
                var result  = await _messageNotification.ShowYesNoCancelQuestion(Localization.YouAlreadyHaveOrderCreateNewQuestion, Localization.Create, Localization.GoToOrder, Localization.Cancel);
                if (result == null)
                    return;
                if (false == result)
                {
                    _workflowState.ToOrdersActive();
                    return;
                }
            }

            if (SelectedTaxiType == null)
                return;
            var orderPoints = GetOrderPoints();
            if (orderPoints.Count == 0)
                return;
            // Busy state covers only the server call, and disposal clears it even when the method
            // returns early on an error.
            using (MakeBusy())
            {
                var result = await _serverProxy.CreateOrder(new ClientCreateOrderRequest
                {
                    OrderPoints = orderPoints,
                    OrderOptions = GetOrderOption(),
                    TaxiType = SelectedTaxiType.TaxiType,
                    Notes = Notes,
                    AddCost = AddedCost
                }, CancellationToken.None);

                // An error from the server is shown through ErrorMessage. A null response or a
                // missing Result also stops here, without a message.
                if (HasError(result))
                    return;

                _workflowState.ExecuteOrder(result.Result.Order);
            }
        }

        private CancellationTokenSource _updateOrderCostCancellationToken;

        private async void UpdateOrderCost()
        {
            // Each call first cancels the previous call's token, even when this call then returns
            // early, so an older price request still in flight gets cancelled.
            _updateOrderCostCancellationToken?.Cancel();
            _updateOrderCostCancellationToken = new CancellationTokenSource();

            // Without a taxi type, PreCost keeps its old value; without any filled point it is
            // cleared to null. A failed or null response also leaves it unchanged.
            if (SelectedTaxiType == null)
                return;
            var orderPoints = GetOrderPoints();
            if (orderPoints.Count == 0)
            {
                PreCost = null;
                return;
            }
            var result = await _serverProxy.GetPreOrderCost(SelectedTaxiType.TaxiType, GetOrderOption(), orderPoints, _updateOrderCostCancellationToken.Token);
            if (result.HasError)
                return;
            var response = result.Result;
            if (response == null)
                return;
            PreCost = response.Cost;
        }

        /// <summary>
        /// Combines the masks of the selected options with bitwise OR. For example, masks 1 and 4
        /// selected give 5, and nothing selected gives the enum's zero value.
        /// </summary>
        private OrderOptionEnum GetOrderOption()
        {
            var optionEnum = default(OrderOptionEnum);
            foreach (var selectableModel in OrderOptions.Where(a => a.IsSelected))
            {
                optionEnum |= selectableModel.Model.Mask;
            }
            return optionEnum;
        }

        private System.Collections.Generic.List<ClientMapObject> GetOrderPoints()
        {
            return OrderPoints.Where(a => !a.IsEmpty).ToList();
        }

        /// <summary>
        /// Only points of the nested OrderPoint type are protected from removal.
        /// </summary>
        public bool CanRemoveOrderPoint(ClientMapObject mapObject)
        {
            return !(mapObject is OrderPoint);
        }
    }
}
