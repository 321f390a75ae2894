/*
 * Lets the user edit their name. It copies the current user data once, allows Save only while the
 * name differs, and sends the new name to the server. On success it writes the name back to the
 * shared user data and closes. Editing the phone number sends the user to the login flow.
 */
using System.Windows.Input;
using System;
using System.Reactive;
using System.Reactive.Linq;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Model;
using ReactiveUI;

namespace MobileApp.Client.Core.ViewModels
{
	public class UserDataViewModel : BaseViewModel
	{
		private string _phoneNumber;
		private string _name;

		private readonly IServerProxy _serverProxy;
		private readonly IUserData _userData;

		public string PhoneNumber
		{
			get { return _phoneNumber; }
			private set { this.RaiseAndSetIfChanged(ref _phoneNumber, value); }
		}

		public string Name
		{
			get { return _name; }
			set { this.RaiseAndSetIfChanged(ref _name, value); }
		}

		public ICommand EditPhoneNumberCommand { get; }
		public ReactiveCommand<Unit, Unit> SaveCommand { get; }
		public ReactiveCommand<Unit, Unit> CloseViewCommand { get; }

		public UserDataViewModel(IWorkflowStateProvider workflow, IServerProxy serverProxy)
		{
			_serverProxy = serverProxy;
			// The values are copied once, so later changes to the shared data are not reflected
			// here.
			_userData = workflow.UserData.GetCurrentOrDefault();
			PhoneNumber = _userData.PhoneNumber;
			Name = _userData.Name;

			SaveCommand = ReactiveCommand.Create(Save, this.WhenAnyValue(_ => _.Name, (name) => name != _userData.Name));
			EditPhoneNumberCommand = ReactiveCommand.Create(workflow.ToLogIn);
			CloseViewCommand = ReactiveCommand.Create(() => { });
		}

		private async void Save()
		{
			// Guards against a save with no change, since the method can also be called while the
			// command's state is stale.
			if(_userData.Name == Name)
				return;

			using(MakeBusy(Localization.Busy.Saving))
			{
				var result = await _serverProxy.UpdateUserData(new ClientDataModel
				{
					Name = Name
				});
				// On error the view stays open and the local name is kept, so Save can be tried again.
				if(result.HasError)
					return;
				_userData.Name = Name;
				// The command body is empty, so closing depends on whoever observes its execution.
				await CloseViewCommand.Execute();
			}
		}

	}
}
