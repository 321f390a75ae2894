/*
 * Creates the app's navigation signals as message-bus state messages on one IMessageBus. Each
 * message is named "NavigationService." plus its property name. The parameterless messages
 * announce a screen change, and the typed ones carry a ClientOrderModel; for cancel and closed
 * they also carry the matching server response.
 */
using System;
using ReactiveUI;
using ReactiveUI.StateMessage;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;


namespace MobileApp.Client.Core.Services
{
    public class NavigationService : INavigationService
    {
        public NavigationService(IMessageBus bus)
        {
            // A null bus fails at construction rather than on the first navigation.
            if (bus == null)
                throw new ArgumentNullException("bus");

            // The prefix keeps these names apart on the shared bus; NotifyService uses the same
            // prefix for its "Notify" message.
            const string namePreffix = "NavigationService.";

            ToSetAddress = new MessageBusStateMessage(bus, namePreffix + "ToSetAddress");
            ToCreateOrder = new MessageBusStateMessage(bus, namePreffix + "ToCreateOrder");
            ToLoginWithSmsActivation = new MessageBusStateMessage(bus, namePreffix + "ToLoginWithSmsActivation");
            ToLogin = new MessageBusStateMessage(bus, namePreffix + "ToLogin");

            ToCancelOrder = new MessageBusStateMessage<ClientOrderModel, ClientCancelOrderResponse>(bus, namePreffix + "ToCancelOrder");
            ToClosedOrder = new MessageBusStateMessage<ClientOrderModel, ClientOrderClosedResponse>(bus, namePreffix + "ToClosedOrder");
            ToExecuteOrder = new MessageBusStateMessage<ClientOrderModel>(bus, namePreffix + "ToExecuteOrder");
            ToOrderWaitingForCar = new MessageBusStateMessage<ClientOrderModel>(bus, namePreffix + "ToOrderWaitingForCar");

            ToOrdersActive = new MessageBusStateMessage(bus, namePreffix + "ToOrdersActive");
            ToOrdersHistory = new MessageBusStateMessage(bus, namePreffix + "ToOrdersHistory");
            ToUserData = new MessageBusStateMessage(bus, namePreffix + "ToUserData");
        }

        #region INavigationService Members

        public IStateMessage ToSetAddress { get; private set; }
        public IStateMessage ToCreateOrder { get; private set; }
        public IStateMessage ToLoginWithSmsActivation { get; private set; }
        public IStateMessage ToLogin { get; private set; }
        public IStateMessage<ClientOrderModel> ToExecuteOrder { get; private set; }
        public IStateMessage<ClientOrderModel> ToOrderWaitingForCar { get; private set; }
        public IStateMessage<ClientOrderModel, ClientCancelOrderResponse> ToCancelOrder { get; private set; }
        /// <summary>
        /// ToClosedOrder alone has a public setter, so it can be replaced after construction.
        /// </summary>
        public IStateMessage<ClientOrderModel, ClientOrderClosedResponse> ToClosedOrder { get; set; }
        public IStateMessage ToOrdersActive { get; private set; }
        public IStateMessage ToOrdersHistory { get; private set; }
        public IStateMessage ToUserData { get; private set; }

        #endregion INavigationService Members
    }
}
