/*
 * Lists the active orders from the view model's ReactiveList through an adapter that redraws the
 * rows when that list changes. A row tap passes that row's order to ToExecuteOrderCommand.
 * OnResume calls Refresh, which loads the orders.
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

namespace MobileApp.Client.Android.Activities
{
    /// <summary>
    /// The current orders; a tap opens the order's screen. The list is reloaded from the server
    /// each time the screen comes to the front.
    /// </summary>
    [Activity(Label = "@string/MyOrders_Active", ParentActivity = typeof(MainActivity))]
    public class OrdersActiveActivity : AppCompatActivityBase<OrdersActiveViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            DisposeWithThis(ViewModel);
            SetContentView(Resource.Layout.OrdersActiveActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            var lvOrders = FindViewById<ListView>(Resource.Id.lvOrders);
            lvOrders.Adapter = ViewModel.Orders.GetAdapter(GetOrderTemplate).DisposeWith(this);
            lvOrders.ItemClick += (sender, args) => ViewModel.ToExecuteOrderCommand.Execute(ViewModel.Orders[args.Position]);
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // OnResume also runs right after OnCreate, so the first load of the list happens here
            // too.
            await ViewModel.Refresh();
        }

        private View GetOrderTemplate(int index, ClientOrderModel order, View view)
        {
            var localization = ViewModel.Localization;
            // The recycled row is reused; every field is set again below, so no old text remains.
            view = view ?? View.Inflate(this, Resource.Layout.LvItemOrder, null);
            view.SetTextView(Resource.Id.textAddressFrom, $"{localization.From}: {order.AddressFrom}");
            view.SetTextView(Resource.Id.textAddressTo, $"{localization.To}: {order.AddressTo}");
            // Active statuses use LocalizeAsActive; the history screen uses LocalizeAsExecuted for
            // the same status ids.
            view.SetTextView(Resource.Id.textStatus, localization.LocalizeAsActive(order.StatusId));
            view.FindViewById<CostView>(Resource.Id.cvCost).Cost = order.Cost;
            // The row layout is shared with the history screen; active orders hide its dates line.
            view.FindViewById<TextView>(Resource.Id.textDates).Visibility = ViewStates.Gone;
            return view;
        }
    }
}
