using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace ReactiveUI
{
    /// <summary>
    /// Ties a subscription's lifetime to an owner object held only weakly, so listeners do not keep
    /// their owners alive.
    /// </summary>
    public static class WeakObservableExtensions
    {
        public static IObservable<T> AsWeakObservableFor<T>(this IObservable<T> source, object trackingTarget)
        {
            return new WeakObservable<T>(trackingTarget, source);
        }

        /// <summary>
        /// Checks the owner only when Subscribe is called; an owner collected later is not noticed
        /// here.
        /// </summary>
        private class WeakObservable<T> : IObservable<T>
        {
            IObservable<T> _source;
            WeakReference _target;
            public WeakObservable(object target, IObservable<T> source)
            {
                this._source = source;
                this._target = new WeakReference(target);
            }

            IDisposable IObservable<T>.Subscribe(IObserver<T> observer)
            {
                object target = this._target.Target;
                // If the owner is already collected, nothing subscribes, and the returned
                // disposable does nothing.
                if (target == null)
                {
                    return Disposable.Empty;
                }
                WeakObserver<T> weakObserver = new WeakObserver<T>(target, observer);
                // Set after Subscribe returns, so an item pushed during Subscribe to an observer
                // that is already dead cannot dispose the source yet.
                weakObserver.Subscription = this._source.Subscribe(weakObserver);
                // Disposing ends the source subscription and releases the observer from its owner.
                return weakObserver;
            }
        }
        /// <summary>
        /// Holds the real observer weakly, and the owner keeps it alive through a table keyed
        /// weakly on the owner.
        /// </summary>
        private class WeakObserver<T> : IObserver<T>, IDisposable
        {
            /// <summary>
            /// Each owner maps to a set of strong references to its observers. The observers live
            /// as long as the owner does and can be collected together with it.
            /// </summary>
            static readonly ConditionalWeakTable<object, HashSet<IObserver<T>>> _references = new ConditionalWeakTable<object, HashSet<IObserver<T>>>();
            WeakReference _observer;
            WeakReference _target;
            public IDisposable Subscription;
            public WeakObserver(object target, IObserver<T> observer)
            {
                // GetValue adds the owner's set atomically, so listeners of one owner subscribing at
                // once on several threads share one set; the set itself is used under its own lock.
                HashSet<IObserver<T>> hashSet = _references.GetValue(target, _ => new HashSet<IObserver<T>>());
                lock (hashSet)
                {
                    hashSet.Add(observer);
                }
                this._observer = new WeakReference(observer);
                this._target = new WeakReference(target);
                Subscription = null;
            }
            /// <summary>
            /// A null result means the observer is gone. By default the source subscription is also
            /// dropped, so later items stop arriving.
            /// </summary>
            IObserver<T> GetTarget(bool disposeIfNotAlive = true)
            {
                IObserver<T> observer = this._observer.Target as IObserver<T>;
                if (observer == null && disposeIfNotAlive)
                {
                    this.Dispose();
                }
                return observer;
            }
            void IObserver<T>.OnCompleted()
            {
                GetTarget()?.OnCompleted();
            }

            void IObserver<T>.OnError(Exception error)
            {
                GetTarget()?.OnError(error);
            }

            void IObserver<T>.OnNext(T value)
            {
                GetTarget()?.OnNext(value);
            }

            /// <summary>
            /// Can be called more than once; after the first call Subscription is null and the
            /// observer is no longer in its owner's set, so later calls do nothing.
            /// </summary>
            public void Dispose()
            {
                Subscription?.Dispose();
                Subscription = null;
                object target = this._target.Target;
                IObserver<T> observer = GetTarget(false);
                HashSet<IObserver<T>> hashSet;
                if (target != null && observer != null && _references.TryGetValue(target, out hashSet))
                {
                    lock (hashSet)
                    {
                        hashSet.Remove(observer);
                    }
                }
            }
        }
    }
}
