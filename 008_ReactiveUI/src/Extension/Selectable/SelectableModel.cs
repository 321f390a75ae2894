/*
 * Holds a selection flag on a ReactiveObject, so each change raises a property notification and is
 * pushed to subscribers as the new bool. The generic form also carries a model fixed at
 * construction.
 */
using ReactiveUI;
using System;

namespace ReactiveUI.Extension.Selectable
{
    public class SelectableModel : ReactiveObject, ISelectableModel
    {
        private readonly IObservable<bool> _selectedObservable;

        private bool _isSelected;


        public SelectableModel(bool isSelected = false)
        {
            // Subscribers never see this initial value, because the observable is built afterwards
            // and ObservableForProperty emits only later changes.
            IsSelected = isSelected;

            this._selectedObservable = this.ObservableForProperty(_ => _.IsSelected, value => value);
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.RaiseAndSetIfChanged(ref _isSelected, value); }
        }

        public IDisposable Subscribe(IObserver<bool> observer)
            => _selectedObservable.Subscribe(observer);
    }

    public class SelectableModel<T> : SelectableModel, ISelectableModel<T>
    {
        public SelectableModel(T model, bool isSelected = false)
            : base(isSelected)
        {
            Model = model;
        }

        public T Model { get; }
    }
}
