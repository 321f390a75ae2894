// Stands in for Android (Xamarin.Android): the device — it launches the app's main activity, shows the screen as text
// and takes the user's input.
//
// Usage, console:  dotnet run --project stubs/Android/Device [storage-folder]   then one command a line (see Run).
// Usage, in-process (tests): AppCore is static, so one app runs per process.
//   var device = Device.Start(storageFolder);    // first call: launches the [Activity(MainLauncher = true)] activity;
//                                                 // later calls: Restart() (storage and AppCore stay as first set)
//   string screen = device.Run("tap enterButton"); // runs a command on the UI thread, waits until the UI is quiet
//   device.WaitFor("Войти", 10);                  // the screen once it contains the text, else TimeoutException
//   device.Screen; device.Intents; device.OnUi(() => ...);   device.Restart();
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using Splat;

namespace Android.Host
{
    /// <summary>
    /// Plays the part of an Android device for an app run on the host. Start finds the activity
    /// marked MainLauncher, sets up the UI thread, locale and ReactiveUI scheduler once per
    /// process, and launches that activity. Run turns one text command into clicks, typing, menu,
    /// map and dialog actions on the UI thread, waits for the UI to settle, and returns the screen
    /// rendered as indented text. Launch, Finish and Destroy keep the activity stack in order.
    /// Crashes and intents that no app activity handles are listed under the screen until the next
    /// command other than show, wait or quit, or until Restart.
    /// </summary>
    public sealed class Device
    {
        private static readonly object _gate = new object();
        private readonly List<(string Text, object Source)> _events = new List<(string, object)>();
        private readonly List<string> _intents = new List<string>();
        private Type _launcher;

        private Device()
        {
        }

        public static Device Current { get; private set; }

        /// <summary>The device's storage folder (Environment.ExternalStorageDirectory); by default one under the working directory.</summary>
        public static string StorageFolder { get; private set; } = Path.Combine(Directory.GetCurrentDirectory(), "device-storage");

        /// <summary>Every intent the app started that no activity of the app handles (dial, view), in order.</summary>
        public IReadOnlyList<string> Intents
        {
            get
            {
                lock (_events)
                    return _intents.ToList();
            }
        }

        /// <summary>The screen as text, read on the UI thread.</summary>
        public string Screen => Ui.Invoke(Render);

        internal UiThread Ui { get; private set; }

        internal List<Activity> Stack { get; } = new List<Activity>();

        internal List<Dialog> Dialogs { get; } = new List<Dialog>();

        internal HashSet<GoogleMap> Maps { get; } = new HashSet<GoogleMap>();

        internal View Focus { get; set; }

        internal Location Location { get; private set; }

        private Activity Top => Stack.LastOrDefault(a => !a.IsFinishing);

        public static Device Start(string storageFolder = null, string language = "ru")
        {
            lock (_gate)
            {
                if (Current != null)
                {
                    Current.Restart();
                    return Current;
                }
                if (storageFolder != null)
                    StorageFolder = Path.GetFullPath(storageFolder);
                Directory.CreateDirectory(StorageFolder);
                var device = new Device { Ui = new UiThread() };
                OS.Looper.MainLooper = new OS.Looper(device.Ui);
                Java.Util.Locale.Default = new Java.Util.Locale(language);
                Content.Res.Resources.Shared.Configuration.Locale = Java.Util.Locale.Default;
                // As on Android, .NET's culture follows the device's language, not the host's.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(language);
                device._launcher = FindLauncher();
                Res.App = device._launcher.Assembly;
                Current = device;
                device.Ui.Invoke(() =>
                {
                    // As ReactiveUI's Android support does: the main-thread scheduler is the UI thread, views bind commands with their enabled state.
                    RxApp.MainThreadScheduler = new SynchronizationContextScheduler(device.Ui);
                    Locator.CurrentMutable.Register(() => new ViewCommandBinder(), typeof(ICreatesCommandBinding));
                    return 0;
                });
                device.Launch(new Intent(Application.Context, device._launcher));
                device.Ui.WaitIdle(300, 5000);
                return device;
            }
        }

        /// <summary>Closes every dialog and activity, then launches the main activity again.</summary>
        public void Restart()
        {
            Ui.Invoke(() =>
            {
                foreach (var dialog in Dialogs.ToList())
                    dialog.Dismiss();
                foreach (var activity in Stack.AsEnumerable().Reverse().ToList())
                    Destroy(activity);
                Focus = null;
                lock (_events)
                    _events.Clear();
                return 0;
            });
            Launch(new Intent(Application.Context, _launcher));
            Ui.WaitIdle(300, 5000);
        }

        /// <summary>Runs code on the UI thread, e.g. to look at a view model from a test.</summary>
        public T OnUi<T>(Func<T> func) => Ui.Invoke(func);

        /// <summary>The screen once it contains the text; TimeoutException with the last screen otherwise.</summary>
        public string WaitFor(string text, double seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var screen = Screen;
                if (screen.Contains(text))
                    return screen;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"\"{text}\" did not show in {seconds} s; the screen:\n{screen}");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// One device command; returns the screen after it (an error line first if the command could not be done).
        /// show | tap ID [N] | type ID TEXT | check ID | seek ID N | pick [ID] N | menu ID | back | map LAT LON |
        /// location LAT LON | dialog BUTTON | crash | wait SECONDS. Rows and items are numbered from 1; N after tap picks
        /// the N-th view with that id (e.g. a button in list rows).
        /// </summary>
        public string Run(string command)
        {
            var words = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length > 0 ? words[0].ToLowerInvariant() : "show";
            var rest = words.Length > 1 ? words[1].Trim() : "";
            string error = null;
            if (verb == "wait")
                Thread.Sleep(TimeSpan.FromSeconds(Number(rest)));
            else if (verb != "show" && verb != "quit")
            {
                lock (_events)
                    _events.Clear();
                try
                {
                    error = Ui.Invoke(() =>
                    {
                        try
                        {
                            Do(verb, rest);
                            return null;
                        }
                        catch (CommandException e)
                        {
                            return e.Message;
                        }
                    });
                }
                catch (AggregateException)
                {
                    // the app's own exception: already raised on the UI thread and shown as a crash
                }
            }
            Ui.WaitIdle();
            return (error != null ? $"! {error}\n" : "") + Screen;
        }

        internal static void Uncaught(Exception exception)
        {
            // Here the crash is only added as a line under the screen, whereas on Android an
            // uncaught exception ends the app's process.
            Runtime.AndroidEnvironment.Raise(exception);
            Current?.AddEvent($"crash: {exception.GetType().Name}: {exception.Message}", exception);
        }

        internal void AddEvent(string text, object source)
        {
            lock (_events)
            {
                _events.Add((text, source));
                if (source is Intent)
                    _intents.Add(text.Substring(text.IndexOf(' ') + 1));
            }
        }

        internal void RemoveEvent(object source)
        {
            lock (_events)
                _events.RemoveAll(e => e.Source == source);
        }

        #region Activities

        internal void Launch(Intent intent)
        {
            // An intent with no component is only recorded in Intents and nothing starts; Android
            // would hand it to another app that handles it, or throw ActivityNotFoundException if
            // none does.
            if (intent.Component == null)
            {
                AddEvent($"intent: {intent}", intent);
                return;
            }
            Ui.Enqueue(() =>
            {
                var type = intent.Component.Type;
                // With ClearTop, the activity found is destroyed along with those above it and
                // then created again, as Android does in the standard launch mode. Other flags are
                // not looked at here, whereas Android keeps the found instance and calls
                // OnNewIntent when SingleTop is also set.
                if (intent.Flags.HasFlag(ActivityFlags.ClearTask))
                    foreach (var old in Stack.AsEnumerable().Reverse().ToList())
                        Destroy(old);
                else if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && Stack.FindIndex(a => a.GetType() == type) is var i && i >= 0)
                    foreach (var old in Stack.Skip(i).Reverse().ToList())
                        Destroy(old);
                var previous = Top;
                previous?.PerformPause();
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                Stack.Add(activity);
                activity.PerformCreate();
                if (previous != null && (previous.Intent?.Flags.HasFlag(ActivityFlags.NoHistory) == true
                    || previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true))
                    Destroy(previous);
            });
        }

        internal void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Ui.Enqueue(() =>
            {
                Destroy(activity);
                Top?.PerformResume();
            });
        }

        private void Destroy(Activity activity)
        {
            Stack.Remove(activity);
            foreach (var dialog in Dialogs.Where(d => d.Activity == activity).ToList())
                dialog.Dismiss();
            activity.PerformDestroy();
        }

        private static Type FindLauncher()
        {
            bool IsLauncher(Type t) => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true;
            bool ReferencesHost(string file)
            {
                try
                {
                    using var pe = new PEReader(File.OpenRead(file));
                    var md = pe.GetMetadataReader();
                    return md.AssemblyReferences.Any(h => md.GetString(md.GetAssemblyReference(h).Name) == typeof(Device).Assembly.GetName().Name);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types).FirstOrDefault(IsLauncher);
            return loaded ?? Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(ReferencesHost)
                .Select(f => Assembly.Load(AssemblyName.GetAssemblyName(f))).SelectMany(Types).FirstOrDefault(IsLauncher)
                ?? throw new InvalidOperationException("no activity with [Activity(MainLauncher = true)]");
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        #endregion

        #region Commands

        private class CommandException : Exception
        {
            public CommandException(string message) : base(message)
            {
            }
        }

        private static double Number(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : throw new CommandException($"not a number: '{text}'");

        private void Do(string verb, string rest)
        {
            var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => i < args.Length ? args[i] : throw new CommandException($"{verb}: an argument is missing");
            var top = Top ?? throw new CommandException("the app is closed");
            switch (verb)
            {
                case "tap":
                    var view = Usable(FindView(Arg(0), args.Length > 1 ? (int)Number(args[1]) : 1));
                    if (view is EditText)
                        view.RequestFocus();
                    view.PerformClick();
                    break;
                case "type":
                    var text = Usable(FindView(Arg(0))) as TextView ?? throw new CommandException($"{args[0]} takes no text");
                    text.RequestFocus();
                    text.Text = rest.Length > args[0].Length ? rest.Substring(args[0].Length + 1) : "";
                    break;
                case "check":
                    (Usable(FindView(Arg(0))) as CompoundButton ?? throw new CommandException($"{args[0]} is not a check box")).PerformClick();
                    break;
                case "seek":
                    (Usable(FindView(Arg(0))) as ProgressBar ?? throw new CommandException($"{args[0]} is not a slider")).SetProgress((int)Number(Arg(1)), true);
                    break;
                case "pick":
                    Pick(args.Length == 1 || args[0] == "dialog" ? null : args[0], (int)Number(args[^1]) - 1);
                    break;
                case "menu":
                    Modal();
                    Menu(top, Arg(0));
                    break;
                case "back":
                    Back(top);
                    break;
                case "map":
                    Modal();
                    var map = Walk(top.ContentView).OfType<MapHostView>().FirstOrDefault(Shown) ?? throw new CommandException("no map on the screen");
                    map.Map.Click(new LatLng(Number(Arg(0)), Number(Arg(1))));
                    break;
                case "location":
                    Location = new Location("gps") { Latitude = Number(Arg(0)), Longitude = Number(Arg(1)) };
                    foreach (var m in Maps.ToList())
                        m.LocationChanged(Location);
                    break;
                case "dialog":
                    Press(rest);
                    break;
                case "crash":
                    throw new InvalidOperationException("crash command on the UI thread");
                default:
                    throw new CommandException($"unknown command '{verb}'");
            }
        }

        private IEnumerable<Dialog> TopDialogs => Dialogs.Where(d => d.Activity == Top || d.Activity == null).Reverse();

        /// <summary>The views a user can reach, in screen order, list rows included: the top dialog's while one is open (it is modal), else the activity's.</summary>
        private IEnumerable<View> ScreenViews => TopDialogs.FirstOrDefault() is Dialog dialog ? Walk(dialog.ContentView) : Walk(Top?.ContentView);

        private static IEnumerable<View> Walk(View view)
        {
            if (view == null)
                yield break;
            yield return view;
            var children = view switch
            {
                NavigationView n => n.Headers.Concat(n.Children),
                AdapterView a => a.Rows.Rows.Concat(a.Children),
                AutoCompleteTextView t => t.Rows.Rows,
                ViewGroup g => g.Children,
                _ => Enumerable.Empty<View>()
            };
            foreach (var child in children.ToList())
                foreach (var v in Walk(child))
                    yield return v;
        }

        private View FindView(string name, int nth = 1) =>
            ScreenViews.Where(v => v.IdName == name).Skip(nth - 1).FirstOrDefault()
            ?? throw new CommandException(TopDialogs.Any() ? $"no view '{name}' in the open dialog" : $"no view '{name}' on the screen");

        private static bool Shown(View view)
        {
            for (var v = view; v != null; v = v.Parent)
                if (v.Visibility != ViewStates.Visible)
                    return false;
            return true;
        }

        private static View Usable(View view)
        {
            if (!Shown(view))
                throw new CommandException($"{view.IdName} is hidden");
            if (!view.Enabled)
                throw new CommandException($"{view.IdName} is disabled");
            return view;
        }

        private void Pick(string name, int index)
        {
            if (name == null)
            {
                var dialog = TopDialogs.OfType<AlertDialog>().FirstOrDefault(d => d.Items != null) ?? throw new CommandException("no dialog list on the screen");
                Check(index, dialog.Items.Length);
                dialog.Pick(index);
                return;
            }
            switch (Usable(FindView(name)))
            {
                case AdapterView list:
                    Check(index, list.Rows.Rows.Count);
                    list.Pick(index);
                    break;
                case AutoCompleteTextView text:
                    Check(index, text.Rows.Rows.Count);
                    text.Pick(index);
                    break;
                case NavigationView navigation:
                    var items = navigation.Items.ToList();
                    Check(index, items.Count);
                    navigation.Select(items[index]);
                    break;
                default:
                    throw new CommandException($"{name} has no rows");
            }
        }

        private void Modal()
        {
            if (TopDialogs.Any())
                throw new CommandException("a dialog is open: answer it or go back first");
        }

        private static void Check(int index, int count)
        {
            if (index < 0 || index >= count)
                throw new CommandException($"row {index + 1} is not there ({count} rows)");
        }

        private void Menu(Activity top, string name)
        {
            if (name == "home")
            {
                top.OnOptionsItemSelected(new Views.MenuItem(global::Android.Resource.Id.Home, "home"));
                return;
            }
            var item = top.OptionsMenu?.Items.FirstOrDefault(i => i.IsVisible && Res.Name("Id", i.ItemId) == name);
            if (item != null)
            {
                top.OnOptionsItemSelected(item);
                return;
            }
            foreach (var navigation in Walk(top.ContentView).OfType<NavigationView>())
                if (navigation.Items.FirstOrDefault(i => Res.Name("Id", i.ItemId) == name) is Views.MenuItem drawerItem)
                {
                    navigation.Select(drawerItem);
                    return;
                }
            throw new CommandException($"no menu item '{name}'");
        }

        private void Back(Activity top)
        {
            var dialog = TopDialogs.FirstOrDefault();
            if (dialog != null)
            {
                // Android simply ignores Back on a dialog that cannot be cancelled; here the
                // command fails instead, and its error line heads the screen.
                if (!dialog.IsCancelable)
                    throw new CommandException("the dialog cannot be cancelled");
                dialog.Cancel();
                return;
            }
            var drawers = Walk(top.ContentView).OfType<DrawerLayout>().FirstOrDefault(d => d.Drawers.Any(d.IsOpen));
            if (drawers != null)
                drawers.CloseDrawers();
            else
                top.OnBackPressed();
        }

        private void Press(string button)
        {
            var dialog = TopDialogs.FirstOrDefault() ?? throw new CommandException("no dialog on the screen");
            var word = button.ToLowerInvariant();
            if (dialog is AlertDialog alert)
            {
                var i = Array.FindIndex(alert.ButtonTexts, t => string.Equals(t, button, StringComparison.OrdinalIgnoreCase));
                if (i < 0)
                    i = word == "yes" || word == "ok" ? 0 : word == "no" ? 1 : word == "cancel" ? (alert.ButtonTexts[2] != null ? 2 : 1) : -1;
                if (i >= 0 && alert.ButtonTexts[i] != null)
                {
                    alert.Press(-i - 1);
                    return;
                }
            }
            var view = Walk(dialog.ContentView).OfType<Button>().Where(Shown).FirstOrDefault(b => string.Equals(b.Text, button, StringComparison.OrdinalIgnoreCase))
                ?? Walk(dialog.ContentView).OfType<Button>().Where(Shown).FirstOrDefault(b => b.IdName?.ToLowerInvariant().Contains(word) == true)
                ?? throw new CommandException($"no button '{button}' in the dialog");
            Usable(view).PerformClick();
        }

        #endregion

        #region Screen

        private string Render()
        {
            var sb = new StringBuilder();
            var top = Top;
            if (top == null)
                sb.AppendLine("(no activity: the app is closed)");
            else
            {
                var bar = (top as AppCompatActivity)?.SupportActionBar;
                sb.Append($"== {top.GetType().Name}: {top.Title}");
                sb.AppendLine(bar?.IsShowing == false ? " (no action bar)" : bar?.HomeAsUp == true ? " [home]" : "");
                var items = top.OptionsMenu?.Items.Where(i => i.IsVisible).ToList();
                if (items?.Count > 0 && bar?.IsShowing != false)
                    sb.AppendLine("  menu: " + string.Join(", ", items));
                RenderView(sb, top.ContentView, 1);
                foreach (var dialog in TopDialogs.Reverse())
                    RenderDialog(sb, dialog);
            }
            lock (_events)
                foreach (var e in _events)
                    sb.AppendLine(e.Text);
            return sb.ToString().TrimEnd();
        }

        private static void RenderView(StringBuilder sb, View view, int depth)
        {
            if (view == null)
                return;
            var pad = new string(' ', depth * 2);
            var name = view.IdName;
            var hidden = view.Visibility != ViewStates.Visible;
            if (name != null)
            {
                sb.Append(pad).Append(name).Append(':');
                var text = TextOf(view);
                if (text != null)
                    sb.Append($" \"{text}\"");
                var states = new List<string>();
                if (hidden)
                    states.Add("hidden");
                if (!view.Enabled)
                    states.Add("disabled");
                if (view is CompoundButton c)
                    states.Add(c.Checked ? "checked" : "unchecked");
                if (view is SeekBar s)
                    states.Add($"{s.Progress} of {s.Max}");
                if (view is TextView t && t.Text == "" && !string.IsNullOrEmpty(t.Hint))
                    states.Add($"hint \"{t.Hint}\"");
                if (view.Parent is DrawerLayout d && d.Children[0] != view)
                    states.Add("drawer open");
                if (view.IsFocused)
                    states.Add("focused");
                sb.AppendLine(states.Count > 0 ? $" ({string.Join(", ", states)})" : "");
                depth++;
                pad += "  ";
            }
            if (hidden)
                return;
            switch (view)
            {
                case MapHostView map:
                    foreach (var line in map.Map.Describe().Split('\n'))
                        sb.Append(pad).AppendLine(line);
                    break;
                case AdapterView list:
                    RenderRows(sb, list.Rows.Rows, pad);
                    break;
                case AutoCompleteTextView auto when auto.IsPopupShowing:
                    RenderRows(sb, auto.Rows.Rows, pad);
                    break;
                case DrawerLayout drawers:
                    foreach (var child in drawers.Children.Where((c, i) => i == 0 || drawers.IsOpen(c)))
                        RenderView(sb, child, depth);
                    break;
                case NavigationView navigation:
                    foreach (var header in navigation.Headers)
                        RenderView(sb, header, depth);
                    var n = 0;
                    foreach (var item in navigation.Items)
                        sb.AppendLine($"{pad}{++n}. {item}{(item.IsChecked ? " (checked)" : "")}");
                    foreach (var child in navigation.Children)
                        RenderView(sb, child, depth);
                    break;
                case ViewGroup group:
                    foreach (var child in group.Children)
                        RenderView(sb, child, depth);
                    break;
            }
        }

        private static void RenderRows(StringBuilder sb, IReadOnlyList<View> rows, string pad)
        {
            for (var i = 0; i < rows.Count; i++)
                sb.AppendLine($"{pad}{i + 1}. {string.Join(" | ", Texts(rows[i], true))}");
        }

        /// <summary>A view's text: its own, a drop-down's choice, or the texts inside it that have no id of their own.</summary>
        private static string TextOf(View view)
        {
            if (view is TextView t)
                return t.Text;
            var inner = view is ViewGroup g && !(view is AdapterView) ? g.Children.SelectMany(c => Texts(c, false)).ToList() : null;
            return inner?.Count > 0 ? string.Join(" ", inner) : null;
        }

        private static IEnumerable<string> Texts(View view, bool withIds)
        {
            if (view.Visibility != ViewStates.Visible || !withIds && view.Id != 0)
                yield break;
            if (view is CompoundButton c)
                yield return $"{c.Text} [{(c.Checked ? "x" : " ")}]".Trim();
            else if (view is TextView t && !string.IsNullOrEmpty(t.Text))
                yield return t.Text;
            if (view is ViewGroup g && !(view is AdapterView))
                foreach (var text in g.Children.SelectMany(child => Texts(child, withIds)))
                    yield return text;
        }

        private static void RenderDialog(StringBuilder sb, Dialog dialog)
        {
            if (dialog is ProgressDialog progress)
            {
                sb.AppendLine($"progress: {progress.Message ?? progress.TitleText}");
                return;
            }
            sb.AppendLine(dialog.TitleText != null ? $"dialog \"{dialog.TitleText}\":" : "dialog:");
            if (dialog is AlertDialog alert)
            {
                if (alert.Message != null)
                    sb.AppendLine($"  {alert.Message.Replace("\n", "\n  ")}");
                for (var i = 0; i < (alert.Items?.Length ?? 0); i++)
                    sb.AppendLine($"  {i + 1}. {alert.Items[i]}{(alert.SingleChoice && i == alert.CheckedItem ? " (checked)" : "")}");
            }
            RenderView(sb, dialog.ContentView, 1);
            if (dialog is AlertDialog withButtons && withButtons.ButtonTexts.Any(t => t != null))
                sb.AppendLine("  buttons: " + string.Join(" ", withButtons.ButtonTexts.Where(t => t != null).Select(t => $"[{t}]")));
        }

        #endregion
    }

    /// <summary>A command bound to a view: a click executes it, and the view is enabled while it can execute.</summary>
    internal class ViewCommandBinder : ICreatesCommandBinding
    {
        public int GetAffinityForObject(Type type, bool hasEventTarget) => !hasEventTarget && typeof(View).IsAssignableFrom(type) ? 10 : 0;

        public IDisposable BindCommandToObject(ICommand command, object target, IObservable<object> commandParameter)
        {
            var view = (View)target;
            object parameter = null;
            void Update() => view.Enabled = command?.CanExecute(parameter) ?? false;
            EventHandler click = (s, e) =>
            {
                if (command != null && command.CanExecute(parameter))
                    command.Execute(parameter);
            };
            EventHandler changed = (s, e) => Update();
            view.Click += click;
            if (command != null)
                command.CanExecuteChanged += changed;
            var subscription = commandParameter.Subscribe(p =>
            {
                parameter = p;
                Update();
            });
            Update();
            return Disposable.Create(() =>
            {
                view.Click -= click;
                if (command != null)
                    command.CanExecuteChanged -= changed;
                subscription.Dispose();
            });
        }

        /// <summary>
        /// The overload that names an event binds nothing and returns an empty disposable, so a
        /// command bound this way never runs; ReactiveUI's own event binders subscribe to the named
        /// event.
        /// </summary>
        public IDisposable BindCommandToObject<TEventArgs>(ICommand command, object target, IObservable<object> commandParameter, string eventName) => Disposable.Empty;
    }
}
