/*
 * Builds the Android dependency setup for the shared app core, running only once per process. Init
 * checks whether the core is already initialised and, if not, passes it a Ninject kernel filled
 * with platform bindings. These put a SQLite cache file under external storage and share one
 * ActivityManagerAndroid and one ConnectionToServer across several interfaces.
 */
using Ninject;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Shared;
using MobileApp.Client.Shared.Cache;
using JsonSerializer;
using SQLite;
using System.IO;
using MobileApp.Client.Core;
using Environment = Android.OS.Environment;

namespace MobileApp.Client.Android
{
    internal static class AppCoreAndroid
    {
        /// <summary>
        /// Returns true if the core was already initialised, and false if this call did the
        /// initialisation.
        /// </summary>
        public static bool Init()
        {
            if (Core.AppCore.IsInit)
                return true;

            Core.AppCore.Init(GetPlatformModules(new StandardKernel()));
            return false;
        }

        private static IKernel GetPlatformModules(IKernel kernel)
        {
            var path = Environment.ExternalStorageDirectory.AbsolutePath;

            // CreateDirectory creates the folder when it is absent and returns its info either
            // way.
            var directory = Directory.CreateDirectory(Path.Combine(path, ".ClientNewDispatch"));

            if (!directory.Exists)
                directory.Create();

            var dataBase = "clientNewDispatch.db";
            var pathToDatabase = Path.Combine(path, $"{directory.Name}/{dataBase}");
            kernel.Bind<ActivityManagerAndroid>().ToSelf().InSingletonScope();
            // Resolving through the self-bound singleton makes both interfaces share one
            // ActivityManagerAndroid instead of getting separate instances.
            kernel.Bind<IWindowsManager>().ToMethod(a => a.Kernel.Get<ActivityManagerAndroid>()).InSingletonScope();
            kernel
                .Bind<IMessageNotificationService>()
                .ToMethod(a => a.Kernel.Get<ActivityManagerAndroid>())
                .InSingletonScope();
            // The cache connection is built on first resolve, storing DateTime values as ticks.
            kernel.Bind<IAsyncCacheProvider>()
                .ToMethod(_ => new SQLiteSimpleCache(new SQLiteConnectionString(pathToDatabase, storeDateTimeAsTicks: true),
                    Json.Instance))
                .InSingletonScope();
            kernel.Bind<ConnectionToServer>().ToSelf().InSingletonScope();
            kernel.Bind<IConnectionToServer>().ToMethod(a => a.Kernel.Get<ConnectionToServer>()).InSingletonScope();
            kernel.Bind<IConnectionState>().ToMethod(a => a.Kernel.Get<ConnectionToServer>()).InSingletonScope();
            kernel.Bind<IUiThread>().To<UiThreadAndroid>().InSingletonScope();
            return kernel;
        }
    }
}
