using System;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using ReactiveUI;

namespace MobileApp.Client.Android.Extension
{
    public static class ReactiveAdapterExtension
    {
        /// <summary>
        /// An adapter over the list whose rows come from the item template (position, item, recycled view).
        /// </summary>
        public static ReactiveAdapter<T> GetAdapter<T>(this ReactiveList<T> list, Func<int, T, View, View> itemTemplate)
        {
            return new ReactiveAdapter<T>(list, itemTemplate);
        }
    }

    /// <summary>
    /// List adapter that follows the changes of a ReactiveList until it is disposed.
    /// </summary>
    public class ReactiveAdapter<T> : BaseAdapter<T>
    {
        private readonly ReactiveList<T> _list;
        private readonly Func<int, T, View, View> _itemTemplate;
        private IDisposable _changes;

        public ReactiveAdapter(ReactiveList<T> list, Func<int, T, View, View> itemTemplate)
        {
            _list = list;
            _itemTemplate = itemTemplate;
            // The list may change on any thread; the views are told on the UI thread.
            _changes = list.Changed.ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => NotifyDataSetChanged());
        }

        public override T this[int position] => _list[position];

        public override int Count => _list.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return _itemTemplate(position, _list[position], convertView);
        }

        protected override void Dispose(bool disposing)
        {
            _changes?.Dispose();
            _changes = null;
            base.Dispose(disposing);
        }
    }
}
