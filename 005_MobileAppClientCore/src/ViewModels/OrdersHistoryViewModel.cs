/*
 * Pages through the user's executed orders and appends each batch the server returns to Orders.
 */
using System.Windows.Input;
using System;
using System.Linq;
using System.Threading.Tasks;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Model;
using ReactiveUI;

namespace MobileApp.Client.Core.ViewModels
{
    public class OrdersHistoryViewModel : BaseViewModel
    {
        private readonly IServerProxy _serverProxy;

        public ICommand LoadMoreCommand { get; }

        public ReactiveList<ClientOrderModel> Orders { get; } = new ReactiveList<ClientOrderModel>();

        public OrdersHistoryViewModel(IServerProxy serverProxy)
        {
            _serverProxy = serverProxy;
            LoadMoreCommand = ReactiveCommand.CreateFromTask(LoadMore);
        }

        /// <summary>
        /// Appends without clearing. An error or a missing order list leaves Orders as it was.
        /// </summary>
        private async Task LoadOrders(DateTime? dateTime)
        {
            var res = await _serverProxy.GetExecutedOrders(dateTime);
            if (res.HasError || res.Result?.Orders == null)
                return;

            using(Orders.SuppressChangeNotifications())
                Orders.AddRange(res.Result.Orders);
        }

        /// <summary>
        /// The next page's cursor is the earliest close or delete date among the loaded orders,
        /// taking the earlier one when both exist; the first call sends null. LINQ Min skips nulls
        /// and gives null when no order has that date. When neither date exists at all, the
        /// comparison is false and null is sent.
        /// </summary>
        public Task LoadMore()
        {
            if (Orders.Count == 0)
                return LoadOrders(null);

            var minDateClose = Orders.Where(a => a.DateClose.HasValue).Min(a => a.DateClose);
            var minDateDeleted = Orders.Where(a => a.DateDelete.HasValue).Min(a => a.DateDelete);


            if (!minDateDeleted.HasValue && minDateClose.HasValue)
                return LoadOrders(minDateClose);
            if (!minDateClose.HasValue && minDateDeleted.HasValue)
                return LoadOrders(minDateDeleted);

            if (minDateClose < minDateDeleted)
                return LoadOrders(minDateClose);

            return LoadOrders(minDateDeleted);
        }
    }
}
