/*
 * Exposes one state message for each kind of order event the server pushes, each typed with its
 * response model and carried over the given message bus. All seven are created in the constructor,
 * which throws ArgumentNullException for a null bus.
 */
using System;
using MobileApp.Client.Model.Server;
using ReactiveUI;
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.StateProvider.Server
{
    public sealed class MessageBusServerStateProvider : IServerStateProvider
    {
        public MessageBusServerStateProvider(IMessageBus bus)
        {
            if (bus == null)
            {
                throw new ArgumentNullException(nameof(bus));
            }

            // Each channel name is the class name, a dot and the property name, for example
            // "MessageBusServerStateProvider.OrderUpdate", so every event type travels on its own
            // bus channel.
            const string msName = nameof (MessageBusServerStateProvider) + ".";
            OrderUpdate         = new MessageBusStateMessage<ClientUpdateOrderResponse>    (bus, msName + nameof (OrderUpdate));
            OrderCancel         = new MessageBusStateMessage<ClientCancelOrderResponse>    (bus, msName + nameof (OrderCancel));
            OrderStatusChanged  = new MessageBusStateMessage<ClientOrderStatusChangedResponse>(bus, msName + nameof (OrderStatusChanged));
            DriverTakesOrder    = new MessageBusStateMessage<ClientDriverTakesOrderResponse>  (bus, msName + nameof (DriverTakesOrder));
            DriverSetSupplyTime = new MessageBusStateMessage<ClientDriverSetSupplyTimeResponse> (bus, msName + nameof (DriverSetSupplyTime));
            DriverSetLateTime   = new MessageBusStateMessage<ClientDriverSetLateTimeResponse>  (bus, msName + nameof (DriverSetLateTime));
            OrderClosed         = new MessageBusStateMessage<ClientOrderClosedResponse>    (bus, msName + nameof (OrderClosed));
        }

        #region Implementation of IServerStateProvider

        public IStateMessage<ClientUpdateOrderResponse>     OrderUpdate         { get; }

        public IStateMessage<ClientCancelOrderResponse>     OrderCancel         { get; }

        public IStateMessage<ClientOrderStatusChangedResponse> OrderStatusChanged { get; }

        public IStateMessage<ClientDriverTakesOrderResponse>   DriverTakesOrder   { get; }

        public IStateMessage<ClientDriverSetSupplyTimeResponse>DriverSetSupplyTime { get; }

        public IStateMessage<ClientDriverSetLateTimeResponse>  DriverSetLateTime   { get; }

        /// <summary>
        /// Unlike the other six channels, OrderClosed has a public setter, so it can be replaced
        /// after construction.
        /// </summary>
        public IStateMessage<ClientOrderClosedResponse>        OrderClosed         { get; set; }

        #endregion
    }
}
