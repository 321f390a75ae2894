// Stands in for Android (Xamarin.Android): Android.App — activities, the application, fragments and dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }

        public Type ParentActivity { get; set; }

        public bool NoHistory { get; set; }
    }

    public class Application : Context
    {
        private static readonly Application _instance = new Application();

        public static Context Context => _instance;

        public static SynchronizationContext SynchronizationContext => Device.Current?.Ui;
    }

    public class Activity : Context
    {
        private string _title;

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
        }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        public FragmentManager FragmentManager { get; }

        public Window Window { get; } = new Window();

        public MenuInflater MenuInflater { get; } = new MenuInflater();

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public View CurrentFocus => Device.Current.Focus;

        public string Title
        {
            get => _title ??= Res.Text(GetType().GetCustomAttributes(typeof(ActivityAttribute), true).OfType<ActivityAttribute>().FirstOrDefault()?.Label) ?? GetType().Name;
            set => _title = value;
        }

        internal View ContentView { get; private set; }

        internal Menu OptionsMenu { get; private set; }

        internal bool Resumed { get; set; }

        public void SetTitle(int titleId) => Title = GetString(titleId);

        public void SetContentView(int layoutResId) => SetContentView(LayoutInflater.Inflate(layoutResId, null));

        public virtual void SetContentView(View view)
        {
            ContentView?.Detach();
            ContentView = view;
        }

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (Device.Current.Ui.IsCurrent)
                action();
            else
                Device.Current.Ui.Enqueue(action);
        }

        public virtual void Finish() => Device.Current.Finish(this);

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal void PerformCreate()
        {
            OnCreate(null);
            PerformResume();
            var menu = new Menu();
            OnCreateOptionsMenu(menu);
            OptionsMenu = menu;
        }

        internal void PerformResume()
        {
            if (Resumed || IsDestroyed)
                return;
            Resumed = true;
            OnResume();
            FragmentManager.Each(f => f.OnResume());
        }

        internal void PerformPause()
        {
            if (!Resumed)
                return;
            // Pausing runs no callback in this stub, on the activity or on its fragments, while
            // Android calls OnPause on both.
            Resumed = false;
        }

        internal void PerformDestroy()
        {
            if (IsDestroyed)
                return;
            // IsFinishing is set on every destroy here; in Android it stays false when an activity
            // is destroyed without Finish, as on a configuration change.
            IsFinishing = true;
            PerformPause();
            FragmentManager.DestroyAll();
            IsDestroyed = true;
            OnDestroy();
            ContentView?.Detach();
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public View View { get; internal set; }

        public int Id { get; internal set; }

        public bool IsAdded => Activity != null && !Removed;

        internal bool Removed { get; set; }

        internal int ContainerId { get; set; }

        public FragmentManager FragmentManager => Activity?.FragmentManager;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnDestroy()
        {
        }

        internal virtual View PerformCreateView(ViewGroup container)
        {
            View = OnCreateView(Activity.LayoutInflater, container, null);
            return View;
        }

        internal virtual void PerformStart()
        {
            OnActivityCreated(null);
            if (Activity.Resumed)
                OnResume();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Activity _activity;
        private readonly List<Fragment> _fragments = new List<Fragment>();
        private readonly List<Action> _pending = new List<Action>();

        internal FragmentManager(Activity activity)
        {
            _activity = activity;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => _fragments.LastOrDefault(f => f.Id == id || f.ContainerId == id && id != 0);

        public T FindFragmentById<T>(int id) where T : Fragment => FindFragmentById(id) as T;

        public bool ExecutePendingTransactions()
        {
            var pending = _pending.ToList();
            _pending.Clear();
            foreach (var action in pending)
                action();
            return pending.Count > 0;
        }

        internal void Schedule(List<Action> operations)
        {
            _pending.AddRange(operations);
            Device.Current.Ui.Enqueue(() => ExecutePendingTransactions());
        }

        internal void Each(Action<Fragment> action)
        {
            foreach (var fragment in _fragments.ToList())
                action(fragment);
        }

        /// <summary>Creates the fragment and its view at once (a fragment element of a layout, or a transaction); starts it later.</summary>
        internal View AttachNow(Fragment fragment, ViewGroup container)
        {
            _fragments.Add(fragment);
            fragment.Activity = _activity;
            fragment.OnCreate(null);
            var view = fragment.PerformCreateView(container);
            Device.Current.Ui.Enqueue(() =>
            {
                if (!fragment.Removed && !_activity.IsDestroyed)
                    fragment.PerformStart();
            });
            return view;
        }

        /// <summary>
        /// The tag is ignored in this stub; Android keeps it so that FindFragmentByTag can find the
        /// fragment.
        /// </summary>
        internal void Add(int containerId, Fragment fragment, string tag)
        {
            if (_activity.IsDestroyed)
                return;
            fragment.ContainerId = containerId;
            var container = containerId == 0 ? null : _activity.FindViewById<ViewGroup>(containerId);
            var view = AttachNow(fragment, container);
            if (view != null && container != null)
                container.AddView(view);
        }

        internal void Replace(int containerId, Fragment fragment, string tag)
        {
            foreach (var old in _fragments.Where(f => f.ContainerId == containerId).ToList())
                Remove(old);
            Add(containerId, fragment, tag);
        }

        internal void Remove(Fragment fragment)
        {
            if (!_fragments.Remove(fragment))
                return;
            fragment.Removed = true;
            fragment.View?.Parent?.RemoveView(fragment.View);
            fragment.OnDestroy();
        }

        internal void DestroyAll()
        {
            foreach (var fragment in _fragments.AsEnumerable().Reverse().ToList())
                Remove(fragment);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.Add(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.Replace(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            _operations.Add(() => _manager.Remove(fragment));
            return this;
        }

        public int Commit()
        {
            _manager.Schedule(_operations);
            // Always 0 in this stub; Android returns the back stack entry id, or a negative number
            // when the transaction was not added to the back stack.
            return 0;
        }

        /// <summary>
        /// This stub never checks saved state, so this is plain Commit; in Android only Commit
        /// throws once the activity state has been saved.
        /// </summary>
        public int CommitAllowingStateLoss() => Commit();
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();

        public void Dismiss()
        {
            if (Dialog != null && Dialog.IsShowing)
                Dialog.Dismiss();
            else
                FragmentManager?.Remove(this);
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }

        internal override View PerformCreateView(ViewGroup container)
        {
            Dialog = OnCreateDialog(null);
            Dialog.Owner = this;
            Dialog.DismissEvent += (s, e) =>
            {
                OnDismiss(Dialog);
                FragmentManager?.Remove(this);
            };
            var view = base.PerformCreateView(null);
            if (view != null)
                Dialog.SetContentView(view);
            return null;
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            Dialog.Show();
        }
    }

    /// <summary>A window over the activity; the device shows the open ones over the screen.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public event EventHandler DismissEvent;

        public Context Context { get; }

        public Window Window { get; } = new Window();

        public bool IsShowing { get; private set; }

        internal DialogFragment Owner { get; set; }

        internal bool IsCancelable { get; private set; } = true;

        internal string TitleText { get; set; }

        internal View ContentView { get; private set; }

        internal Activity Activity => Owner?.Activity ?? Context as Activity;

        public void SetContentView(View view) => ContentView = view;

        public void SetCancelable(bool flag) => IsCancelable = flag;

        public virtual void Show()
        {
            if (!Device.Current.Ui.IsCurrent)
            {
                Device.Current.Ui.Enqueue(Show);
                return;
            }
            if (IsShowing)
                return;
            IsShowing = true;
            Device.Current.Dialogs.Add(this);
        }

        public virtual void Dismiss()
        {
            if (!Device.Current.Ui.IsCurrent)
            {
                Device.Current.Ui.Enqueue(Dismiss);
                return;
            }
            if (!IsShowing)
                return;
            IsShowing = false;
            Device.Current.Dialogs.Remove(this);
            ContentView?.Detach();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (!IsShowing)
                return;
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly string[] ButtonTexts = new string[3];
        internal readonly EventHandler<DialogClickEventArgs>[] ButtonHandlers = new EventHandler<DialogClickEventArgs>[3];

        protected internal AlertDialog(Context context) : base(context)
        {
        }

        internal string Message { get; set; }

        internal string[] Items { get; set; }

        internal int CheckedItem { get; set; } = -1;

        internal bool SingleChoice { get; set; }

        internal EventHandler<DialogClickEventArgs> ItemsHandler { get; set; }

        public void SetMessage(string message) => Message = message;

        internal void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            ButtonTexts[-whichButton - 1] = text;
            ButtonHandlers[-whichButton - 1] = handler;
        }

        /// <summary>
        /// Each call here builds a new Button from the stored text, so changes made to it are lost;
        /// Android returns the dialog's own button instance.
        /// </summary>
        public Button GetButton(int whichButton) =>
            ButtonTexts[-whichButton - 1] == null ? null : new Button(Context) { Text = ButtonTexts[-whichButton - 1] };

        /// <summary>A button press: its handler, then the dialog closes.</summary>
        internal void Press(int whichButton)
        {
            ButtonHandlers[-whichButton - 1]?.Invoke(this, new DialogClickEventArgs(whichButton));
            Dismiss();
        }

        /// <summary>A tap on row index: a single-choice row gets checked and stays open; a plain list closes.</summary>
        internal void Pick(int index)
        {
            if (SingleChoice)
                CheckedItem = index;
            ItemsHandler?.Invoke(this, new DialogClickEventArgs(index));
            if (!SingleChoice)
                Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _context = context;
                _dialog = new AlertDialog(context);
            }

            public Context Context => _context;

            public Builder SetTitle(string title)
            {
                _dialog.TitleText = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(_context.GetString(titleId));

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetMessage(int messageId) => SetMessage(_context.GetString(messageId));

            public Builder SetCancelable(bool cancelable)
            {
                _dialog.SetCancelable(cancelable);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button((int)DialogButtonType.Positive, text, handler);

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button((int)DialogButtonType.Positive, _context.GetString(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button((int)DialogButtonType.Negative, text, handler);

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button((int)DialogButtonType.Negative, _context.GetString(textId), handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button((int)DialogButtonType.Neutral, text, handler);

            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button((int)DialogButtonType.Neutral, _context.GetString(textId), handler);

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Items = items;
                _dialog.ItemsHandler = handler;
                _dialog.SingleChoice = true;
                _dialog.CheckedItem = checkedItem;
                return this;
            }

            private Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.SetButton(which, text, handler);
                return this;
            }

            /// <summary>
            /// Every call returns the one dialog made in the constructor, unlike Android, which
            /// builds a new AlertDialog on each Create.
            /// </summary>
            public AlertDialog Create() => _dialog;

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }
    }
}
