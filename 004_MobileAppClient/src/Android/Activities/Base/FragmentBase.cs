/*
 * Fragment counterpart of the activity base: disposables and actions registered through
 * DisposeWithThis are released in OnDestroy, and the generic subclass resolves its view model from
 * AppCore on first read.
 */
using Android.App;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using MobileApp.Client.Core;

namespace MobileApp.Client.Android.Activities.Base
{
    public abstract class FragmentBase<TViewModel> : FragmentBase, IViewFor<TViewModel> where TViewModel : BaseViewModel
    {
        private TViewModel _viewModel;
        public TViewModel ViewModel {
            get => _viewModel ?? (_viewModel = AppCore.GetService<TViewModel>());
            // Assignments are discarded, so the view model stays the instance resolved from
            // AppCore.
            set {}
        }

        object IViewFor.ViewModel {
            get => ViewModel;
            set {}
        }
    }

    public class FragmentBase : Fragment, IDisposeWith
    {
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();

        public override void OnDestroy()
        {
            base.OnDestroy();
            _compositeDisposable.Dispose();
            GC.Collect();
        }

        public void DisposeWithThis(IDisposable disposable)
        {
            _compositeDisposable.Add(disposable);
        }

        public void DisposeWithThis(Action action)
        {
            // Disposable.Create runs the action once, when the composite is disposed.
            DisposeWithThis(Disposable.Create(action));
        }
    }
}
