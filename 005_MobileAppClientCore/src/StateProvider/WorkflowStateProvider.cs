/*
 * Keeps the client's list of current orders in step with the server and drives the login and
 * navigation flow around it. Server push events from the proxy update, add or remove orders in
 * MyCurrentOrders by Id, and close and cancel events also send navigation messages that carry the
 * removed order. A successful login stores the phone number and loads settings, user data and the
 * current orders. It then picks the next screen from how many orders exist. The order list is also
 * reloaded on each reconnect, and Run connects to the fixed server address before opening the
 * login screen.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using Model;
using ReactiveUI;
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.StateProvider
{
    public sealed class WorkflowStateProvider : IWorkflowStateProvider
    {
        /// <summary>
        /// Fixed host and port that Run connects to.
        /// </summary>
        private const string ServerAddress = "taxi-server.example:17005";

        private readonly IConnectionToServer _connectionToServer;
        private readonly IServerProxy        _serverProxy;
        private readonly IStorage            _storage;
        private readonly ILocalizationService _localization;
        private readonly ISetAddressStateProvider _setAddressStateProvider;
        private readonly INavigationService _navigationService;
        private readonly IMessageNotificationService _messageNotification;
        /// <summary>
        /// One UserData instance is built from the proxy and storage, published through the
        /// UserData state message, and reloaded after each successful login.
        /// </summary>
        private readonly UserData _userData;

        public IStateMessage<IUserData> UserData { get; }

        public IStateMessage<Settings>  Settings { get; }

        /// <summary>
        /// Holds the current orders, kept unique by Id through AddOrder. Change tracking is on, so
        /// edits to items are reported to observers as well as adds and removes.
        /// </summary>
        public ReactiveList<ClientOrderModel> MyCurrentOrders { get; } = new ReactiveList<ClientOrderModel> { ChangeTrackingEnabled = true };

        public WorkflowStateProvider(
            IServerProxy         serverProxy,
            IConnectionToServer  connectionToServer,
            ISetAddressStateProvider setAddressStateProvider,
            IMessageNotificationService  messageNotification,
            INavigationService   navigationService,
            IStorage             storage,
            ILocalizationService localization,
            IMessageBus          bus)
        {
            _serverProxy = serverProxy;
            _setAddressStateProvider = setAddressStateProvider;
            _messageNotification = messageNotification;
            _navigationService = navigationService;
            _storage = storage;
            _localization = localization;
            _connectionToServer = connectionToServer;
            _userData = new UserData(_serverProxy, _storage);

            const string msName = nameof (WorkflowStateProvider) + ".";
            UserData = new MessageBusStateMessage<IUserData>(bus, msName + nameof (UserData));
            Settings = new MessageBusStateMessage<Settings>(bus, msName + nameof (Settings));

            // The user data object is published once here; later changes come from reloading that
            // same object rather than from sending a new one.
            UserData.Send(_userData);

            InitServerEvents();

            // On each reconnect, the order list is reloaded from the server through UiThread.Run.
            _connectionToServer.Recconect += (state, connectionState) => UiThread.Run(async () => await RefreshMyCurrentOrders());
        }

        private void InitServerEvents()
        {
            // A closed order is removed locally, and the closed-order screen receives it together
            // with the server response. If no local order had that Id, the order passed on is
            // null, whereas the cancel handler below stops in that case.
            _serverProxy.FromServer.OrderClosed.Listen(this, orderClosed =>
            {
                var order = RemoveOrder(orderClosed.OrderId);
                _navigationService.ToClosedOrder.Send(order, orderClosed);
            });

            // Works as an upsert: an order already held is updated in place from the server's
            // copy; otherwise the server's order object itself is added.
            _serverProxy.FromServer.OrderUpdate.Listen(this, response =>
                {
                    var isUpdated = UpdateOrder(response.Order.Id, model => model.Update(response.Order));
                    if (!isUpdated)
                    {
                        AddOrder(response.Order);
                    }
                });

            _serverProxy.FromServer.OrderCancel.Listen(this, cancelOrder =>
            {
                var order = RemoveOrder(cancelOrder.OrderId);
                if (order == null) return;
                _navigationService.ToCancelOrder.Send(order, cancelOrder);
            });

            _serverProxy.FromServer.OrderStatusChanged.Listen(this, response =>
                {
                    // Only a status change with delete type None updates the order; every other
                    // delete type in this event is dropped.
                    if (response.DeleteType == OrderDeleteTypeEnum.None)
                    {
                        UpdateOrder(response.OrderId, order => order.StatusId = response.OrderStatus);
                    }
                });


            // Status and driver details are set together on the matching order. Events for orders
            // not in the list are ignored, as in the two handlers below.
            _serverProxy.FromServer.DriverTakesOrder.Listen(this, response =>
                {
                    UpdateOrder(response.OrderId, order =>
                    {
                        order.StatusId = response.OrderStatus;
                        order.DriverInfo = response.DriverInfo;
                    });
                });


            _serverProxy.FromServer.DriverSetLateTime.Listen(this, response =>
            {
                UpdateOrder(response.OrderId, order => order.LateMinutes = response.LateMinutes);
            });


            _serverProxy.FromServer.DriverSetSupplyTime.Listen(this, response =>
            {
                UpdateOrder(response.OrderId, order => order.DateSupply = response.SupplyTime);
            });
                
        }

        /// <summary>
        /// Replaces the list with the server's current orders. A failed call or a null order list
        /// leaves the existing list untouched. Otherwise the clear and add run with change
        /// notifications suppressed, so observers get one reset instead of a notification for each
        /// item.
        /// </summary>
        public async Task RefreshMyCurrentOrders()
        {
            var result = await _serverProxy.GetMyCurrentOrders();
            if (result.HasError || result.Result.Orders == null)
            {
                return;
            }

            using (MyCurrentOrders.SuppressChangeNotifications())
            {
                MyCurrentOrders.Clear();
                MyCurrentOrders.AddRange(result.Result.Orders);
            }
        }

        /// <summary>
        /// A null order is ignored. An order whose Id is already held is not added twice, but
        /// navigation to it still happens.
        /// </summary>
        public void ExecuteOrder(ClientOrderModel order)
        {
            if (order == null)
                return;

            AddOrder(order);

            _navigationService.ToExecuteOrder.Send(order);
        }

        private ClientOrderModel GetOrderById(int orderId)
        {
            return MyCurrentOrders.FirstOrDefault(a => a.Id == orderId);
        }

        /// <summary>
        /// Returns the removed order, or null when no order has that Id.
        /// </summary>
        public ClientOrderModel RemoveOrder(int orderId)
        {
            var result = GetOrderById(orderId);
            if (result == null)
                return null;

            MyCurrentOrders.Remove(result);

            return result;
        }

        /// <summary>
        /// Adds only when no order with the same Id exists, so a duplicate is dropped rather than
        /// merged.
        /// </summary>
        private void AddOrder(ClientOrderModel order)
        {
            if (GetOrderById(order.Id) == null)
            {
                MyCurrentOrders.Add(order);
            }
        }

        /// <summary>
        /// Returns false only when no order has the Id; a found order still returns true when the
        /// action is null.
        /// </summary>
        private bool UpdateOrder(int orderId, Action<ClientOrderModel> updateAction)
        {
            var order = GetOrderById(orderId);
            if (order == null)
                return false;

            updateAction?.Invoke(order);

            return true;
        }

        public Task<bool> Login(string phoneNumber)
        {
            return LoginInternal(phoneNumber, null);
        }

        public Task<bool> Login(string phoneNumber, string smsCode)
        {
            return LoginInternal(phoneNumber, smsCode);
        }

        /// <summary>
        /// With no SMS code, this starts a login by phone number; with a code, it confirms the
        /// login. Returns true only for LoginStatus.Success.
        /// </summary>
        private async Task<bool> LoginInternal(string phoneNumber, string smsCode)
        {
            // A null or empty phone number returns false without calling the server.
            if (string.IsNullOrEmpty(phoneNumber))
                return false;

            LoginStatus status;
            if (string.IsNullOrEmpty(smsCode))
            {
                var loginResult = await _serverProxy.Login(phoneNumber);

                if (HasError(loginResult))
                {
                    return false;
                }

                status = loginResult.Result.LoginStatus;
                // The number the server returns replaces the one passed in, and that returned
                // number is what gets stored on success.
                phoneNumber = loginResult.Result.PhoneNumber;
            }
            else
            {
                var loginWithSmsResult = await _serverProxy.Login(phoneNumber, smsCode);
                if (HasError(loginWithSmsResult))
                {
                    return false;
                }

                status = loginWithSmsResult.Result.LoginStatus;
                phoneNumber = loginWithSmsResult.Result.PhoneNumber;
            }

            switch (status)
            {
                case LoginStatus.Success:
                    // The steps run in order: the phone number is saved, then settings, user data
                    // and orders are loaded, and only then is MyCurrentOrders checked. This way
                    // the choice between the supply address picker and the active orders reflects
                    // the freshly loaded list.
                    await _storage.PhoneNumber.Set(phoneNumber);
                    await OnSuccessLogin();
                    _navigationService.ToCreateOrder.Send();
                    if (MyCurrentOrders.IsEmpty)
                    {
                        _setAddressStateProvider.SetSupplyAddress.Send(true);
                    }
                    else
                    {
                        ToOrdersActive();
                    }
                    return true;

                case LoginStatus.NeedSmsActivation:
                    // Opens the SMS code screen and returns false.
                    _navigationService.ToLoginWithSmsActivation.Send();
                    break;

                case LoginStatus.Banned:
                    await Task.Yield();
                    _messageNotification.ShowMessage(_localization.YouAreBanned);
                    break;

                case LoginStatus.None:
                default:
                    break;
            }
            
            return false;
        }

        /// <summary>
        /// A settings failure is skipped with no message shown, and user data and orders are still
        /// loaded.
        /// </summary>
        private async Task OnSuccessLogin()
        {
            var settingsResult = await _serverProxy.GetSettings();
            if (!settingsResult.HasError)
            {
                Settings.Send(new Settings(settingsResult.Result));
            }

            await _userData.Load();

            await RefreshMyCurrentOrders();
        }

        /// <summary>
        /// Shows the server's error message to the user before reporting the failure.
        /// </summary>
        private bool HasError(ResultWithError resultWithError)
        {
            if (resultWithError.HasError)
            {
                _messageNotification.ShowMessage(resultWithError.ErrorMessage);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the address request and opens the address screen. It then returns a task that
        /// completes with the first value the UserAddress observable yields.
        /// </summary>
        public Task<ClientMapObject> SetAddress(ClientMapObject mapObject, bool isSupplyPoint)
        {
            _setAddressStateProvider.SetAddress.Send(Tuple.Create(mapObject, isSupplyPoint));
            _navigationService.ToSetAddress.Send();

            return _setAddressStateProvider.UserAddress.AsObservable(this, false).Take(1).ToTask();
        }
        
        public async Task Run()
        {
            // Navigation to the login screen waits until this connect task finishes.
            await _connectionToServer.Connect(ServerAddress);
            _navigationService.ToLogin.Send();
        }

        public void ToOrdersHistory()
        {
            _navigationService.ToOrdersHistory.Send();
        }

        /// <summary>
        /// With exactly one current order, it goes straight to that order through ExecuteOrder,
        /// whose AddOrder does nothing because the order is already held. With none or several
        /// orders, it opens the active orders list.
        /// </summary>
        public void ToOrdersActive()
        {
            if (MyCurrentOrders.Count == 1)
            {
                ExecuteOrder(MyCurrentOrders.FirstOrDefault());
                return;
            }

            _navigationService.ToOrdersActive.Send();
        }

        public void ToUserData()
        {
            _navigationService.ToUserData.Send();
        }

        public void ToLogIn()
        {
            _navigationService.ToLogin.Send();
        }
    }
}
