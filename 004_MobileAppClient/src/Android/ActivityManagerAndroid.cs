/*
 * Routes app-wide requests to whichever activity was last assigned to TopActivity: messages,
 * yes/no questions, screen navigation and phone dialing. The constructor subscribes handlers to
 * the call service and to each navigation stream. The top activity must be set before anything can
 * be shown. When no top activity is set, messages return null, questions resolve to false or null,
 * and navigation does nothing. Order cancel and close events show a message and then finish the
 * activity that showed it, if that activity is an ExecuteOrderActivity.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using MobileApp.Client.Android.Activities;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Android.I18n;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using Model;

namespace MobileApp.Client.Android
{
    // Управление окнами в приложениях
    public class ActivityManagerAndroid : IWindowsManager, IMessageNotificationService
    {
        /// <summary>
        /// Write-only; every dialog, navigation and dial call reads the current value at the moment
        /// it runs.
        /// </summary>
        public AppCompatActivityBase TopActivity
        {
            set => _topActivity = value;
        }

        private AppCompatActivityBase _topActivity;
        private readonly ILocalizationService _localizationService;

        public ActivityManagerAndroid(
            ILocalizationService localizationService,
            INavigationService navigationService,
            ICallService callService,
            INotifyService notifyService
        )
        {
            _localizationService = localizationService;

            callService.Call.Listen(this, OnCall);
            navigationService.ToLoginWithSmsActivation.Listen(this, NavigateTo<LoginSmsActivationActivity>);
            navigationService.ToCreateOrder.Listen(this, NavigateTo<MainActivity>);
            navigationService.ToSetAddress.Listen(this, NavigateTo<SetAddressActivity>);
            navigationService.ToLogin.Listen(this, NavigateTo<LoginActivity>);
            // Navigates only when the stream's value is non-null; the lambda defers that check
            // until NavigateToIf calls it.
            navigationService.ToExecuteOrder.Listen(this, _ => NavigateToIf<ExecuteOrderActivity>(() => _ != null));
            navigationService.ToUserData.Listen(this, NavigateTo<UserDataActivity>);
            navigationService.ToOrdersActive.Listen(this, NavigateTo<OrdersActiveActivity>);
            navigationService.ToOrdersHistory.Listen(this, NavigateTo<OrdersHistoryActivity>);
            navigationService.ToCancelOrder.Listen(this, OnOrderCancel);
            navigationService.ToClosedOrder.Listen(this, OnOrderClosed);
        }

        #region Message

        public Task ShowMessage(string message)
        {
            return ShowMessageAsync(message);
        }

        public Task ShowMessage(string message, CancellationToken cancellation)
        {
            return ShowMessageAsync(message, cancellation);
        }

        private Task<AppCompatActivityBase> ShowMessageAsync(string message)
        {
            return ShowMessageAsync(message, CancellationToken.None);
        }

        private async Task<AppCompatActivityBase> ShowMessageAsync(string message, CancellationToken cancellation)
        {
            // The field is read once, so the same activity is awaited and returned even if
            // TopActivity changes during the await; callers use the returned activity to decide
            // what to finish.
            var top = _topActivity;
            if (top == null) return null;

            await top.ShowMessageAsync(message, cancellation);
            return top;
        }

        /// <summary>
        /// Returns true when the response carried an error, after its text has been shown; with no
        /// top activity nothing is shown but true is still returned.
        /// </summary>
        public async Task<bool> ShowIfError(ResultWithError response)
        {
            if (response.HasError)
                await ShowMessage(response.ErrorMessage);

            return response.HasError;
        }

        #endregion

        #region YesNo

        public Task<bool> ShowYesNoQuestion(string question)
        {
            var top = _topActivity;
            // Without a top activity the question resolves to false without asking anything.
            if (top == null) return Task.FromResult(false);

            return top.ShowYesNoQuestion(question);
        }

        public Task<bool?> ShowYesNoCancelQuestion(
            string question,
            string yesButton = null,
            string noButton = null,
            string cancelButton = null)
        {
            var top = _topActivity;
            // default for bool? is null, so a missing top activity yields null rather than true or
            // false.
            if (top == null) return Task.FromResult<bool?>(default);

            return top.ShowYesNoCancelQuestion(question, yesButton, noButton, cancelButton);
        }

        #endregion

        private async void OnOrderClosed(ClientOrderModel order, ClientOrderClosedResponse orderClosed)
        {
            // Only ActionByUser.Driver gets the driver title; every other value uses the user
            // title.
            var titleRes = orderClosed.ActionByUser == ActionByUser.Driver
                ? R.String.message_order_finished_by_driver_title
                : R.String.message_order_finished_by_user_title;

            // The finish step waits for the message task and targets the activity that showed it,
            // not whatever is on top afterwards.
            var top = await ShowMessageAsync(ResourceStringExtension.GetString(titleRes));
            if (top is ExecuteOrderActivity executeOrder)
                executeOrder.Finish();
        }

        private async void OnOrderCancel(ClientOrderModel order, ClientCancelOrderResponse cancelOrder)
        {
            var reason = _localizationService.Localize(cancelOrder.DeleteType);

            // An empty localized reason adds nothing; otherwise the message becomes the canceled
            // text, a newline, the reason title, the reason and a trailing period.
            if (!string.IsNullOrEmpty(reason)) reason = $"{ResourceStringExtension.GetString(R.String.cancelling_reason_title)} {reason}";

            var message = ResourceStringExtension.GetString(R.String.message_order_canceled);
            if (!string.IsNullOrEmpty(reason)) message = $"{message}{System.Environment.NewLine}{reason}.";

            var top = await ShowMessageAsync(message);
            if (top is ExecuteOrderActivity executeOrder)
                executeOrder.Finish();
        }

        #region Navigate

        private void NavigateTo<T>() where T : global::Android.App.Activity
        {
            // Starts the activity from the current top one; with no top activity the request is
            // dropped.
            _topActivity?.StartActivity(typeof(T));
        }

        private void NavigateToIf<T>(Func<bool> condition)
            where T : global::Android.App.Activity
        {
            // A null condition counts as false, so no navigation happens.
            if (condition != null && condition())
                NavigateTo<T>();
        }

        #endregion

        private void OnCall(string phoneNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(phoneNumber))
                    return;

                // A number without a leading plus gets one, so "123" becomes "+123" before the
                // tel: URI is built.
                if (!phoneNumber.StartsWith("+"))
                    phoneNumber = $"+{phoneNumber}";

                // ActionDial opens the dialer with the number filled in rather than placing the
                // call.
                _topActivity?.StartActivity(new Intent(Intent.ActionDial, global::Android.Net.Uri.Parse($"tel:{phoneNumber}")));
            }
            catch
            {
                // After any failure the error message is shown only when a top activity exists and
                // is not finishing; a null top makes the comparison false.
                if (_topActivity?.IsFinishing == false)
                    _topActivity?.ShowMessage(ResourceStringExtension.GetString(R.String.unableToStartCall), null, "Ok");
            }
        }
    }
}
