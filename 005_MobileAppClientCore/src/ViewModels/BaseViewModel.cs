/*
 * Base class for the reactive view models. It gives them lazily resolved localization, busy and
 * error state for the view, and a list of disposables tied to the view model's lifetime.
 * Subclasses call MakeBusy and HasError around server requests. DisposeWith, in either form,
 * queues resources that Dispose later releases.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.Services;
using ReactiveUI;

namespace MobileApp.Client.Core.ViewModels
{
    public static class BaseViewModelExtension
    {
        /// <summary>
        /// Registers the value with the view model and returns it unchanged, so a resource can be
        /// created and registered in one expression.
        /// </summary>
        public static T DisposeWith<T>(this T disposable, BaseViewModel baseViewModel) where T : IDisposable
        {
            baseViewModel.DisposeWith(disposable);
            return disposable;
        }
    }

    public abstract class BaseViewModel : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Resolved through AppCore on first access. A null result is not cached, so the lookup is
        /// retried on the next access.
        /// </summary>
        public ILocalizationService Localization => _localizationService ?? (_localizationService = AppCore.GetService<ILocalizationService>());
        private ILocalizationService _localizationService;

        public bool IsBusy
        {
            get { return _isBusy; }
            protected set { this.RaiseAndSetIfChanged(ref _isBusy, value); }
        }
        private bool _isBusy;

        public string BusyMessage
        {
            get { return _busyMessage; }
            protected set { this.RaiseAndSetIfChanged(ref _busyMessage, value); }
        }
        private string _busyMessage;

        /// <summary>
        /// Meant for a using block: disposing the returned object clears IsBusy and BusyMessage.
        /// </summary>
        protected IDisposable MakeBusy(string message = "")
        {
            BusyMessage = message;
            IsBusy = true;
            return Disposable.Create(() =>
            {
                IsBusy = false;
                BusyMessage = string.Empty;
            });
        }
        

        public string ErrorMessage
        {
            get { return _errorMessage; }
            protected set { this.RaiseAndSetIfChanged(ref _errorMessage, value); }
        }
        private string _errorMessage;

        /// <summary>
        /// Returns true when the caller should stop: a null wrapper, an error that is shown, or a
        /// Result equal to default(T). With showError false, an error falls through to the Result
        /// check, so an error that carries a non-null Result returns false.
        /// </summary>
        protected bool HasError<T>(ResultWithError<T> resultWithError, bool showError = true)
        {
            if (resultWithError == null)
                return true;
            if (resultWithError.HasError && showError)
            {
                ErrorMessage = resultWithError.ErrorMessage;
                return true;
            }
            if (Equals(resultWithError.Result, default(T)))
                return true;
            return false;
        }

        #region Disposable

        public void DisposeWith(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        public void Dispose()
        {
            foreach (var disposable in _disposables)
            {
                disposable?.Dispose();
            }
        }

        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        #endregion
    }
}
