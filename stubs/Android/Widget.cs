// Stands in for Android (Xamarin.Android): Android.Widget — text, buttons, lists, adapters, toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class TextView : View
    {
        private string _text = "";
        private IOnEditorActionListener _editorActionListener;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<Text.TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                value ??= "";
                if (value == _text)
                    return;
                var before = _text.Length;
                _text = value;
                OnPropertyChanged(nameof(Text));
                TextChanged?.Invoke(this, new Text.TextChangedEventArgs(value, 0, before, value.Length));
            }
        }

        public string Hint { get; set; }

        public void SetText(int resId) => Text = Context.GetString(resId);

        public void SetTextColor(Graphics.Color color)
        {
        }

        public void SetOnEditorActionListener(IOnEditorActionListener listener)
        {
            _editorActionListener = listener;
        }

        internal bool EditorAction(ImeAction action) => _editorActionListener?.OnEditorAction(this, action, null) ?? false;

        internal override void ApplyXml(XElement e)
        {
            base.ApplyXml(e);
            Text = Res.Text(Inflater.Attr(e, "text"));
            Hint = Res.Text(Inflater.Attr(e, "hint"));
        }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int SelectionStart { get; private set; }

        public void SetSelection(int index) => SelectionStart = index;

        public void SetSelection(int start, int stop) => SelectionStart = start;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (value == _checked)
                    return;
                _checked = value;
                OnPropertyChanged(nameof(Checked));
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal override void ApplyXml(XElement e)
        {
            base.ApplyXml(e);
            Checked = Inflater.Attr(e, "checked") == "true";
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetImageResource(int resId)
        {
        }

        public void SetImageBitmap(Graphics.Bitmap bitmap)
        {
        }

        public void SetImageDrawable(Graphics.Drawables.Drawable drawable)
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ProgressBar : View
    {
        private int _progress;
        private int _max = 100;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Indeterminate { get; set; }

        public int Max
        {
            get => _max;
            set
            {
                Set(ref _max, Math.Max(0, value));
                Progress = Math.Min(Progress, _max);
            }
        }

        public int Progress
        {
            get => _progress;
            set => SetProgress(value, false);
        }

        internal void SetProgress(int value, bool fromUser)
        {
            value = Math.Clamp(value, 0, _max);
            if (value == _progress)
                return;
            _progress = value;
            OnPropertyChanged(nameof(Progress));
            OnProgressChanged(value, fromUser);
        }

        internal virtual void OnProgressChanged(int progress, bool fromUser)
        {
        }

        internal override void ApplyXml(XElement e)
        {
            base.ApplyXml(e);
            if (int.TryParse(Inflater.Attr(e, "max"), out var max))
                Max = max;
            if (int.TryParse(Inflater.Attr(e, "progress"), out var progress))
                Progress = progress;
        }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        internal override void OnProgressChanged(int progress, bool fromUser) =>
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, progress, fromUser));

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }
    }

    public interface IAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        void RegisterDataSetObserver(Database.DataSetObserver observer);

        void UnregisterDataSetObserver(Database.DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<Database.DataSetObserver> _observers = new List<Database.DataSetObserver>();

        public abstract int Count { get; }

        public bool IsEmpty => Count == 0;

        public virtual bool HasStableIds => false;

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void RegisterDataSetObserver(Database.DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(Database.DataSetObserver observer) => _observers.Remove(observer);

        public virtual void NotifyDataSetChanged()
        {
            foreach (var observer in _observers.ToList())
                observer.OnChanged();
        }

        public virtual void NotifyDataSetInvalidated()
        {
            foreach (var observer in _observers.ToList())
                observer.OnInvalidated();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => null;
    }

    /// <summary>Rows of one text each, from a list of items (their ToString).</summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        private readonly List<T> _items;
        private readonly int _resource;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            _resource = textViewResourceId;
            _items = objects.ToList();
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects)
        {
        }

        public Context Context { get; }

        public override int Count => _items.Count;

        public override T this[int position] => _items[position];

        public override long GetItemId(int position) => position;

        public void Add(T item)
        {
            _items.Add(item);
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            _items.Clear();
            NotifyDataSetChanged();
        }

        public void SetDropDownViewResource(int resource)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView
                ?? (_resource >> 24 != 1 ? Inflater.Inflate(Context, _resource, null, false) as TextView : null)
                ?? new TextView(Context);
            view.Text = _items[position]?.ToString();
            return view;
        }
    }

    /// <summary>Row views of an adapter, built again when the adapter reports a change.</summary>
    internal class AdapterRows : Database.DataSetObserver
    {
        private readonly ViewGroup _owner;
        private IListAdapter _adapter;
        private List<View> _rows = new List<View>();
        private bool _dirty;

        public AdapterRows(ViewGroup owner)
        {
            _owner = owner;
        }

        public event Action Changed;

        public IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter?.UnregisterDataSetObserver(this);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(this);
                OnChanged();
            }
        }

        public IReadOnlyList<View> Rows
        {
            get
            {
                if (_dirty)
                {
                    _dirty = false;
                    foreach (var row in _rows)
                        row.Detach();
                    _rows = Enumerable.Range(0, _adapter?.Count ?? 0).Select(i => _adapter.GetView(i, null, _owner)).ToList();
                }
                return _rows;
            }
        }

        public override void OnChanged()
        {
            _dirty = true;
            Changed?.Invoke();
        }

        public override void OnInvalidated() => OnChanged();
    }

    public class AdapterView : ViewGroup
    {
        internal readonly AdapterRows Rows;

        public AdapterView(Context context) : base(context)
        {
            Rows = new AdapterRows(this);
        }

        public AdapterView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int SelectedItemPosition { get; private set; } = -1;

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position));
        }

        internal virtual void Pick(int position)
        {
            var row = Rows.Rows[position];
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, row, position, Rows.Adapter.GetItemId(position)));
        }

        internal override void Detach()
        {
            base.Detach();
            foreach (var row in Rows.Rows)
                row.Detach();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get => Rows.Adapter;
            set => Rows.Adapter = value;
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)Rows.Adapter;
            set => Rows.Adapter = (IListAdapter)value;
        }

        internal override void Pick(int position) => SetSelection(position);
    }

    /// <summary>A text box whose adapter's rows drop down under it once the user has typed.</summary>
    public class AutoCompleteTextView : EditText
    {
        internal readonly AdapterRows Rows;

        public AutoCompleteTextView(Context context) : base(context)
        {
            Rows = new AdapterRows(null);
            Rows.Changed += () =>
            {
                if (IsFocused && Text.Length >= Threshold && Rows.Adapter?.Count > 0)
                    IsPopupShowing = true;
            };
        }

        public AutoCompleteTextView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public int Threshold { get; set; } = 2;

        public bool IsPopupShowing { get; private set; }

        public IListAdapter Adapter
        {
            get => Rows.Adapter;
            set => Rows.Adapter = value;
        }

        public void ShowDropDown() => IsPopupShowing = true;

        public void DismissDropDown() => IsPopupShowing = false;

        internal void Pick(int position)
        {
            IsPopupShowing = false;
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, Rows.Rows[position], position, Rows.Adapter.GetItemId(position)));
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>A toast shows on the device's screen until the next user action.</summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));

        public void Show() => Device.Current.AddEvent("toast: " + _text, this);

        public void Cancel() => Device.Current.RemoveEvent(this);
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }

        public virtual void OnInvalidated()
        {
        }
    }
}
