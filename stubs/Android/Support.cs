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

        public void SetTitle(int resId) => _activity.SetTitle(resId);

        public void Hide() => IsShowing = false;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        /// <summary>
        /// SyncState does nothing in this stub, unlike the support library, where it brings the
        /// toolbar's drawer indicator into line with whether the drawer is open.
        /// </summary>
        public void SyncState()
        {
        }

        public virtual void OnDrawerOpened(View drawerView)
        {
        }

        public virtual void OnDrawerClosed(View drawerView)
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

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        internal IEnumerable<View> Drawers => Children.Skip(1);

        internal bool IsOpen(View drawer) => _open.Contains(drawer);

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public bool IsDrawerOpen(View drawer) => _open.Contains(drawer);

        /// <summary>
        /// A view that is not a drawer is opened here like any other, and listeners hear of it at
        /// once; Android throws for a view that is not a sliding drawer and reports the open only
        /// when its animation ends.
        /// </summary>
        public void OpenDrawer(View drawer)
        {
            if (drawer == null || !_open.Add(drawer))
                return;
            foreach (var listener in _listeners.ToList())
                listener.OnDrawerOpened(drawer);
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

        public interface IDrawerListener
        {
            void OnDrawerOpened(View drawerView);

            void OnDrawerClosed(View drawerView);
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
        public static int GetColor(Context context, int id) => Res.Color(Res.Name("Color", id));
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

        internal IReadOnlyList<View> Headers => _headers;

        internal IEnumerable<Views.MenuItem> Items => _menu.Items.Where(i => i.IsVisible);

        /// <summary>
        /// A negative index throws here, unlike Android, which gives null for any index outside the
        /// headers.
        /// </summary>
        public View GetHeaderView(int index) => index < _headers.Count ? _headers[index] : null;

        internal View InflateHeaderView(int layoutRes)
        {
            var header = Inflater.Inflate(Context, layoutRes, null, false);
            _headers.Add(header);
            return header;
        }

        internal void InflateMenu(int menuRes) => _menu.Load(menuRes);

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
}
