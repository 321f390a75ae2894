/*
 * Describes a selectable item whose selection can be observed as bool values, optionally wrapping
 * a model.
 */
using System;
using System.ComponentModel;

namespace ReactiveUI.Extension.Selectable
{
    public interface ISelectableModel : INotifyPropertyChanged, IObservable<bool>
    {
        bool IsSelected { get; set; }
    }
    
    public interface ISelectableModel<T> : ISelectableModel
    {
        T Model { get; }
    }
}
