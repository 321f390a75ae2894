/*
 * Declares the workflow contract: a reactive list of current orders, state messages for user data
 * and settings, async login, address, refresh and Run operations, and void navigation-style
 * methods.
 */
using System.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.StateMessage;
using MobileApp.Client.Model;

namespace MobileApp.Client.Core.StateProvider
{
	public interface IWorkflowStateProvider
	{
		ReactiveList<ClientOrderModel> MyCurrentOrders { get; }

		IStateMessage<IUserData> UserData { get; }

		IStateMessage<Settings> Settings { get; }

		/// <summary>
		/// Takes an order id and returns a ClientOrderModel rather than a success flag.
		/// </summary>
		ClientOrderModel RemoveOrder(int orderId);

		void ExecuteOrder(ClientOrderModel order);

		Task<ClientMapObject> SetAddress(ClientMapObject clientMapObject, bool isSupplyPoint);

		Task Run();

		Task<bool> Login(string phoneNumber);

		Task<bool> Login(string phoneNumber, string smsCode);

		void ToOrdersHistory();

		void ToOrdersActive();

		Task RefreshMyCurrentOrders();

		void ToUserData();

		void ToLogIn();
	}
}
