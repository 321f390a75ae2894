// Stands in for Android (Xamarin.Android): Android.Graphics, .Media, .Net, .Text, .Locations — the small value types the app uses.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Host;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Transparent => new Color(0);

        public override string ToString() => $"#{_argb:X8}";
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// src and filter are ignored: the result is a new blank bitmap of the asked size, not
        /// src's pixels scaled.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);
    }

    /// <summary>Drawables are blank placeholders here: decoding gives a square bitmap.</summary>
    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Content.Res.Resources res, int id) => new Bitmap(100, 100);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
        }
    }
}

namespace Android.Media
{
    /// <summary>No speaker here: a started sound completes at once.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public event EventHandler Completion;

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// resid is not checked, so this never returns null, unlike Android, which returns null
        /// when creation fails.
        /// </summary>
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer();

        public void Start()
        {
            IsPlaying = true;
            Device.Current.Ui.Enqueue(() =>
            {
                IsPlaying = false;
                Completion?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        /// <summary>
        /// provider is dropped here, while Android keeps it as the location's Provider.
        /// </summary>
        public Location(string provider)
        {
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
