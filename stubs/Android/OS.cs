// Stands in for Android (Xamarin.Android): Android.OS — the UI thread's looper, handlers, bundles, build and storage.
using System;
using Android.Host;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            public static string Sdk => "28";
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        internal readonly UiThread Thread;

        internal Looper(UiThread thread)
        {
            Thread = thread;
        }

        public static Looper MainLooper { get; internal set; }

        /// <summary>
        /// Only the main looper or null in this stub; on Android, a thread that prepared its own
        /// looper gets that looper.
        /// </summary>
        public static Looper MyLooper() => MainLooper != null && MainLooper.Thread.IsCurrent ? MainLooper : null;
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            _looper.Thread.Enqueue(action);
            return true;
        }
    }

    public static class Environment
    {
        /// <summary>The device's storage: the folder given to the device.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.StorageFolder);
    }
}
