/*
 * A set of state messages, one per navigation target. The generic forms carry an order model, plus
 * a cancel or closed response where needed.
 */
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.Services
{
    public interface INavigationService
    {
        IStateMessage ToSetAddress { get; }

        IStateMessage ToCreateOrder { get; }

        IStateMessage ToLoginWithSmsActivation { get; }

        IStateMessage ToLogin { get; }

        IStateMessage<ClientOrderModel> ToExecuteOrder { get; }
        IStateMessage<ClientOrderModel, ClientCancelOrderResponse> ToCancelOrder { get; }
        /// <summary>
        /// Unlike the other members, this one has a setter, so the message instance can be replaced
        /// after construction.
        /// </summary>
        IStateMessage<ClientOrderModel, ClientOrderClosedResponse> ToClosedOrder { get; set; }

        IStateMessage ToOrdersActive { get; }
        IStateMessage ToOrdersHistory { get; }
        IStateMessage ToUserData { get; }
    }
}
