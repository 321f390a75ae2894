/*
 * Sets the culture used to look up localized strings by assigning it to
 * LocalizationStrings.Culture.
 */
using System.Globalization;
using System.Resources;

namespace MobileApp.Client.Core.Resources
{
    public static class Localization
    {
        public static void SetCultureInfo(CultureInfo cultureInfo)
        {
            LocalizationStrings.Culture = cultureInfo;
        }
    }
}
