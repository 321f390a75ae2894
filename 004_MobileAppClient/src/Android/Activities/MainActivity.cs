/*
 * Builds the main screen: a drawer layout with a left navigation menu and a right settings panel,
 * plus two fragments for creating an order and its options. The menu header shows the user name
 * and phone number bound from MainViewModel. Subscriptions keep the active-orders title and the
 * dispatcher item in step with the view model. Menu taps either call view model methods or show
 * the dispatcher dialog. The nested toggle changes the action bar title depending on which drawer
 * is open.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Activities.Fragments;
using MobileApp.Client.Android.Activities.Fragments.Dialogs;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    [Activity(Label = "@string/ApplicationName")]
    public class MainActivity : AppCompatActivityBase<MainViewModel>
    {
        private DrawerLayout _drawerLayout;
        private MyActionBarDrawerToggle _barDrawerToggle;
        private NavigationView _navigationViewLeftMenu;
        private NavigationView _navigationViewRightMenu;
        private TextView _userName;
        private TextView _userPhoneNumber;
        private IMenuItem _menuUserData;
        private IMenuItem _menuOrdersActive;
        private IMenuItem _menuOrdersHistory;
        private IMenuItem _menuCallToDispatcher;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.main);

            _navigationViewLeftMenu = FindViewById<NavigationView>(Resource.Id.leftMenu);
            _navigationViewRightMenu = FindViewById<NavigationView>(Resource.Id.rightMenu);
            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            // Titles: LeftMenu while the left drawer is open, RightMenu for the right one, and
            // Empty when a drawer closes.
            _barDrawerToggle = new MyActionBarDrawerToggle(this, _drawerLayout, _navigationViewLeftMenu, _navigationViewRightMenu, Resource.String.LeftMenu, Resource.String.RightMenu, Resource.String.Empty);
            // The toggle is registered as a listener so its OnDrawerOpened and OnDrawerClosed
            // overrides run. The DrawerClosed event handler below runs as well.
            _drawerLayout.AddDrawerListener(_barDrawerToggle);
            _drawerLayout.DrawerClosed += DrawerLayoutOnDrawerClosed;


            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // SyncState runs after the home button is enabled, so the drawer indicator matches the
            // drawer's current state.
            _barDrawerToggle.SyncState();

            // CommitAllowingStateLoss lets the commit go through even after state has been saved,
            // accepting that the change may not survive a restore.
            FragmentManager.BeginTransaction().Replace(Resource.Id.createOrderFragment, new CreateOrderFragment()).CommitAllowingStateLoss();
            FragmentManager.BeginTransaction().Replace(Resource.Id.orderOptionsFragment, new OrderOptionsFragment()).CommitAllowingStateLoss();


            _navigationViewLeftMenu = FindViewById<NavigationView>(Resource.Id.leftMenu);
            _navigationViewLeftMenu.NavigationItemSelected += OnLeftMenuNavigationItemSelected;

            // The name and phone fields live in the first header view of the left menu, not in the
            // activity layout.
            var headerView = _navigationViewLeftMenu.GetHeaderView(0);
            _userName = headerView.FindViewById<TextView>(Resource.Id.textName);
            _userPhoneNumber = headerView.FindViewById<TextView>(Resource.Id.textPhoneNumber);
            this.OneWayBind(ViewModel, a => a.UserName, a => a._userName.Text);
            this.OneWayBind(ViewModel, a => a.UserPhoneNumber, a => a._userPhoneNumber.Text);


            var menu = _navigationViewLeftMenu.Menu;
            _menuUserData = menu.FindItem(Resource.Id.user_data);
            _menuOrdersActive = menu.FindItem(Resource.Id.my_orders_active);
            _menuOrdersHistory = menu.FindItem(Resource.Id.my_orders_history);
            _menuCallToDispatcher = menu.FindItem(Resource.Id.call_to_dispatcher);

            // The base title is read once. With 3 active orders the item reads "<title> (3)"; with
            // 0 it shows the bare title.
            var menuName = Resource.String.MyOrders_Active.GetString();

            ViewModel
                .WhenAnyValue(a => a.MyCurrentOrdersCount)
                .Subscribe(ordersCount =>
                {
                    _menuOrdersActive.SetTitle(ordersCount > 0 ? $"{menuName} ({ordersCount})" : $"{menuName}");
                })
                .DisposeWith(this);

            ViewModel
                .WhenAnyValue(a => a.DispatcherPhoneNumbers)
                .Subscribe(a =>
                {
                    // The call-dispatcher item is hidden while the phone number collection is
                    // empty.
                    _menuCallToDispatcher.SetVisible(!a.IsEmpty);
                })
                .DisposeWith(this);


            this.CheckForUpdate();
        }

        /// <summary>
        /// Closing either drawer unchecks all four items, so no entry stays highlighted the next
        /// time a drawer opens.
        /// </summary>
        private void DrawerLayoutOnDrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs args)
        {
            _menuUserData.SetChecked(false);
            _menuOrdersActive.SetChecked(false);
            _menuOrdersHistory.SetChecked(false);
            _menuCallToDispatcher.SetChecked(false);
        }

        private void OnLeftMenuNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs args)
        {
            // The left drawer closes before the action runs, whichever item was tapped. Item ids
            // not listed below only close the drawer.
            _drawerLayout.CloseDrawer(_navigationViewLeftMenu);

            switch (args.MenuItem.ItemId)
            {
                case Resource.Id.user_data:
                    ViewModel.OpenUserData();
                    break;

                case Resource.Id.my_orders_active:
                    ViewModel.OpenOrdersActive();
                    break;

                case Resource.Id.my_orders_history:
                    ViewModel.OpenOrdersHistory();
                    break;

                case Resource.Id.call_to_dispatcher:
                    // The dialog gets the current numbers and the command to run for the one the
                    // user picks.
                    CallToDispatcherDialog.Show(this, ViewModel.DispatcherPhoneNumbers, ViewModel.CallToDispatcherCommand);
                    break;
            }
        }

        /// <summary>
        /// With no base call, the back button is swallowed on this screen.
        /// </summary>
        public override void OnBackPressed()
        {
            // ignore
        }

        /// <summary>
        /// The home button and the settings item each toggle their own drawer. Opening one drawer
        /// closes the other, so the two are never open through these buttons at the same time.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    if (_drawerLayout.IsDrawerOpen(_navigationViewLeftMenu))
                    {
                        _drawerLayout.CloseDrawer(_navigationViewLeftMenu);
                    }
                    else
                    {
                        _drawerLayout.OpenDrawer(_navigationViewLeftMenu);
                        _drawerLayout.CloseDrawer(_navigationViewRightMenu);
                    }
                    return true;

                case Resource.Id.action_settings:
                    if (_drawerLayout.IsDrawerOpen(_navigationViewRightMenu))
                    {
                        _drawerLayout.CloseDrawer(_navigationViewRightMenu);
                    }
                    else
                    {
                        _drawerLayout.OpenDrawer(_navigationViewRightMenu);
                        _drawerLayout.CloseDrawer(_navigationViewLeftMenu);
                    }
                    return true;
            }

            // Any other item is left to the base handling.
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MainMenu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// The base toggle receives only the left-open and closed strings. This subclass adds a
        /// separate title for the right drawer and sets the closed title as soon as it is
        /// constructed.
        /// </summary>
        public class MyActionBarDrawerToggle : ActionBarDrawerToggle
        {
            private readonly AppCompatActivity _hostActivity;
            private readonly int _leftOpenedResource;
            private readonly int _rightOpenedResource;
            private readonly int _closedResource;
            private readonly View _leftView;
            private readonly View _rightView;

            public MyActionBarDrawerToggle(AppCompatActivity host, DrawerLayout drawerLayout, View leftView, View rightView, int leftOpenedResource, int rightOpenedResource, int closedResource)
                : base(host, drawerLayout, leftOpenedResource, closedResource)
            {
                _hostActivity = host;
                _leftOpenedResource = leftOpenedResource;
                _rightOpenedResource = rightOpenedResource;
                _closedResource = closedResource;
                _rightView = rightView;
                _leftView = leftView;

                _hostActivity.SupportActionBar.SetTitle(_closedResource);
            }

            public override void OnDrawerOpened(View drawerView)
            {
                // The opened view is matched by reference against the two stored drawers. If it
                // matches neither, the title stays unchanged.
                if (drawerView == _leftView)
                {
                    _hostActivity.SupportActionBar.SetTitle(_leftOpenedResource);
                }

                if (drawerView == _rightView)
                {
                    _hostActivity.SupportActionBar.SetTitle(_rightOpenedResource);
                }

                // The base call keeps the standard toggle behaviour for the indicator.
                base.OnDrawerOpened(drawerView);
            }

            public override void OnDrawerClosed(View drawerView)
            {
                // The closed title is restored whichever drawer closed.
                _hostActivity.SupportActionBar.SetTitle(_closedResource);
                base.OnDrawerClosed(drawerView);
            }
        }
    }
}
