// Stands in for Android (Xamarin.Android): the host's inner work — the UI thread, the app's resources, layout inflation.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    /// <summary>The one UI thread: every lifecycle call, event and posted action runs here, in order.</summary>
    internal sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private int _pending;
        private long _lastDone = System.Environment.TickCount64;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Device.Uncaught(e);
                }
                finally
                {
                    _lastDone = System.Environment.TickCount64;
                    Interlocked.Decrement(ref _pending);
                }
            }
        }

        public void Enqueue(Action action)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add(action);
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
                d(state);
            else
                Invoke(() => { d(state); return 0; });
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs f on the UI thread and waits for its result (bounded).</summary>
        public T Invoke<T>(Func<T> f, int timeoutMs = 20000)
        {
            if (IsCurrent)
                return f();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() =>
            {
                try
                {
                    done.SetResult(f());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                    throw;
                }
            });
            if (!done.Task.Wait(timeoutMs))
                throw new TimeoutException("the UI thread is busy");
            return done.Task.Result;
        }

        /// <summary>Waits until nothing ran on the UI thread for quietMs, at most maxMs.</summary>
        public void WaitIdle(int quietMs = 150, int maxMs = 3000)
        {
            var end = System.Environment.TickCount64 + maxMs;
            while (System.Environment.TickCount64 < end)
            {
                if (Volatile.Read(ref _pending) == 0 && System.Environment.TickCount64 - Volatile.Read(ref _lastDone) >= quietMs)
                    return;
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>The app's resources: names and ids through the app's Resource class, files under Resources/.</summary>
    internal static class Res
    {
        private static Assembly _app;
        private static Type _resource;
        private static readonly Dictionary<string, XDocument> _files = new Dictionary<string, XDocument>();
        private static readonly Dictionary<string, Dictionary<string, XElement>> _values = new Dictionary<string, Dictionary<string, XElement>>();
        private static readonly Dictionary<string, int> _extraIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, Dictionary<int, string>> _names = new Dictionary<string, Dictionary<int, string>>();

        public static Assembly App
        {
            get => _app;
            set
            {
                _app = value;
                _resource = value?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            }
        }

        public static string Dir => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string Language => Content.Res.Resources.Shared.Configuration.Locale?.Language ?? "";

        private static FieldInfo[] Fields(string kind) =>
            _resource?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? System.Array.Empty<FieldInfo>();

        /// <summary>Resource.Kind.name, e.g. Id("Id", "enterButton"); names unknown to the Resource class get their own ids.</summary>
        public static int Id(string kind, string name)
        {
            var field = Fields(kind).FirstOrDefault(f => f.Name == name)
                ?? Fields(kind).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (field != null)
                return Convert.ToInt32(field.GetValue(null));
            if (kind == "Id" && string.Equals(name, "home", StringComparison.OrdinalIgnoreCase))
                return global::Android.Resource.Id.Home;
            lock (_extraIds)
            {
                var key = kind + "/" + name;
                if (!_extraIds.TryGetValue(key, out var id))
                    _extraIds[key] = id = -1000 - _extraIds.Count;
                return id;
            }
        }

        public static string Name(string kind, int id)
        {
            if (kind == "Id" && id == global::Android.Resource.Id.Home)
                return "home";
            lock (_names)
            {
                if (!_names.TryGetValue(kind, out var names))
                    _names[kind] = names = Fields(kind).Where(f => f.FieldType == typeof(int)).GroupBy(f => (int)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);
                if (names.TryGetValue(id, out var name))
                    return name;
            }
            lock (_extraIds)
                return _extraIds.FirstOrDefault(p => p.Value == id && p.Key.StartsWith(kind + "/")).Key?.Substring(kind.Length + 1);
        }

        /// <summary>"@+id/x", "@id/x" -> id of x; a plain number as is.</summary>
        public static int Ref(string value, string kind)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            var i = value.IndexOf('/');
            return i < 0 ? int.TryParse(value, out var n) ? n : 0 : Id(kind, value.Substring(i + 1));
        }

        public static XDocument File(string folder, int id) => File(folder, Name(folder == "layout" ? "Layout" : "Menu", id));

        public static XDocument File(string folder, string name)
        {
            lock (_files)
            {
                var key = folder + "/" + name;
                if (_files.TryGetValue(key, out var doc))
                    return doc;
                var dir = Path.Combine(Dir, folder);
                var path = Directory.Exists(dir)
                    ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                    : null;
                if (path == null)
                    throw new Content.Res.Resources.NotFoundException($"{folder}/{name} is not in {dir}");
                return _files[key] = XDocument.Load(path);
            }
        }

        private static Dictionary<string, XElement> Values(string suffix)
        {
            lock (_values)
            {
                if (_values.TryGetValue(suffix, out var map))
                    return map;
                map = new Dictionary<string, XElement>();
                var dir = Path.Combine(Dir, "values" + suffix);
                if (Directory.Exists(dir))
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        foreach (var e in XDocument.Load(file).Root.Elements())
                            map[e.Name.LocalName.Replace("item", (string)e.Attribute("type") ?? "item") + "/" + (string)e.Attribute("name")] = e;
                return _values[suffix] = map;
            }
        }

        /// <summary>A value element for the current locale, falling back to values/.</summary>
        private static XElement Value(string type, string name)
        {
            var key = type + "/" + name;
            // Only the language folder, such as values-ru, is tried before values/, while Android
            // also matches region, density and the other qualifiers.
            if (Language != "" && Values("-" + Language).TryGetValue(key, out var e))
                return e;
            if (Values("").TryGetValue(key, out e))
                return e;
            throw new Content.Res.Resources.NotFoundException($"@{key} is not in {Dir}/values");
        }

        private static readonly Dictionary<string, string[]> _android = new Dictionary<string, string[]>
        {
            ["ok"] = new[] { "OK", "ОК" },
            ["cancel"] = new[] { "Cancel", "Отмена" },
            ["yes"] = new[] { "Yes", "Да" },
            ["no"] = new[] { "No", "Нет" },
        };

        public static string String(string name) => Text(Value("string", name).Value);

        /// <summary>
        /// Only four framework strings are known, in English or, for language ru, in Russian, and
        /// any other name comes back unchanged, while Android has the full localized set.
        /// </summary>
        public static string AndroidString(string name) =>
            _android.TryGetValue(name.ToLowerInvariant(), out var t) ? t[Language == "ru" ? 1 : 0] : name;

        public static string[] Array(string name) => Value("string-array", name).Elements().Select(e => Text(e.Value)).ToArray();

        public static int Color(string name) => ParseColor(Value("color", name).Value.Trim());

        public static int ParseColor(string value)
        {
            if (value.StartsWith("@"))
                return Color(value.Substring(value.IndexOf('/') + 1));
            var hex = value.TrimStart('#');
            if (hex.Length <= 4)
                hex = string.Concat(hex.Select(c => $"{c}{c}"));
            if (hex.Length == 6)
                hex = "FF" + hex;
            return (int)uint.Parse(hex, NumberStyles.HexNumber);
        }

        /// <summary>An attribute or value text: "@string/x" is looked up, Android escapes are undone.</summary>
        public static string Text(string value)
        {
            if (value == null)
                return null;
            if (value.StartsWith("@string/"))
                return String(value.Substring(8));
            if (value.StartsWith("@android:string/"))
                return AndroidString(value.Substring(16));
            value = value.Trim();
            if (value.Length > 1 && value[0] == '"' && value[^1] == '"')
                value = value.Substring(1, value.Length - 2);
            return Regex.Replace(value, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
        }

        /// <summary>Java format ("%1$s", "%d") to .NET.</summary>
        public static string Format(string format, object[] args)
        {
            var next = 0;
            // Flags and width are matched but dropped, and each argument is written with
            // Convert.ToString, so "%x" with 255 gives "255" and "%5d" with 42 gives "42", where
            // Java gives "ff" and "   42".
            return Regex.Replace(format, @"%(?:(\d+)\$)?[-#+ 0,(]*\d*(?:\.\d+)?([sdfx%])", m =>
            {
                if (m.Groups[2].Value == "%")
                    return "%";
                var i = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                return i < args.Length ? Convert.ToString(args[i], CultureInfo.CurrentCulture) : m.Value;
            });
        }

        public static string Manifest(string attribute)
        {
            foreach (var path in new[] { Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"), Path.Combine(Dir, "Properties", "AndroidManifest.xml") })
                if (System.IO.File.Exists(path))
                    return XDocument.Load(path).Root.Attributes().FirstOrDefault(a => a.Name.LocalName == attribute)?.Value;
            return null;
        }
    }

    /// <summary>Builds views from the app's layout files by element name.</summary>
    internal static class Inflater
    {
        private static Dictionary<string, Type> _hostViews;
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            var xml = Res.File("layout", layoutId).Root;
            // A merge root's children are added to root whatever attachToRoot is, while Android's
            // inflater throws an InflateException for merge unless root is given and attachToRoot
            // is true.
            if (xml.Name.LocalName == "merge")
            {
                foreach (var child in xml.Elements())
                    root.AddView(Build(context, child, root));
                return root;
            }
            var view = Build(context, xml, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        public static string Attr(XElement e, string name) => e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        private static View Build(Context context, XElement e, ViewGroup parent)
        {
            var name = e.Name.LocalName;
            View view;
            if (name == "include")
            {
                // Only the id of an include element is applied here, while Android's include also
                // applies its layout_width and layout_height overrides to the included root.
                view = Inflate(context, Res.Ref(Attr(e, "layout"), "Layout"), null, false);
                if (Attr(e, "id") != null)
                    view.SetId(Attr(e, "id"));
                return view;
            }
            if (name == "fragment")
                return BuildFragment(context, e, parent);

            var type = ViewType(name);
            if (type == null)
                type = e.HasElements ? typeof(FrameLayout) : Attr(e, "text") != null ? typeof(TextView) : typeof(View);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(Util.IAttributeSet) });
            view = ctor != null
                ? (View)ctor.Invoke(new object[] { context, new Util.XmlAttributeSet(e) })
                : (View)Activator.CreateInstance(type, context);
            view.ApplyXml(e);
            if (view is ViewGroup group)
                foreach (var child in e.Elements())
                    group.AddView(Build(context, child, group));
            return view;
        }

        private static View BuildFragment(Context context, XElement e, ViewGroup parent)
        {
            var fragmentType = FindType(Attr(e, "name") ?? Attr(e, "class"), typeof(Fragment));
            var fragment = (Fragment)Activator.CreateInstance(fragmentType);
            var activity = context as Activity;
            var id = Attr(e, "id");
            fragment.Id = Res.Ref(id, "Id");
            var view = activity.FragmentManager.AttachNow(fragment, parent) ?? new View(context);
            if (id != null)
                view.SetId(id);
            return view;
        }

        private static Type ViewType(string name)
        {
            if (_hostViews == null)
                _hostViews = typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && t.IsPublic && !t.IsAbstract)
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            return name.Contains('.') ? FindType(name, typeof(View)) : _hostViews.GetValueOrDefault(name);
        }

        /// <summary>A type by its .NET name (any case) in the loaded assemblies, or a host type by its Java class's simple name.</summary>
        public static Type FindType(string name, Type baseType)
        {
            lock (_types)
            {
                if (_types.TryGetValue(name, out var type))
                    return type;
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract)
                    .OrderBy(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                    .FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)
                        || t.Assembly == typeof(View).Assembly && t.Name == name.Substring(name.LastIndexOf('.') + 1));
                return _types[name] = type;
            }
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        int AttributeCount { get; }

        string GetAttributeValue(string namespaceUri, string name);
    }

    internal class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly XElement _element;

        public XmlAttributeSet(XElement element)
        {
            _element = element;
        }

        public int AttributeCount => _element.Attributes().Count();

        /// <summary>
        /// namespaceUri is ignored, so the first attribute with that local name in any namespace is
        /// returned, whereas Android matches the namespace too.
        /// </summary>
        public string GetAttributeValue(string namespaceUri, string name) => Host.Inflater.Attr(_element, name);
    }
}
