// Stands in for Android (Xamarin.Android): Google Maps (Android.Gms.Maps) — a map that keeps markers, lines, camera and my-location.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Host;
using Android.Locations;
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapFragment : Fragment
    {
        internal GoogleMap Map { get; } = new GoogleMap();

        public void GetMapAsync(IOnMapReadyCallback callback) => Device.Current.Ui.Enqueue(() =>
        {
            if (IsAdded)
                callback.OnMapReady(Map);
        });

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new MapHostView(Activity, Map);
    }

    /// <summary>The place of a map on the screen.</summary>
    internal class MapHostView : View
    {
        public MapHostView(Context context, GoogleMap map) : base(context)
        {
            Map = map;
        }

        public GoogleMap Map { get; }
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }

        public bool MyLocationButtonEnabled { get; set; }

        public bool CompassEnabled { get; set; }

        public bool MapToolbarEnabled { get; set; }

        public bool RotateGesturesEnabled { get; set; }

        public bool ZoomGesturesEnabled { get; set; }

        public bool ScrollGesturesEnabled { get; set; }

        public bool TiltGesturesEnabled { get; set; }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply)
        {
            Apply = apply;
        }

        internal Func<CameraPosition, CameraPosition> Apply { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(c => new CameraPosition(latLng, c.Zoom, 0, 0));

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(c => new CameraPosition(latLng, zoom, 0, 0));

        public static CameraUpdate ZoomIn() => new CameraUpdate(c => new CameraPosition(c.Target, c.Zoom + 1, 0, 0));

        /// <summary>
        /// Zoom is not clamped here, so two ZoomOut calls from the starting zoom 2 give 0, whereas
        /// Google Maps keeps zoom within the map's minimum and maximum.
        /// </summary>
        public static CameraUpdate ZoomOut() => new CameraUpdate(c => new CameraPosition(c.Target, c.Zoom - 1, 0, 0));
    }

    public class GoogleMap : Java.Lang.Object
    {
        internal readonly List<Marker> Markers = new List<Marker>();
        internal readonly List<Polyline> Lines = new List<Polyline>();
        private bool _myLocationEnabled;

        public event EventHandler<MapClickEventArgs> MapClick;

        /// <summary>
        /// Nothing in this stub raises this event, so drag-end handlers never run, while Google
        /// Maps raises it when a draggable marker is dropped.
        /// </summary>
        public event EventHandler<MarkerDragEndEventArgs> MarkerDragEnd;

        public event EventHandler<MyLocationChangeEventArgs> MyLocationChange;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);

        public UiSettings UiSettings { get; } = new UiSettings();

        public bool BuildingsEnabled { get; set; }

        public bool MyLocationEnabled
        {
            get => _myLocationEnabled;
            set
            {
                _myLocationEnabled = value;
                Device.Current.Maps.Add(this);
            }
        }

        /// <summary>The device's last location fix while my-location is on.</summary>
        public Location MyLocation => _myLocationEnabled ? Device.Current.Location : null;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            Markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var line = new Polyline(this, options);
            Lines.Add(line);
            return line;
        }

        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Apply(CameraPosition);

        /// <summary>
        /// The camera jumps at once with no animation, unlike Google Maps, which animates the move.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        internal void Click(LatLng point) => MapClick?.Invoke(this, new MapClickEventArgs(point));

        internal void LocationChanged(Location location)
        {
            if (_myLocationEnabled)
                MyLocationChange?.Invoke(this, new MyLocationChangeEventArgs(location));
        }

        internal string Describe()
        {
            var lines = new List<string> { $"map camera {CameraPosition.Target} zoom {CameraPosition.Zoom.ToString(CultureInfo.InvariantCulture)}" + (MyLocation != null ? $", my location {new LatLng(MyLocation.Latitude, MyLocation.Longitude)}" : "") };
            lines.AddRange(Markers.Select(m => $"marker \"{m.Title}\" {m.Position}" + (m.Visible ? "" : " (hidden)")));
            lines.AddRange(Lines.Select(l => $"line {l.Points.Count} points: {string.Join(" - ", l.Points)}" + (l.Visible ? "" : " (hidden)")));
            return string.Join("\n", lines);
        }

        protected override void Dispose(bool disposing) => Device.Current?.Maps.Remove(this);

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point)
            {
                Point = point;
            }

            public LatLng Point { get; }
        }

        public class MarkerDragEndEventArgs : EventArgs
        {
            public MarkerDragEndEventArgs(Marker marker)
            {
                Marker = marker;
            }

            public Marker Marker { get; }
        }

        public class MyLocationChangeEventArgs : EventArgs
        {
            public MyLocationChangeEventArgs(Location location)
            {
                Location = location;
            }

            public Location Location { get; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"{Latitude:0.#####},{Longitude:0.#####}");
    }

    public class CameraPosition : Java.Lang.Object
    {
        /// <summary>
        /// Tilt and bearing are dropped, so every position here is flat and north-up, while Google
        /// Maps keeps both.
        /// </summary>
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Graphics.Bitmap image) => new BitmapDescriptor();
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal string TitleText { get; private set; }

        internal LatLng PositionValue { get; private set; }

        public MarkerOptions SetTitle(string title)
        {
            TitleText = title;
            return this;
        }

        public MarkerOptions SetPosition(LatLng position)
        {
            PositionValue = position;
            return this;
        }

        /// <summary>
        /// The flag is ignored here, while Google Maps lets a user drag the marker when it is true.
        /// </summary>
        public MarkerOptions Draggable(bool draggable) => this;

        /// <summary>
        /// The icon is dropped here, while Google Maps draws the marker with it.
        /// </summary>
        public MarkerOptions SetIcon(BitmapDescriptor icon) => this;
    }

    public class Marker : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Marker(GoogleMap map, MarkerOptions options)
        {
            _map = map;
            Title = options.TitleText;
            Position = options.PositionValue;
            Visible = true;
        }

        public string Title { get; set; }

        public LatLng Position { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// Does nothing here, while Google Maps opens the marker's info window.
        /// </summary>
        public void ShowInfoWindow()
        {
        }

        public void Remove() => _map.Markers.Remove(this);
    }

    public class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> PointList = new List<LatLng>();

        public PolylineOptions Add(params LatLng[] points)
        {
            PointList.AddRange(points);
            return this;
        }
    }

    public class Polyline : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Polyline(GoogleMap map, PolylineOptions options)
        {
            _map = map;
            Points = options.PointList.ToList();
        }

        public IList<LatLng> Points { get; set; }

        public bool Visible { get; set; } = true;

        public void Remove() => _map.Lines.Remove(this);
    }
}
