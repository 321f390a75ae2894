using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Dispatcher.TechnicalService.Model;
using JsonSerializer;
using MobileApp.Client.Shared;

namespace MobileApp.Client.Android.Extension
{
    public static class UpdateExtension
    {
        /// <summary>
        /// The versionName of the installed package.
        /// </summary>
        public static string VersionNumber(this Context context)
        {
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// Asks the technical service for the store version; when it is newer, offers to open the
        /// app's store page. No answer from the service means no offer.
        /// </summary>
        public static async Task CheckForUpdate(this Activity activity)
        {
            var response = await TechnicalService.PlayMarketAppVersion(HttpClient.Instance, Json.Instance, new PlayMarketAppVersionRequest
            {
                PackageName = activity.PackageName,
                MyAppVersion = activity.VersionNumber(),
            });
            if (response?.IsNewVersion != true || activity.IsFinishing)
                return;

            var question = $"{activity.GetString(Resource.String.NewVersionAvailable)} {response.PlayMarketAppVersion}{System.Environment.NewLine}{activity.GetString(Resource.String.OpenStorePage)}";
            if (!await activity.ShowYesNoQuestion(question))
                return;

            activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse($"market://details?id={activity.PackageName}")));
        }
    }
}
