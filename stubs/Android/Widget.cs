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

    public class TextView : View
    {
        private string _text = "";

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
                // Setting the same text again raises no TextChanged here, while Android reports it
                // to its text watchers even then.
                if (value == _text)
                    return;
                var before = _text.Length;
                _text = value;
                OnPropertyChanged(nameof(Text));
                TextChanged?.Invoke(this, new Text.TextChangedEventArgs(value, 0, before, value.Length));
            }
        }

        public string Hint { get; set; }

        public void SetTextColor(Graphics.Color color)
        {
        }

        /// <summary>
        /// The listener is dropped in this stub, so no editor action reaches it, unlike Android,
        /// which calls it when the keyboard's action key is pressed.
        /// </summary>
        public void SetOnEditorActionListener(IOnEditorActionListener listener)
        {
        }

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

        /// <summary>
        /// Does nothing here; Android moves the cursor to the index and throws when it lies outside
        /// the text.
        /// </summary>
        public void SetSelection(int index)
        {
        }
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

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Ignored in this stub, so the view's image never changes, unlike Android, which shows the
        /// resource.
        /// </summary>
        public void SetImageResource(int resId)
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

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        private readonly List<Database.DataSetObserver> _observers = new List<Database.DataSetObserver>();

        public abstract int Count { get; }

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
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => null;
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
                    // Every row is built at once, each with a null convertView, while a ListView
                    // builds only the rows on screen and hands back recycled views for reuse.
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

    /// <summary>A text box whose adapter's rows drop down under it once the user has typed.</summary>
    public class AutoCompleteTextView : EditText
    {
        internal readonly AdapterRows Rows;

        public AutoCompleteTextView(Context context) : base(context)
        {
            Rows = new AdapterRows(null);
            Rows.Changed += () =>
            {
                // No filter runs here: the rows are the adapter's as they stand, while Android
                // passes the typed text to the adapter's filter and shows the drop-down when
                // filtering completes.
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
            // Parent is null here, while Android passes the drop-down's list view.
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

        /// <summary>
        /// The duration is ignored here, unlike Android, where it sets how long the toast stays.
        /// </summary>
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
    }
}
