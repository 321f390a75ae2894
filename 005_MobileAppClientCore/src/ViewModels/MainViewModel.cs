/*
 * Backs the main menu. It mirrors the count of current orders and the current user's name and
 * phone number from the workflow state provider, and keeps the dispatcher phone list in step with
 * settings. Menu actions are forwarded to the provider's navigation methods. Only property changes
 * on the user data object that is current at construction are followed.
 */
using System.Windows.Input;
using System;
using System.Reactive;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Model;
using ReactiveUI;
using Splat;

namespace MobileApp.Client.Core.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private int _myCurrentOrdersCount;
        private string _userName;
        private string _userPhoneNumber;
        private readonly IWorkflowStateProvider _workflowStateProvider;
        private ReactiveList<global::Model.DispatcherPhoneNumber> _dispatcherPhoneNumbers = new ReactiveList<global::Model.DispatcherPhoneNumber>();

        public int MyCurrentOrdersCount
        {
            get => _myCurrentOrdersCount;
            private set => this.RaiseAndSetIfChanged(ref _myCurrentOrdersCount, value);
        }

        public string UserName
        {
            get => _userName;
            private set => this.RaiseAndSetIfChanged(ref _userName, value);
        }
        public string UserPhoneNumber
        {
            get => _userPhoneNumber;
            private set => this.RaiseAndSetIfChanged(ref _userPhoneNumber, value);
        }

        public ReactiveList<global::Model.DispatcherPhoneNumber> DispatcherPhoneNumbers
        {
            get => _dispatcherPhoneNumbers;
            private set => this.RaiseAndSetIfChanged(ref _dispatcherPhoneNumbers, value);
        }

        public ICommand CallToDispatcherCommand { get; }

        public MainViewModel(IWorkflowStateProvider workflowStateProvider, ICallService callService)
        {

            _workflowStateProvider = workflowStateProvider;
            // Counts are pushed as the provider's list changes, starting with its current count.
            _workflowStateProvider.MyCurrentOrders.WhenAnyValue(_ => _.Count)
                .Subscribe(count => MyCurrentOrdersCount = count).DisposeWith(this);

            var currentUserData = _workflowStateProvider.UserData.GetCurrentOrDefault();

            currentUserData.WhenAnyValue(_ => _.Name)
                .Subscribe(name => UserName = name).DisposeWith(this);
            currentUserData.WhenAnyValue(_ => _.PhoneNumber)
                .Subscribe(phoneNumber => UserPhoneNumber = phoneNumber).DisposeWith(this);

            // A null settings value leaves the previous list in place. A non-null one replaces the
            // whole list with a new copy, raising a single property change instead of per-item
            // events.
            _workflowStateProvider.Settings
                .ListenIncludeLatest(this, settings =>
                {
                    if (settings != null)
                    {
                        DispatcherPhoneNumbers = new ReactiveList<global::Model.DispatcherPhoneNumber>(settings.DispatcherPhoneNumbers);
                    }

                });

            // The command's parameter is the dispatcher entry that was chosen; a null entry sends
            // null to the call service.
            CallToDispatcherCommand =
                ReactiveCommand.Create<global::Model.DispatcherPhoneNumber>((global::Model.DispatcherPhoneNumber a) =>
                    callService.Call.Send(a?.Number));
        }

        /// <summary>
        /// Navigation is left to the workflow state provider; this view model keeps no navigation
        /// state.
        /// </summary>
        public void OpenOrdersActive()
        {
            _workflowStateProvider.ToOrdersActive();
        }
        public void OpenOrdersHistory()
        {
            _workflowStateProvider.ToOrdersHistory();
        }
        public void OpenUserData()
        {
            _workflowStateProvider.ToUserData();
        }
    }
}
