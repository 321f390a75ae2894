namespace MobileApp.Client.Android.I18n
{
    /// <summary>
    /// Ids of the localized strings for code outside the screens; the same ids as Resource.String.
    /// </summary>
    public static class R
    {
        public class String : Resource.String
        {
        }
    }
}
