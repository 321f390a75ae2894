/*
 * Shows a running order and keeps every view current by subscribing to properties of the view
 * model and its order, each subscription tied to the activity's lifetime through DisposeWith.
 * OnCreate runs first: it closes the screen when there is no order; otherwise it wires the views
 * and asks the map fragment for its map. OnMapReady stores that map in _googleMap and only then
 * subscribes to the driver position and the route. OnDriverPosition and ReplaceLine, the only
 * methods that draw on the map, therefore never run before the map exists. _driverMarker and
 * _routeLine keep the map objects between updates so that they are moved or replaced rather than
 * added again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Controls;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.Extensions;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Model;
using Model;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    /// <summary>
    /// One order as it runs: status, addresses, cost, driver and car, arrival estimate, the stops
    /// while driving, and a map with the order route, the driver and the road to the driver's
    /// target. Server events reach it through the order model's properties.
    /// </summary>
    [Activity(Label = "@string/ExecuteOrderTitle", ParentActivity = typeof(MainActivity))]
    public class ExecuteOrderActivity : AppCompatActivityBase<ExecuteOrderViewModel>
    {
        private TextView _status;
        private TextView _addressFrom;
        private TextView _addressTo;
        private CostView _cost;
        private TextView _driverName;
        private TextView _carInfo;
        private TextView _supplyTime;
        private TextView _lateTime;
        private TextView _minInWay;
        private TextView _driverPointTo;
        private ProgressBar _searchingProgress;
        private Button _callDriverButton;
        private Button _cancelOrderButton;
        /// <summary>
        /// Null until OnMapReady; every map call in this class goes through it.
        /// </summary>
        private GoogleMap _googleMap;
        /// <summary>
        /// Created on the first position that has coordinates, then moved, hidden or shown again,
        /// so there is at most one driver marker.
        /// </summary>
        private Marker _driverMarker;
        /// <summary>
        /// The line to the driver's target, replaced on each route change; null while the route has
        /// fewer than two points.
        /// </summary>
        private Polyline _routeLine;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The view model takes the order handed over by the navigation; without one there is
            // nothing to show.
            if (ViewModel.Order == null)
            {
                // The return matters: the bindings below dereference Order, and order.WhenAnyValue
                // would throw on null.
                Finish();
                return;
            }
            // The view model is made for this screen only; its timer and subscriptions end with it.
            DisposeWithThis(ViewModel);
            SetContentView(Resource.Layout.ExecuteOrderActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            var localization = ViewModel.Localization;

            _status = FindViewById<TextView>(Resource.Id.textStatus);
            _addressFrom = FindViewById<TextView>(Resource.Id.textAddressFrom);
            _addressTo = FindViewById<TextView>(Resource.Id.textAddressTo);
            _cost = FindViewById<CostView>(Resource.Id.cvCost);
            _driverName = FindViewById<TextView>(Resource.Id.textDriverName);
            _carInfo = FindViewById<TextView>(Resource.Id.textCarInfo);
            _supplyTime = FindViewById<TextView>(Resource.Id.textSupplyTime);
            _lateTime = FindViewById<TextView>(Resource.Id.textLateTime);
            _minInWay = FindViewById<TextView>(Resource.Id.textMinInWay);
            _driverPointTo = FindViewById<TextView>(Resource.Id.textDriverPointTo);
            _searchingProgress = FindViewById<ProgressBar>(Resource.Id.progressSearching);
            _callDriverButton = FindViewById<Button>(Resource.Id.btnCallDriver);
            _cancelOrderButton = FindViewById<Button>(Resource.Id.btnCancelOrder);

            this.OneWayBind(ViewModel, a => a.Order.StatusId, a => a._status.Text, a => localization.LocalizeAsActive(a)).DisposeWith(this);
            this.OneWayBind(ViewModel, a => a.Order.AddressFrom, a => a._addressFrom.Text, a => $"{localization.From}: {a}").DisposeWith(this);
            this.OneWayBind(ViewModel, a => a.Order.AddressTo, a => a._addressTo.Text, a => $"{localization.To}: {a}").DisposeWith(this);
            this.OneWayBind(ViewModel, a => a.MinInWayInfo, a => a._minInWay.Text).DisposeWith(this);
            // A null DriverPointTo gives null text, so the view shows nothing.
            this.OneWayBind(ViewModel, a => a.DriverPointTo, a => a._driverPointTo.Text, a => a?.Address).DisposeWith(this);
            this.OneWayBind(ViewModel, a => a.IsSearchingForCar, a => a._searchingProgress.Visibility, a => a ? ViewStates.Visible : ViewStates.Gone).DisposeWith(this);

            var order = ViewModel.Order;
            order.WhenAnyValue(a => a.Cost).Subscribe(cost => _cost.Cost = cost).DisposeWith(this);

            // Driver, car and the call button appear once a driver takes the order.
            order.WhenAnyValue(a => a.DriverInfo)
                .Subscribe(driver =>
                {
                    _driverName.Text = driver?.Name;
                    _carInfo.Text = driver?.GetCarInfo();
                    // The chained assignment gives all three views the same visibility.
                    _driverName.Visibility = _carInfo.Visibility = _callDriverButton.Visibility =
                        driver == null ? ViewStates.Gone : ViewStates.Visible;
                })
                .DisposeWith(this);

            order.WhenAnyValue(a => a.DateSupply)
                .Subscribe(date =>
                {
                    // When the date is null the formatted time is empty, but the view is hidden
                    // anyway.
                    _supplyTime.Text = $"{Resource.String.SupplyTime.GetString()}: {date:HH:mm}";
                    _supplyTime.Visibility = date.HasValue ? ViewStates.Visible : ViewStates.Gone;
                })
                .DisposeWith(this);

            order.WhenAnyValue(a => a.LateMinutes)
                .Subscribe(minutes =>
                {
                    _lateTime.Text = $"{Resource.String.LateMinutes.GetString()}: {minutes}";
                    // Zero or negative minutes hide the line; for example, 7 gives the label
                    // followed by ": 7".
                    _lateTime.Visibility = minutes > 0 ? ViewStates.Visible : ViewStates.Gone;
                })
                .DisposeWith(this);

            var lvAddressPoints = FindViewById<ListView>(Resource.Id.lvAddressPoints);
            // The adapter is disposed with the activity, so it stops following the list when the
            // screen ends.
            lvAddressPoints.Adapter = ViewModel.AddressPoints.GetAdapter(GetAddressPointTemplate).DisposeWith(this);

            _callDriverButton.Text = Resource.String.CallToDriver.GetString();
            _callDriverButton.Click += (sender, args) => ViewModel.CallToDriver();

            _cancelOrderButton.Text = localization.CancelOrder;
            // The view model asks first; true means the order is gone and the screen closes.
            _cancelOrderButton.Click += async (sender, args) =>
            {
                if (await ViewModel.CancelOrder())
                    Finish();
            };

            // If the fragment is not found, the ?. skips the request, OnMapReady never runs and
            // the map subscriptions are never made.
            FragmentManager
                .FindFragmentById<MapFragment>(Resource.Id.orderMap)
                ?.GetMapAsync(new MapReadyCallback(OnMapReady));
        }

        private View GetAddressPointTemplate(int index, PointWithAddress point, View view)
        {
            // The recycled row is reused when there is one; the template only sets text, so reuse
            // is enough.
            view = view ?? View.Inflate(this, Resource.Layout.LvItemText, null);
            view.SetTextView(Resource.Id.textItem, point.Address);
            return view;
        }

        /// <summary>
        /// Runs as the map callback; async void because it awaits the order route at the end.
        /// </summary>
        private async void OnMapReady(GoogleMap googleMap)
        {
            _googleMap = googleMap;

            // The order points are marked with their addresses, and the camera starts on the
            // pickup.
            var points = ViewModel.Order.OrderPoints ?? new List<PointWithAddress>();
            // Points without coordinates get no marker.
            foreach (var point in points.Where(a => !a.IsNullOrZero()))
            {
                _googleMap.AddMarker(new MarkerOptions()
                    .SetPosition(point.ToWorldPoint().ToLatLng())
                    .SetTitle(point.Address));
            }
            // The first point that has coordinates: if the pickup lacks them, the camera starts on
            // the next point instead. The zoom is 13.5.
            var pickup = points.FirstOrDefault(a => !a.IsNullOrZero());
            if (pickup != null)
                _googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(pickup.ToWorldPoint().ToLatLng(), 13.5f));

            // WhenAnyValue emits the current value at once, so a driver already known shows up
            // without waiting for a change.
            ViewModel.WhenAnyValue(a => a.DriverPosition)
                .Subscribe(OnDriverPosition)
                .DisposeWith(this);

            // The route changes on the position poll's thread, so it is drawn on the UI thread.
            ViewModel.Route.Changed
                .ObserveOn(RxApp.MainThreadScheduler)
                .Select(_ => ViewModel.Route.ToList())
                .StartWith(ViewModel.Route.ToList())
                .Subscribe(route => _routeLine = ReplaceLine(_routeLine, route))
                .DisposeWith(this);

            // The returned line is not stored, so the order route stays on the map for the life of
            // the screen and is never replaced.
            var orderRoute = await ViewModel.GetOrderRoutePoints();
            // The screen may have closed while the route was loading; in that case nothing is
            // drawn.
            if (!IsFinishing)
                ReplaceLine(null, orderRoute);
        }

        private void OnDriverPosition(WorldPoint position)
        {
            // A missing position only hides the marker, so the next valid position can show it
            // again in place.
            if (position.IsNullOrZero())
            {
                if (_driverMarker != null)
                    _driverMarker.Visible = false;
                return;
            }

            var latLng = position.ToLatLng();
            if (_driverMarker == null)
            {
                // The title is the driver's name at the time the marker is created; later changes
                // to DriverInfo do not update it.
                _driverMarker = _googleMap.AddMarker(new MarkerOptions()
                    .SetPosition(latLng)
                    .SetTitle(ViewModel.Order.DriverInfo?.Name ?? string.Empty));
            }
            else
            {
                _driverMarker.Position = latLng;
                _driverMarker.Visible = true;
            }
        }

        /// <summary>
        /// Removes the old line and draws the points as a new one; fewer than two points draw
        /// nothing.
        /// </summary>
        private Polyline ReplaceLine(Polyline line, IEnumerable<WorldPoint> points)
        {
            // The old line is removed before the count check, so a route that shrinks below two
            // points clears the map, and the null return then clears _routeLine.
            line?.Remove();
            // A null sequence counts as empty.
            var latLngs = (points ?? Enumerable.Empty<WorldPoint>()).Select(a => a.ToLatLng()).ToArray();
            if (latLngs.Length < 2)
                return null;
            return _googleMap.AddPolyline(new PolylineOptions().Add(latLngs));
        }
    }
}
