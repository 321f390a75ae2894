// Stands in for Android (Xamarin.Android): Android.Content — contexts, intents, resources, package info.
using System;
using Android.Host;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }

        public static class String
        {
            public const int Ok = 17039370;
            public const int Cancel = 17039360;
            public const int Yes = 17039379;
            public const int No = 17039369;
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        public virtual Res.Resources Resources => Content.Res.Resources.Shared;

        public string PackageName => Res.Resources.Manifest("package") ?? "app";

        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);

        /// <summary>
        /// Only the input method name gives a service in this stub and any other name gives null,
        /// while Android also returns its other system services.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == InputMethodService ? new Views.InputMethods.InputMethodManager() : null;

        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual void StartActivity(Intent intent) => Device.Current.Launch(intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        ClearTask = 0x00008000
    }

    public class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored here and only the type kept; Android takes the package name from
        /// it.
        /// </summary>
        public ComponentName(Context context, Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionView = "android.intent.action.VIEW";
        public Intent()
        {
        }

        public Intent(Context context, Type type)
        {
            Component = new ComponentName(context, type);
        }

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; set; }

        public Net.Uri Data { get; set; }

        public ComponentName Component { get; set; }

        public ActivityFlags Flags { get; set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public override string ToString() => Component != null ? Component.Type.Name : $"{Action} {Data}";
    }

    public interface IDialogInterface
    {
        void Dismiss();

        void Cancel();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
    }

    /// <summary>One resource table for the whole app, following the configured locale.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        public Configuration Configuration { get; private set; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// The metrics are ignored in this stub, while Android applies them along with the
        /// configuration.
        /// </summary>
        public void UpdateConfiguration(Configuration configuration, DisplayMetrics metrics)
        {
            Configuration = configuration;
        }

        public string GetString(int id) => Names.TryGet(id, out var a) ? a : Host.Res.String(Name("String", id));

        public string GetString(int id, params object[] formatArgs) => Host.Res.Format(GetString(id), formatArgs);

        public string[] GetStringArray(int id) => Host.Res.Array(Name("Array", id));

        internal static string Manifest(string attribute) => Host.Res.Manifest(attribute);

        private static string Name(string kind, int id) => Host.Res.Name(kind, id) ?? throw new NotFoundException($"no {kind} resource {id}");

        private static class Names
        {
            public static bool TryGet(int id, out string text)
            {
                var name = id switch
                {
                    Android.Resource.String.Ok => "ok",
                    Android.Resource.String.Cancel => "cancel",
                    Android.Resource.String.Yes => "yes",
                    Android.Resource.String.No => "no",
                    _ => null
                };
                text = name == null ? null : Host.Res.AndroidString(name);
                return name != null;
            }
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 0x80
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    /// <summary>Package info from the app's AndroidManifest.xml.</summary>
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Any package name gets this app's own manifest values and the flags are ignored in this
        /// stub; Android looks the package up and throws NameNotFoundException for one that is not
        /// installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo
        {
            PackageName = packageName,
            VersionName = Res.Resources.Manifest("versionName"),
            VersionCode = int.TryParse(Res.Resources.Manifest("versionCode"), out var code) ? code : 0
        };
    }
}
