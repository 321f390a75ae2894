using System.Globalization;
using Android.App;

namespace MobileApp.Client.Android.Extension
{
    public static class ResourceStringExtension
    {
        /// <summary>
        /// Text of a string resource in the application's current language.
        /// </summary>
        public static string GetString(this int resourceStringId)
        {
            return Application.Context.GetString(resourceStringId);
        }

        /// <summary>
        /// At most two decimals, without trailing zeros: 2.50 gives "2.5", 3.0 gives "3".
        /// </summary>
        public static string StringDouble(this double value)
        {
            return value.ToString("0.##", CultureInfo.CurrentCulture);
        }

        public static string StringInt(this int value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
