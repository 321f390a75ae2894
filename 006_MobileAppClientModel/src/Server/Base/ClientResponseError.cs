/*
 * Error codes carried under the "E" key of each response envelope.
 */
namespace MobileApp.Client.Model.Server.Base
{
	public enum ClientResponseError
	{
		Ok,
		LostConnection,
		Reconnect,

		/// <summary>
		/// Numbering jumps here and then counts up by one: ServerError is 51, NotLogged 52, and so
		/// on up to OrderCantBeCreatedYouHaveNonApprovedOrder at 61.
		/// </summary>
		MethodNotFound = 50,

		ServerError,

		NotLogged,

		WrongSmsCode,

		SmsLimitIsOver,

		ClientNotFound,

		TariffNotFound,

		OrderPointsIsEmpty,

		OrderNotFound,

		DriverNotFound,

		TaxiNotFound,

		OrderCantBeCreatedYouHaveNonApprovedOrder
	}
}
