// Stands in for Android (Xamarin.Android): the Java base types the app touches.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Always zero here, whereas a bound Java object in Xamarin.Android has a non-zero JNI
        /// handle.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale Default { get; set; } = new Locale("ru");

        public Locale(string language)
        {
            Language = (language ?? "").ToLowerInvariant();
        }

        public string Language { get; }

        public override string ToString() => Language;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
