/*
 * Names each server operation; every request and response payload shown returns one of these from
 * IOperation.Operation, and ClientOperationMethod carries it under the key "O".
 */
namespace MobileApp.Client.Model
{
	public enum ClientOperation
	{
		/// <summary>
		/// None is 0, which is what an unset Operation holds; members are numbered consecutively,
		/// so inserting one renumbers all that follow it.
		/// </summary>
		None,
		Login,
		LoginWithSmsCode,
		GetAddressByLocation,
		SearchAddress,
		GetMapObject,
		BuildingsForStreet,
		GetSettings,
		GetPreOrderCost,
		CreateOrder,
		UpdateOrder,
		CancelOrder,
		OrderClosed,
		OrderStatusChanged,
		DriverTakesOrder,
		GetDriverPosition,
		DriverSetSupplyTime,
		DriverSetLateTime,
		ClientInformed,
		GetOrders,
		GetOrderRoutePoints,
		GetRoutePoints,
		GetClientData,
		UpdateClientData
	}
}
