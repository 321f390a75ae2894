/*
 * Sets up the app's shared Ninject kernel and exposes it as a service locator. Init takes a kernel
 * already holding the platform bindings and stores it. It hands the platform UI-thread runner to
 * UiThread and to the model's property-change dispatch. It then registers the message bus,
 * services, state providers, server proxy, storage and view models. GetService resolves from that
 * kernel, so it depends on Init having run first, and so does anything that calls it, such as
 * BaseViewModel.Localization.
 */
using System;
using System.Globalization;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Resources;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Core.StateProvider.Authentication;
using MobileApp.Client.Core.StateProvider.Server;
using MobileApp.Client.Core.ViewModels;
using Ninject;
using ReactiveUI;

namespace MobileApp.Client.Core
{
    public static class AppCore
    {
        private static IKernel _kernel;

        public static bool IsInit { get; private set; }

        /// <summary>
        /// Every failure is swallowed and yields default(T), which is null for interfaces and
        /// classes. This covers an unbound type, a failing constructor, and a call made before
        /// Init, while _kernel is still null.
        /// </summary>
        public static T GetService<T>()
        {
            try
            {
                return _kernel.Get<T>();
            }
            catch (Exception)
            {
                // ignored
            }
            return default(T);
        }

        public static void Init(IKernel platformModules)
        {
            // IsInit is set before any binding, so a second call returns at once and its kernel
            // argument is ignored.
            if (IsInit)
                return;
            IsInit = true;

            _kernel = platformModules;
            // TryGet gives null instead of throwing when the platform bound no IUiThread. This
            // must happen before the next statement hands UiThread.Run to the model layer.
            UiThread.Instance = _kernel.TryGet<IUiThread>();
            global::Model.Abstract.NotifyPropertyChanged.RunOnUiThread(UiThread.Run);

            //Message bus
            _kernel.Bind<IMessageBus>().ToMethod(_ => MessageBus.Current).InSingletonScope();

            //Services
            _kernel.Bind<ILocalizationService>().To<LocalizationService>().InSingletonScope();
            _kernel.Bind<ICallService>().To<CallService>().InSingletonScope();
            _kernel.Bind<INotifyService>().To<NotifyService>().InSingletonScope();
            _kernel.Bind<INavigationService>().To<NavigationService>().InSingletonScope();

            //State
            _kernel.Bind<IAuthenticationStateProvider>().To<MessageBusAuthenticationStateProvider>().InSingletonScope();
            _kernel.Bind<IServerStateProvider>().To<MessageBusServerStateProvider>().InSingletonScope();
            _kernel.Bind<ISetAddressStateProvider>().To<MessageBusSetAddressStateProvider>().InSingletonScope();
            _kernel.Bind<IWorkflowStateProvider>().To<WorkflowStateProvider>().InSingletonScope();


            //Api
            _kernel.Bind<IServerProxy>().To<ServerProxy>().InSingletonScope();
            _kernel.Bind<IStorage>().To<Storage>().InSingletonScope();

            //Vm - Pages
            _kernel.Bind<MainViewModel>().ToSelf().InSingletonScope();
            _kernel.Bind<LoginViewModel>().ToSelf().InSingletonScope();
            _kernel.Bind<CreateOrderViewModel>().ToSelf().InSingletonScope();
            _kernel.Bind<SetAddressViewModel>().ToSelf().InSingletonScope();
            _kernel.Bind<StartViewModel>().ToSelf().InSingletonScope();
            _kernel.Bind<ExecuteOrderViewModel>().ToSelf().InTransientScope();
            _kernel.Bind<OrdersActiveViewModel>().ToSelf().InTransientScope();
            _kernel.Bind<OrdersHistoryViewModel>().ToSelf().InTransientScope();
            _kernel.Bind<UserDataViewModel>().ToSelf().InTransientScope();
        }

        public static void SetCultureInfo(CultureInfo cultureInfo)
        {
            LocalizationStrings.Culture = cultureInfo;
        }
    }
}
