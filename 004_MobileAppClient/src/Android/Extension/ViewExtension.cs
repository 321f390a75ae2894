/*
 * Small Android helpers: set a child TextView's text by id, decode a drawable and scale it to a
 * width with its aspect ratio, and turn a model WorldPoint into a map LatLng.
 */
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Model;

namespace MobileApp.Client.Android.Extension
{
    public static class ViewExtension
    {
        public static void SetTextView(this View view, int textViewId, string text)
        {
            view.FindViewById<TextView>(textViewId).Text = text;
        }

        /// <summary>
        /// The drawable scaled to the given width, keeping its proportions.
        /// </summary>
        public static Bitmap ResizeResourceImage(this Context context, int drawableId, int width)
        {
            var bitmap = BitmapFactory.DecodeResource(context.Resources, drawableId);
            // Multiplying before dividing keeps integer precision: a 200×100 bitmap at width 50
            // gives 50*100/200 = 25; a zero source width falls back to a square.
            var height = bitmap.Width == 0 ? width : width * bitmap.Height / bitmap.Width;
            return Bitmap.CreateScaledBitmap(bitmap, width, height, true);
        }

        public static LatLng ToLatLng(this WorldPoint point)
        {
            return new LatLng(point.Latitude, point.Longitude);
        }
    }
}
