/*
 * Lists the user's current orders by exposing the workflow state provider's MyCurrentOrders list
 * itself, so changes made there appear without copying.
 */
using System.Windows.Input;
using System.Reactive;
using System.Threading.Tasks;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Model;
using ReactiveUI;
using Splat;

namespace MobileApp.Client.Core.ViewModels
{
    public class OrdersActiveViewModel : BaseViewModel
    {
        private readonly IWorkflowStateProvider _workflowStateProvider;

        public ReactiveList<ClientOrderModel> Orders { get; }


        public ICommand ToExecuteOrderCommand { get; }

        public OrdersActiveViewModel(IWorkflowStateProvider workflowStateProvider)
        {
            _workflowStateProvider = workflowStateProvider;
            Orders = workflowStateProvider.MyCurrentOrders;

            // Choosing an order passes it to ExecuteOrder; the command is disposed together with
            // the view model.
            ToExecuteOrderCommand = ReactiveCommand.Create<ClientOrderModel>(_workflowStateProvider.ExecuteOrder).DisposeWith(this);
        }

        /// <summary>
        /// Returns the provider's task so the caller can await the refresh.
        /// </summary>
        public Task Refresh()
        {
            return _workflowStateProvider.RefreshMyCurrentOrders();
        }
    }
}
