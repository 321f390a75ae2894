/*
 * Lets an owner collect disposables that are released on its destruction; the extensions register
 * one inside a call chain.
 */
using System;

namespace MobileApp.Client.Android.Activities.Base
{
    public interface IDisposeWith
    {
        void DisposeWithThis(IDisposable disposable);

        void DisposeWithThis(Action action);
    }

    public static class DisposeWithExtension
    {
        public static void DisposeWith(this IDisposable disposable, IDisposeWith disposeWith)
        {
            disposeWith.DisposeWithThis(disposable);
        }

        /// <summary>
        /// For concrete types this overload wins and returns the same instance; a plain IDisposable
        /// binds to the void overload.
        /// </summary>
        public static T DisposeWith<T>(this T disposable, IDisposeWith disposeWith)
            where T : IDisposable
        {
            disposeWith.DisposeWithThis(disposable);
            return disposable;
        }
    }
}
