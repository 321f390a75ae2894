/*
 * Gives derived activities shared startup and lifetime handling. OnCreate runs AppCoreAndroid.Init
 * and, when it returns false, sends any activity but StartActivity there and finishes it. Created
 * and resumed activities become ActivityManager.TopActivity. Disposables and actions passed to
 * DisposeWithThis are released together in OnDestroy. The generic subclass lazily resolves its
 * view model and shows a progress dialog while IsBusy is true.
 */
using Android.OS;
using Android.App;
using Android.Support.V7.App;
using Android.Widget;
using Android.Views;
using System;
using System.Reactive.Disposables;
using System.Linq.Expressions;
using MobileApp.Client.Core;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;
using MobileApp.Client.Android.Extension;
using Android.Content;
using Android.Support.V4.Content;

namespace MobileApp.Client.Android.Activities.Base
{
    public static class AppCompatActivityBaseExtension
    {
        public static void ShowToast(this AppCompatActivityBase activityBase, int resourceStringId)
        {
            // The null-conditional call makes a null activity a no-op; the applicable instance
            // method is bound ahead of this extension, so the call does not recurse.
            activityBase?.ShowToast(resourceStringId);
        }
    }

    public abstract class AppCompatActivityBase<TViewModel> : AppCompatActivityBase, IViewFor<TViewModel> where TViewModel : BaseViewModel
    {
        private TViewModel _viewModel;
        public TViewModel ViewModel {
            // Resolved from AppCore on first read; the setter discards assignments, so bindings
            // always see that instance.
            get => _viewModel ?? (_viewModel = AppCore.GetService<TViewModel>());
            set {}
        }

        object IViewFor.ViewModel {
            get => ViewModel;
            set {}
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Shared by the subscription and the destroy action below, it holds the dialog
            // currently on screen, or null.
            ProgressDialog progressDialog = null;
            // ObservableForProperty skips the current value, so a view model that is already busy
            // at creation shows no dialog until IsBusy changes.
            ViewModel.ObservableForProperty(_ => _.IsBusy)
                .Subscribe(change =>
                {
                    if (change.Value)
                    {
                        progressDialog = this.GetProgressDialog(ViewModel.BusyMessage);
                        progressDialog.Show();
                    }
                    else
                    {
                        progressDialog?.Dismiss();
                        progressDialog = null;
                    }
                })
                .DisposeWith(this);
            // A dialog still shown when the activity is destroyed goes with it.
            this.DisposeWithThis(() => progressDialog?.Dismiss());
        }
    }

    public abstract class AppCompatActivityBase : AppCompatActivity, IDisposeWith
    {
        private ActivityManagerAndroid _activityManager;
        protected ActivityManagerAndroid ActivityManager => _activityManager ?? (_activityManager = AppCore.GetService<ActivityManagerAndroid>());
        /// <summary>
        /// Kept so the previous toast is cancelled rather than queued behind the new one.
        /// </summary>
        private Toast _toast;
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                this.OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public void ShowToast(int resourceStringId)
        {
            if (IsFinishing) return;
            _toast?.Cancel();
            _toast = Toast.MakeText(this, resourceStringId, ToastLength.Short);
            _toast.Show();
        }

        public void RestartApp()
        {
            var intent = new Intent(this, typeof(LoginActivity))
                .AddFlags(ActivityFlags.ClearTop | ActivityFlags.NoHistory);
            // MakeRestartActivityTask uses only the intent's component, building an intent that
            // clears the task and starts LoginActivity as its root.
            StartActivity(IntentCompat.MakeRestartActivityTask(intent.Component));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            bool isInitialized = AppCoreAndroid.Init();
            base.OnCreate(savedInstanceState);
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            ActivityManager.TopActivity = this;
            if (isInitialized) return;
            if (this is StartActivity) return;
            StartActivity(typeof(StartActivity));
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ActivityManager.TopActivity = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Disposing unsubscribes and runs registered actions such as the progress dialog
            // dismissal; anything added afterwards is disposed at once.
            _compositeDisposable.Dispose();
            _compositeDisposable.Clear();
            GC.Collect();
        }

        public void DisposeWithThis(Action action)
        {
            DisposeWithThis(Disposable.Create(action));
        }

        public void DisposeWithThis(IDisposable disposable)
        {
            _compositeDisposable.Add(disposable);
        }
    }
}
