/*
 * Keeps the user's name and phone number as observable properties and fills them from the server
 * when Load is awaited.
 */
using System.Threading.Tasks;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Server;
using ReactiveUI;

namespace MobileApp.Client.Core.StateProvider
{
	public class UserData : ReactiveObject, IUserData
	{
		private string _name;
		private string _phoneNumber;

		private readonly IStorage _storage;
		private readonly IServerProxy _serverProxy;

		public string Name
		{
			get { return _name; }
			set { this.RaiseAndSetIfChanged(ref _name, value); }
		}

		public string PhoneNumber
		{
			get { return _phoneNumber; }
			// Only Load can change the phone number. Name stays publicly settable, for example
			// after a successful save elsewhere.
			private set { this.RaiseAndSetIfChanged(ref _phoneNumber, value); }
		}

		internal UserData(IServerProxy serverProxy, IStorage storage)
		{
			_serverProxy = serverProxy;
			_storage = storage;
		}

		/// <summary>
		/// An error result or a missing ClientData returns early and leaves the current values as
		/// they were. Each setter raises a change only if its value differs.
		/// </summary>
		internal async Task Load()
		{
			var res = await _serverProxy.GetUserData();
			if(res.HasError)
				return;
			var userData = res.Result?.ClientData;
			if(userData == null)
				return;
			PhoneNumber = userData.PhoneNumber;
			Name = userData.Name;
		}
	}
}
