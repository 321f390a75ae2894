// Stand-in for the old ReactiveUI collection ReactiveList<T>, which ReactiveUI 20 no longer has.
// Only the members the project calls, built on ObservableCollection<T> and System.Reactive.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace ReactiveUI
{
    public class ReactiveList<T> : ObservableCollection<T>
    {
        private readonly Subject<NotifyCollectionChangedEventArgs> _changed = new Subject<NotifyCollectionChangedEventArgs>();
        private readonly Subject<ReactivePropertyChangedEventArgs<T>> _itemChanged = new Subject<ReactivePropertyChangedEventArgs<T>>();
        private int _suppressed;
        private bool _changeTrackingEnabled;

        public ReactiveList()
        {
        }

        public ReactiveList(IEnumerable<T> items) : base(items)
        {
        }

        public bool IsEmpty => Count == 0;

        public IObservable<NotifyCollectionChangedEventArgs> Changed => _changed;

        public IObservable<ReactivePropertyChangedEventArgs<T>> ItemChanged => _itemChanged;

        public bool ChangeTrackingEnabled
        {
            get { return _changeTrackingEnabled; }
            set
            {
                if (_changeTrackingEnabled == value) return;
                foreach (var item in this) Track(item, false);
                _changeTrackingEnabled = value;
                foreach (var item in this) Track(item, true);
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            // Each item raises its own Add notification here; ReactiveUI's ReactiveList could
            // instead raise a single Reset when a range was large compared with the list.
            foreach (var item in items) Add(item);
        }

        public IDisposable SuppressChangeNotifications()
        {
            _suppressed++;
            return Disposable.Create(() =>
            {
                if (--_suppressed == 0)
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                    OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            });
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Track(item, true);
        }

        protected override void SetItem(int index, T item)
        {
            Track(this[index], false);
            base.SetItem(index, item);
            Track(item, true);
        }

        protected override void RemoveItem(int index)
        {
            Track(this[index], false);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) Track(item, false);
            base.ClearItems();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_suppressed == 0) base.OnPropertyChanged(e);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suppressed > 0) return;
            base.OnCollectionChanged(e);
            _changed.OnNext(e);
        }

        private void Track(T item, bool subscribe)
        {
            if (!_changeTrackingEnabled || !(item is INotifyPropertyChanged notifier)) return;
            if (subscribe) notifier.PropertyChanged += OnItemPropertyChanged;
            else notifier.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _itemChanged.OnNext(new ReactivePropertyChangedEventArgs<T>((T)sender, e.PropertyName));
        }
    }
}
