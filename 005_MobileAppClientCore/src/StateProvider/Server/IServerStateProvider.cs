/*
 * Declares one state message per server response type covering order updates, cancellations,
 * status changes, closing and driver actions.
 */
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.StateProvider.Server
{
	public interface IServerStateProvider
	{
		IStateMessage<Model.Server.ClientUpdateOrderResponse> OrderUpdate { get; }

		IStateMessage<Model.Server.ClientCancelOrderResponse> OrderCancel { get; }

		IStateMessage<Model.Server.ClientOrderStatusChangedResponse> OrderStatusChanged { get; }

		IStateMessage<Model.Server.ClientDriverTakesOrderResponse> DriverTakesOrder { get; }

		IStateMessage<Model.Server.ClientDriverSetSupplyTimeResponse> DriverSetSupplyTime { get; }

		IStateMessage<Model.Server.ClientDriverSetLateTimeResponse> DriverSetLateTime { get; }

		/// <summary>
		/// OrderClosed alone has a setter, so implementers must let callers replace it.
		/// </summary>
		IStateMessage<Model.Server.ClientOrderClosedResponse> OrderClosed { get; set; }
	}
}
