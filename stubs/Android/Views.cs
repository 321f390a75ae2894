// Stands in for Android (Xamarin.Android): Android.Views — views, view groups, inflation, menus, windows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public class KeyEvent : Java.Lang.Object
    {
    }

    /// <summary>A view: id, visibility, enabled state and clicks; property changes are reported for bindings.</summary>
    public class View : Java.Lang.Object, INotifyPropertyChanged
    {
        private ViewStates _visibility;
        private bool _enabled = true;
        private IOnClickListener _clickListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler Click;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public Context Context { get; }

        public int Id { get; set; }

        public ViewGroup Parent { get; internal set; }

        public bool IsFocused => Device.Current?.Focus == this;

        /// <summary>
        /// Always null in this stub, unlike Android, which gives the window's token while the view
        /// is attached.
        /// </summary>
        public OS.IBinder WindowToken => null;

        public ViewStates Visibility
        {
            get => _visibility;
            set => Set(ref _visibility, value);
        }

        public bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }

        public void SetOnClickListener(IOnClickListener listener)
        {
            _clickListener = listener;
        }

        /// <summary>
        /// This stub always returns true, while Android returns false when no click listener was
        /// called.
        /// </summary>
        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            _clickListener?.OnClick(this);
            return true;
        }

        /// <summary>
        /// Focus is taken and true returned whether or not the view can take focus; Android refuses
        /// focus to such a view and returns false.
        /// </summary>
        public bool RequestFocus()
        {
            if (Device.Current != null)
                Device.Current.Focus = this;
            return true;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;

        public static View Inflate(Context context, int resource, ViewGroup root) => Inflater.Inflate(context, resource, root, root != null);

        internal string IdName => Id == 0 ? null : Res.Name("Id", Id);

        internal void SetId(string attribute) => Id = Res.Ref(attribute, "Id");

        internal virtual void ApplyXml(XElement e)
        {
            SetId(Inflater.Attr(e, "id"));
            Visibility = Inflater.Attr(e, "visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            Enabled = Inflater.Attr(e, "enabled") != "false";
        }

        internal virtual void Detach()
        {
            if (IsFocused)
                Device.Current.Focus = null;
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(name);
        }

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal IReadOnlyList<View> Children => _children;

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here, while Android throws in that case
            // until the child is removed from its old parent.
            child.Parent?.RemoveView(child);
            child.Parent = this;
            _children.Insert(index < 0 ? _children.Count : index, child);
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.Parent = null;
                child.Detach();
            }
        }

        internal override View Find(int id) => base.Find(id) ?? _children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        internal override void Detach()
        {
            base.Detach();
            foreach (var child in _children)
                child.Detach();
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Inflater.Inflate(Context, resource, root, attachToRoot);
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        bool IsVisible { get; }

        bool IsChecked { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id, string title)
        {
            ItemId = id;
            Title = title;
        }

        public int ItemId { get; }

        public string Title { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public bool IsChecked { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetChecked(bool isChecked)
        {
            IsChecked = isChecked;
            return this;
        }

        public override string ToString() => $"{Res.Name("Id", ItemId)} \"{Title}\"";
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        /// <summary>Adds the items of a menu resource; groups and sub-menus are flattened.</summary>
        internal void Load(int menuRes)
        {
            foreach (var e in Res.File("menu", menuRes).Root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var item = new MenuItem(Res.Ref(Inflater.Attr(e, "id"), "Id"), Res.Text(Inflater.Attr(e, "title")));
                item.SetVisible(Inflater.Attr(e, "visible") != "false").SetChecked(Inflater.Attr(e, "checked") == "true");
                Items.Add(item);
            }
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu) => ((Menu)menu).Load(menuRes);
    }

    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public int WindowAnimations { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        /// <summary>
        /// The flags are ignored here, so KeepScreenOn has no effect, unlike Android, which applies
        /// them to the window.
        /// </summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
        }

        /// <summary>
        /// Always true in this stub; Android returns whether the feature is supported and throws
        /// when called after content has been added.
        /// </summary>
        public bool RequestFeature(WindowFeatures feature) => true;

        public void SetBackgroundDrawable(Graphics.Drawables.Drawable drawable)
        {
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1
    }

    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }

    /// <summary>No soft keyboard here: hiding and showing it changes nothing.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
