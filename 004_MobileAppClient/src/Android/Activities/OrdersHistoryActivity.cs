/*
 * Lists past orders through an adapter over the view model's ReactiveList. LoadMoreCommand fetches
 * the pages: it is run once in OnCreate and then by the bound button, so the paging state stays in
 * the view model. Each row shows the addresses, the status, the cost and the creation and closing
 * times.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Controls;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Client.Model;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    /// <summary>
    /// Past orders, newest first; the first page loads on open and "load more" adds the next,
    /// older one.
    /// </summary>
    [Activity(Label = "@string/MyOrders_History", ParentActivity = typeof(MainActivity))]
    public class OrdersHistoryActivity : AppCompatActivityBase<OrdersHistoryViewModel>
    {
        /// <summary>
        /// Day, month, four-digit year, then 24-hour hours and minutes.
        /// </summary>
        private const string DateFormat = "dd.MM.yyyy HH:mm";
        private Button _loadMoreButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            DisposeWithThis(ViewModel);
            SetContentView(Resource.Layout.OrdersHistoryActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            var lvOrders = FindViewById<ListView>(Resource.Id.lvOrders);
            lvOrders.Adapter = ViewModel.Orders.GetAdapter(GetOrderTemplate).DisposeWith(this);

            _loadMoreButton = FindViewById<Button>(Resource.Id.btnLoadMore);
            _loadMoreButton.Text = ViewModel.Localization.LoadMore;
            // The button is enabled and disabled by the command's can-execute state and runs the
            // command on a tap.
            this.BindCommand(ViewModel, a => a.LoadMoreCommand, a => a._loadMoreButton).DisposeWith(this);

            // Fetches the first page on open through the same command the button uses.
            ViewModel.LoadMoreCommand.Execute(null);
        }

        private View GetOrderTemplate(int index, ClientOrderModel order, View view)
        {
            var localization = ViewModel.Localization;
            // The recycled row is reused, since every field is set again below.
            view = view ?? View.Inflate(this, Resource.Layout.LvItemOrder, null);
            view.SetTextView(Resource.Id.textAddressFrom, $"{localization.From}: {order.AddressFrom}");
            view.SetTextView(Resource.Id.textAddressTo, $"{localization.To}: {order.AddressTo}");
            view.SetTextView(Resource.Id.textStatus, localization.LocalizeAsExecuted(order.StatusId));
            view.FindViewById<CostView>(Resource.Id.cvCost).Cost = order.Cost;
            // A cancelled order has a delete date instead of a close date.
            var closed = order.DateClose ?? order.DateDelete;
            // A missing date leaves its label followed by nothing; when both close dates are null,
            // the text after the closing label stays empty.
            view.SetTextView(Resource.Id.textDates,
                $"{localization.Created}: {order.DateCreate?.ToString(DateFormat)}, {Resource.String.OrderClosed.GetString()}: {closed?.ToString(DateFormat)}");
            return view;
        }
    }
}
