/*
 * Base class for objects that announce property changes, with an optional static dispatcher shared
 * by every subclass that wraps each raise. RunOnUiThread installs that dispatcher once, and
 * OnPropertyChanged uses it when it is set. SetValue is the usual entry point: it compares,
 * stores, then notifies, and only does so when the value actually differs.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Model.Abstract
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so one dispatcher serves all instances; while it is null, events fire directly
        /// on the caller's thread.
        /// </summary>
        static Action<Action> _inUiThread;

        public static void RunOnUiThread(Action<Action> action)
        {
            _inUiThread = action;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_inUiThread == null)
            {
                RaisePropertyChanged(propertyName);
                return;
            }
            _inUiThread(() => RaisePropertyChanged(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            // The lambda body must be a member access such as () => Name; any other body makes
            // this cast throw.
            this.OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        protected bool SetValue<T>(ref T field, T value, [CallerMemberName]string propertyName = null)
        {
            // Object.Equals treats two nulls as equal and calls the type's Equals otherwise, so
            // assigning an equal value raises no event and returns false.
            if (Object.Equals(field, value)) return false;

            field = value;
            // The field is written before notifying so handlers see the new value.
            this.OnPropertyChanged(propertyName);
            return true;
        }
    }
}
