/*
 * Launcher activity that hides the action bar, hooks crash reporting, shows the splash layout and
 * starts the view model. Crash reporting attaches handlers to three process-wide exception
 * sources, once per process; each wraps the exception in a new one whose message names its source
 * and sends its text, with the app and API versions, to the technical service.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Dispatcher.TechnicalService.Model;
using JsonSerializer;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Client.Shared;
using Exception = System.Exception;

namespace MobileApp.Client.Android.Activities
{
    [Activity(
        Label = "@string/ApplicationName",
        MainLauncher = true,
        Icon = "@drawable/app_icon",
        Theme = "@style/StarActivityTheme",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class StartActivity :
        AppCompatActivityBase<StartViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SupportActionBar.Hide();

            RegisterReportSender();

            SetContentView(Resource.Layout.SplashScreenView);
            ViewModel.Run();
        }

        /// <summary>
        /// Static, so it lives for the process rather than for one activity instance.
        /// </summary>
        private static bool _reportSenderRegistered;

        private void RegisterReportSender()
        {
            // The handlers are process-wide: a launcher created again in the same process adds none.
            if (_reportSenderRegistered) return;
            _reportSenderRegistered = true;
            // Both versions are read once here and captured by every report.
            var appVersion = this.VersionNumber();
            var apiVersion = global::Android.OS.Build.VERSION.Sdk;

            // Async void: each report is started without being awaited, so the handler returns at
            // once.
            async void ReportSend(Exception exception)
            {
                await TechnicalService.AppCreshReport(HttpClient.Instance, Json.Instance, new AppCreshReportRequest()
                {
                    Report = $"{exception}",
                    AppType = $"ClientApp.Android v.{appVersion}, api: {apiVersion}",
                    AppVersion = appVersion,
                });
            }

            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                // ExceptionObject is typed as object; anything that isn't an Exception is not
                // reported.
                if (args.ExceptionObject is Exception exception)
                {
                    ReportSend(new Exception(nameof(AppDomain), exception));
                }
            };

            TaskScheduler.UnobservedTaskException += (sender, args) =>
            {
                ReportSend(new Exception(nameof(TaskScheduler), args.Exception));
            };

            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                ReportSend(new Exception(nameof(AndroidEnvironment), args.Exception));
            };
        }
    }
}
