// Stands in for Android (Xamarin.Android): the support libraries — Android.Support.V4, .V7 and .Design.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; }

        public AppCompatActivity()
        {
            SupportActionBar = new ActionBar(this);
        }
    }

    /// <summary>The action bar: its title is the activity's title.</summary>
    public class ActionBar : Java.Lang.Object
    {
        private readonly Activity _activity;

        internal ActionBar(Activity activity)
        {
            _activity = activity;
        }

        public bool IsShowing { get; private set; } = true;

        internal bool HomeAsUp { get; private set; }

        public string Title
        {
            get => _activity.Title;
            set => _activity.Title = value;
        }

        public void SetTitle(int resId) => _activity.SetTitle(resId);

        public void Hide() => IsShowing = false;

        public void Show() => IsShowing = true;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetDisplayShowHomeEnabled(bool showHome)
        {
        }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly Activity _activity;
        private readonly DrawerLayout _drawerLayout;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            _activity = activity;
            _drawerLayout = drawerLayout;
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        public void SyncState()
        {
        }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item?.ItemId != global::Android.Resource.Id.Home || !DrawerIndicatorEnabled)
                return false;
            var drawer = _drawerLayout.Drawers.FirstOrDefault();
            if (_drawerLayout.IsDrawerOpen(drawer))
                _drawerLayout.CloseDrawer(drawer);
            else
                _drawerLayout.OpenDrawer(drawer);
            return true;
        }

        public virtual void OnDrawerOpened(View drawerView)
        {
        }

        public virtual void OnDrawerClosed(View drawerView)
        {
        }

        public virtual void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        public virtual void OnDrawerStateChanged(int newState)
        {
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>The first child is the content; the others are drawers, shown on the screen while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        private readonly HashSet<View> _open = new HashSet<View>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        internal IEnumerable<View> Drawers => Children.Skip(1);

        internal bool IsOpen(View drawer) => _open.Contains(drawer);

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public void RemoveDrawerListener(IDrawerListener listener) => _listeners.Remove(listener);

        public bool IsDrawerOpen(View drawer) => _open.Contains(drawer);

        public bool IsDrawerOpen(int gravity) => IsDrawerOpen(ByGravity(gravity));

        public void OpenDrawer(int gravity) => OpenDrawer(ByGravity(gravity));

        public void CloseDrawer(int gravity) => CloseDrawer(ByGravity(gravity));

        public void OpenDrawer(View drawer)
        {
            if (drawer == null || !_open.Add(drawer))
                return;
            foreach (var listener in _listeners.ToList())
                listener.OnDrawerOpened(drawer);
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawer));
        }

        public void CloseDrawer(View drawer)
        {
            if (drawer == null || !_open.Remove(drawer))
                return;
            foreach (var listener in _listeners.ToList())
                listener.OnDrawerClosed(drawer);
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawer));
        }

        public void CloseDrawers()
        {
            foreach (var drawer in _open.ToList())
                CloseDrawer(drawer);
        }

        private View ByGravity(int gravity)
        {
            var end = gravity == (int)GravityFlags.End || gravity == (int)GravityFlags.Right;
            return Drawers.FirstOrDefault(d => (d.Gravity == "end" || d.Gravity == "right") == end);
        }

        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);

            void OnDrawerClosed(View drawerView);

            void OnDrawerSlide(View drawerView, float slideOffset);

            void OnDrawerStateChanged(int newState);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);

        public static Graphics.Drawables.Drawable GetDrawable(Context context, int id) => new Graphics.Drawables.Drawable();
    }

    public static class IntentCompat
    {
        /// <summary>An intent that starts the component as the root of a fresh task, closing every activity.</summary>
        public static Intent MakeRestartActivityTask(ComponentName mainActivity) =>
            new Intent { Component = mainActivity }.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>A drawer's view: header layouts and a menu from resources; a tap on an item raises NavigationItemSelected.</summary>
    public class NavigationView : FrameLayout
    {
        private readonly Views.Menu _menu = new Views.Menu();
        private readonly List<View> _headers = new List<View>();

        public NavigationView(Context context) : base(context)
        {
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu => _menu;

        public int HeaderCount => _headers.Count;

        internal IReadOnlyList<View> Headers => _headers;

        internal IEnumerable<Views.MenuItem> Items => _menu.Items.Where(i => i.IsVisible);

        public View GetHeaderView(int index) => index < _headers.Count ? _headers[index] : null;

        public View InflateHeaderView(int layoutRes)
        {
            var header = Inflater.Inflate(Context, layoutRes, null, false);
            _headers.Add(header);
            return header;
        }

        public void InflateMenu(int menuRes) => _menu.Load(menuRes);

        public void SetCheckedItem(int id)
        {
            foreach (var item in _menu.Items)
                item.SetChecked(item.ItemId == id);
        }

        internal void Select(IMenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));

        internal override View Find(int id) => base.Find(id) ?? _headers.Select(h => h.Find(id)).FirstOrDefault(v => v != null);

        internal override void ApplyXml(XElement e)
        {
            base.ApplyXml(e);
            if (Inflater.Attr(e, "headerLayout") is string header)
                InflateHeaderView(Res.Ref(header, "Layout"));
            if (Inflater.Attr(e, "menu") is string menu)
                InflateMenu(Res.Ref(menu, "Menu"));
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; }
        }
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context)
        {
        }

        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
