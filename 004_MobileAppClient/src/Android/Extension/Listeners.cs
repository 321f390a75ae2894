using System;
using Android.Gms.Maps;
using Android.Views;

namespace MobileApp.Client.Android.Extension
{
    /// <summary>
    /// Click listener that runs the given action with the clicked view.
    /// </summary>
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action<View> _onClick;

        public ClickListener(Action<View> onClick)
        {
            _onClick = onClick;
        }

        public void OnClick(View v)
        {
            _onClick?.Invoke(v);
        }
    }

    /// <summary>
    /// Hands the map to the given action once it is ready.
    /// </summary>
    public class MapReadyCallback : Java.Lang.Object, IOnMapReadyCallback
    {
        private readonly Action<GoogleMap> _onMapReady;

        public MapReadyCallback(Action<GoogleMap> onMapReady)
        {
            _onMapReady = onMapReady;
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _onMapReady?.Invoke(googleMap);
        }
    }
}
