/*
 * Lets the user pick an address by typing into an autocomplete search box or by tapping or
 * dragging a marker on a Google map, and passes the choice to the view model. The view model
 * drives the screen through observed properties: its search results feed the dropdown adapter, and
 * each change to its map object rewrites the search text and, once the map is ready, moves or
 * hides the marker. Map taps, marker drags and location fixes flow back through
 * SetPointByLocation. Map work waits for OnMapReady, which sets _isMapReady and replays the
 * current map object, so a map object that arrives earlier only updates the text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Client.Model;
using MobileApp.Model;
using Model;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    [Activity(Label = "@string/ToQ", ParentActivity = typeof(MainActivity))]
    public class SetAddressActivity :
        AppCompatActivityBase<SetAddressViewModel>,
        TextView.IOnEditorActionListener
    {
        /// <summary>
        /// Lets the dropdown filter from the first typed character, while the view model query in
        /// the TextChanged handler waits for two.
        /// </summary>
        private const int AutoCompleteThreshold = 1;
        /// <summary>
        /// Cleared only while SetSearchViewQuery writes the text, so that write doesn't start a new
        /// query.
        /// </summary>
        private bool _allowSearch = true;
        /// <summary>
        /// Set at the end of OnMapReady; until then OnMapObjectChanged stops before touching the
        /// map or marker.
        /// </summary>
        private bool _isMapReady = false;
        private GoogleMap _googleMap;
        /// <summary>
        /// Created for the first map object that has a point, and afterwards moved, retitled or
        /// hidden instead of recreated.
        /// </summary>
        private Marker _addressMapMarker;
        private Button _approveAddressButton;
        private View _rootView;
        private ReactiveAdapter<MapObjectName> _adapter;
        private AutoCompleteTextView _autocompleteSearch;
        private BitmapDescriptor _bitmapDescriptor;
        private ImageButton _myLocationImageButton;
        private ImageButton _zoomOutImageButton;
        private ImageButton _zoomInImageButton;
        private ImageButton _dropDownCloseImageButton;
        private ProgressBar _searchProgressBar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SetAddressActivity);

            // Registered with the activity's disposal: the map is disposed one second after that
            // starts, and the null check covers a map that never became ready.
            DisposeWithThis(async () =>
            {
                await Task.Delay(1000);
                _googleMap?.Dispose();
            });

            _rootView = FindViewById<View>(Resource.Id.RootView);
            _searchProgressBar = FindViewById<ProgressBar>(Resource.Id.SearchProgressBar);
            _dropDownCloseImageButton = FindViewById<ImageButton>(Resource.Id.DropDownCloseImageButton);
            _autocompleteSearch = FindViewById<AutoCompleteTextView>(Resource.Id.AutocompleteSearch);
            _myLocationImageButton = FindViewById<ImageButton>(Resource.Id.MyLocationImageButton);
            _zoomInImageButton = FindViewById<ImageButton>(Resource.Id.ZoomInImageButton);
            _zoomOutImageButton = FindViewById<ImageButton>(Resource.Id.ZoomOutImageButton);
            _approveAddressButton = FindViewById<Button>(Resource.Id.ApproveAddressButton);

            // If the fragment isn't found the callback never runs, so the map controls stay hidden
            // and no marker is drawn.
            FragmentManager
                .FindFragmentById<MapFragment>(Resource.Id.AddressMap)
                ?.GetMapAsync(new MapReadyCallback(OnMapReady));

            // Hidden until OnMapReady shows them, so they can't be pressed before the map exists.
            _myLocationImageButton.Visibility =
                _zoomInImageButton.Visibility =
                _zoomOutImageButton.Visibility = ViewStates.Gone;

            // The adapter follows the view model's search results, and GetAddressItemTemplate
            // fills each row.
            _adapter = ViewModel.SearchAddressResult.GetAdapter(GetAddressItemTemplate)
                .DisposeWith(this);

            ViewModel
                .WhenAnyValue(_ => _.IsSupplyPoint)
                .Subscribe(isSupplyPoint =>
                {
                    SetTitle(isSupplyPoint ? Resource.String.HintToA : Resource.String.HintToQ);
                })
                .DisposeWith(this);

            _autocompleteSearch.Threshold = AutoCompleteThreshold;
            _autocompleteSearch.Adapter = _adapter;
            _autocompleteSearch.ItemClick += async (sender, args) =>
            {
                // The row position picks the adapter item; if loading it fails, the dropdown is
                // left as it is.
                var selectedItem = _adapter[args.Position];

                var result = await ViewModel.LoadMapObjectBySelected(selectedItem);
                if (!result)
                    return;

                // On success the dropdown is opened again if it has closed; any exception while
                // showing it is swallowed.
                try
                {
                    if (!_autocompleteSearch.IsPopupShowing)
                        _autocompleteSearch.ShowDropDown();
                }
                catch (Exception)
                {
                    //ignore
                }
            };

            _autocompleteSearch.SetOnEditorActionListener(this);
            _autocompleteSearch.TextChanged += (sender, args) =>
            {
                // Programmatic text changes are skipped, and at least two characters are needed:
                // "A" sends nothing, while "Ab" runs SearchAddressByQuery with "Ab". A null text
                // fails the length test.
                if (_allowSearch)
                {
                    if (_autocompleteSearch.Text?.Length > 1)
                    {
                        ViewModel.SearchAddressByQuery.Execute(_autocompleteSearch.Text);
                    }
                }
            };

            // Captured by the two handlers below: a tap on the search box sets it, so the close
            // button first dismisses the dropdown; a second press, with the flag cleared, clears
            // the view model instead.
            var isPopupShowing = false;
            _autocompleteSearch.Click += (sender, args) =>
            {
                isPopupShowing = true;
                // An empty result set opens no dropdown, though the flag is still set.
                if (!ViewModel.SearchAddressResult.IsEmpty)
                    _autocompleteSearch.ShowDropDown();
            };

            _dropDownCloseImageButton.Click += (sender, args) =>
            {
                if (isPopupShowing)
                {
                    _autocompleteSearch.DismissDropDown();

                    isPopupShowing = false;
                }
                else
                {
                    ViewModel.Clear();
                }

                // Moving focus to the root view takes it away from the search box in both
                // branches.
                _rootView.RequestFocus();
            };

            _approveAddressButton.Click += (sender, args) =>
            {
                // GoCommand runs first; OnBackPressed then finishes the screen and runs
                // CloseCommand, so both commands execute in that order.
                ViewModel.GoCommand.Execute(null);
                OnBackPressed();
            };

            ViewModel
                .WhenAnyValue(_ => _.MapObject)
                .Subscribe(OnMapObjectChanged)
                .DisposeWith(this);

            ViewModel
                .WhenAnyValue(_ => _.IsSearchInProgress)
                .Subscribe(isSearchInProgress =>
                {
                    _searchProgressBar.Visibility = isSearchInProgress ? ViewStates.Visible : ViewStates.Invisible;
                })
                .DisposeWith(this);

            // Asks for focus on the root view rather than the search box when the screen opens.
            _rootView.RequestFocus();
        }

        private void HideKeyBoard()
        {
            // Without a focused view there is no window token to hide the keyboard from, so
            // nothing is done.
            var focusedView = CurrentFocus;
            if (focusedView == null)
                return;

            var imm = GetSystemService(InputMethodService) as InputMethodManager;
            imm?.HideSoftInputFromWindow(focusedView.WindowToken, HideSoftInputFlags.None);
        }

        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            // Returning true consumes the action: Done alone returns false, so the platform's
            // default handling of it goes ahead, while every other editor action is swallowed.
            return actionId != ImeAction.Done;
        }

        public override void OnBackPressed()
        {
            // The screen's own back handling runs before CloseCommand.
            base.OnBackPressed();
            ViewModel.CloseCommand.Execute(null);
        }

        private void OnMapObjectChanged(ClientMapObject mapObject)
        {
            // A null map object leaves text and marker untouched.
            if (mapObject == null)
                return;

            var address = mapObject.GetAddress();
            // For points that aren't the user's address, focus leaves the search box and the
            // keyboard is hidden.
            if (!mapObject.PointType.IsUserAddress())
            {
                _rootView.RequestFocus();
                HideKeyBoard();
            }

            // Runs before the map check, so the search text follows the map object even before the
            // map is ready.
            SetSearchViewQuery(address);

            if (!_isMapReady)
                return;

            var point = mapObject.GetPoint();
            // A null or zero point hides any existing marker instead of placing one.
            if (!point.IsNullOrZero())
            {
                var latLong = point.ToLatLng();

                // The first marker is placed draggable with the resized icon and the camera jumps
                // to it at zoom 13.5; later objects reuse it and make it visible again if it was
                // hidden.
                if (_addressMapMarker == null)
                {
                    _addressMapMarker = _googleMap.AddMarker(new MarkerOptions()
                        .SetTitle(address)
                        .SetPosition(latLong)
                        .Draggable(true)
                        .SetIcon(_bitmapDescriptor));

                    _googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(_addressMapMarker.Position, 13.5f));
                }
                else
                {
                    _addressMapMarker.Visible = true;
                    _addressMapMarker.Position = latLong;
                    _addressMapMarker.Title = address;
                }

                // Both paths show the info window with the address and animate the camera to the
                // marker.
                _addressMapMarker.ShowInfoWindow();
                _googleMap.AnimateCamera(CameraUpdateFactory.NewLatLng(_addressMapMarker.Position));
            }
            else
            {
                if (_addressMapMarker != null)
                    _addressMapMarker.Visible = false;
            }
        }

        private void SetSearchViewQuery(string query)
        {
            // Guards calls made before the view is found.
            if (_autocompleteSearch == null)
                return;

            // Equal text is left alone, so the cursor position and search state don't change.
            if (_autocompleteSearch.Text == query)
                return;

            // TextChanged fires during the assignment below, and the cleared flag keeps that
            // handler from querying; the cursor is then placed at the end of the text.
            _allowSearch = false;
            _autocompleteSearch.Text = query;
            if (!string.IsNullOrEmpty(query))
                _autocompleteSearch.SetSelection(query.Length);

            _allowSearch = true;
        }

        private View GetAddressItemTemplate(int index, MapObjectName mapObject, View view)
        {
            // Reuses the recycled row view when one is given and inflates a new one otherwise.
            var itemView = view ?? LayoutInflater.Inflate(Resource.Layout.ItemAutocompleteAddress, null);

            // Name 
            var name = itemView.FindViewById<TextView>(Resource.Id.Name);
            name.Text = mapObject.Name;

            var icon = itemView.FindViewById<ImageView>(Resource.Id.Icon);
            // The type checks run in order and the last matching one sets the icon; a row matching
            // none shows no icon rather than the one of its recycled view.
            icon.SetImageResource(0);
            if (mapObject.PointType.IsObject())
            {
                icon.SetImageResource(Resource.Drawable.ic_homes_g);
            }

            if (mapObject.PointType.IsStreet())
            {
                icon.SetImageResource(Resource.Drawable.ic_customer_categories_g);
            }

            if (mapObject.PointType.IsBuilding())
            {
                icon.SetImageResource(Resource.Drawable.store_address_title_identificator);
            }

            return itemView;
        }

        private void OnMapReady(GoogleMap googleMap)
        {
            // The marker icon is the from_point drawable resized with the value 60, built here
            // before any marker can be created.
            _bitmapDescriptor = BitmapDescriptorFactory.FromBitmap(this.ResizeResourceImage(Resource.Drawable.from_point, 60));

            _googleMap = googleMap;
            // Built-in zoom, location, compass and toolbar controls are turned off in favour of
            // the activity's own buttons, which become visible below; all gestures stay on.
            _googleMap.MyLocationEnabled = true;
            _googleMap.BuildingsEnabled = true;
            _googleMap.UiSettings.ZoomControlsEnabled = false;
            _googleMap.UiSettings.MyLocationButtonEnabled = false;
            _googleMap.UiSettings.CompassEnabled = false;
            _googleMap.UiSettings.MapToolbarEnabled = false;
            _googleMap.UiSettings.RotateGesturesEnabled = true;
            _googleMap.UiSettings.ZoomGesturesEnabled = true;
            _googleMap.UiSettings.ScrollGesturesEnabled = true;
            _googleMap.UiSettings.TiltGesturesEnabled = true;

            _myLocationImageButton.Visibility =
                _zoomInImageButton.Visibility =
                    _zoomOutImageButton.Visibility = ViewStates.Visible;

            // These handlers are attached here, so the buttons act only on a ready map.
            _myLocationImageButton.Click += (sender, args) =>
            {
                GetCurrentLocation();
            };

            _zoomInImageButton.Click += (sender, args) =>
            {
                _googleMap.AnimateCamera(CameraUpdateFactory.ZoomIn());
            };

            _zoomOutImageButton.Click += (sender, args) =>
            {
                _googleMap.AnimateCamera(CameraUpdateFactory.ZoomOut());
            };

            // Dragging the marker or tapping the map both send the new coordinates to the view
            // model.
            _googleMap.MarkerDragEnd += (sender, args) =>
            {
                ViewModel.SetPointByLocation(args.Marker.Position.Latitude, args.Marker.Position.Longitude);
            };

            _googleMap.MapClick += (sender, args) =>
            {
                ViewModel.SetPointByLocation(args.Point.Latitude, args.Point.Longitude);
            };

            // Set after all setup, so OnMapObjectChanged only ever sees a configured map.
            _isMapReady = true;

            // A non-empty map object that already exists is drawn now, since its earlier change
            // came before the map was ready.
            if (ViewModel.MapObject?.IsEmpty == false)
            {
                OnMapObjectChanged(ViewModel.MapObject);
            }
            else
            {
                // With no address yet, the first location fix sets the point once and the
                // subscription ends after one event, or when the screen is destroyed; the direct
                // call covers a location that is already known.
                Observable
                    .FromEventPattern<GoogleMap.MyLocationChangeEventArgs>(handler => _googleMap.MyLocationChange += handler,
                        handler => _googleMap.MyLocationChange -= handler)
                    .Take(1)
                    .Subscribe(a => { ViewModel.SetPointByLocation(a.EventArgs.Location.Latitude, a.EventArgs.Location.Longitude); })
                    .DisposeWith(this);
                
                GetCurrentLocation();
            }
        }

        private void GetCurrentLocation()
        {
            // With no known location, the point is set to 0, 0.
            var currLocation = _googleMap.MyLocation;
            if (currLocation != null)
            {
                ViewModel.SetPointByLocation(currLocation.Latitude, currLocation.Longitude);
            }
            else
            {
                ViewModel.SetPointByLocation(0, 0);
            }
        }
    }
}
