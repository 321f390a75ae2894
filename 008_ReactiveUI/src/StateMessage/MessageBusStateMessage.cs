/*
 * Passes typed state over a ReactiveUI IMessageBus, keyed by message type and an optional contract
 * string. The generic base builds bus observables, either for later sends only or including the
 * latest one, and wraps them with AsWeakObservableFor so that subscriptions follow a tracking
 * target. The sealed subclasses adapt this to parameterless messages and to two-value messages
 * packed in a Tuple.
 */
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ReactiveUI.StateMessage
{
    public sealed class MessageBusStateMessage<T1, T2> : MessageBusStateMessage<Tuple<T1, T2>>, IStateMessage<T1, T2>
    {
        public MessageBusStateMessage(IMessageBus bus, string contract = null)
            : base(bus, contract)
        {
        }

        /// <summary>
        /// Unpacks the tuple into the two callback arguments. Listen passes false for
        /// includeLatest, so the callback gets only later sends.
        /// </summary>
        private IDisposable ListenInternal(object trackingTarget, bool includeLatest, Action<T1, T2> callback)
            => base.ListenInternal(trackingTarget, includeLatest, _ => callback(_.Item1, _.Item2));

        public IDisposable Listen(object trackingTarget, Action<T1, T2> callback)
            => ListenInternal(trackingTarget, false, callback);

        public void Send(T1 value1, T2 value2)
            => Send(Tuple.Create(value1, value2));
    }

    public sealed class MessageBusStateMessage : MessageBusStateMessage<object>, IStateMessage
    {
        public MessageBusStateMessage(IMessageBus bus, string contract)
            : base(bus, contract)
        {
        }

        public IDisposable Listen(object trackingTarget, Action callback)
            => Listen(trackingTarget, _ => callback());

        /// <summary>
        /// Sends null as an object message, and listeners ignore that value and just run their
        /// callback.
        /// </summary>
        public void Send()
            => Send(null);
    }

    public class MessageBusStateMessage<TMessage> : IStateMessage<TMessage>
    {
        private readonly IMessageBus _bus;
        private readonly string _contract;

        public MessageBusStateMessage(IMessageBus bus, string contract = null)
        {
            this._bus = bus;
            this._contract = contract;
        }

        public IObservable<TMessage> AsObservable(object trackingTarget, bool includeLatest = true)
            => AsObservableInternal(includeLatest).AsWeakObservableFor(trackingTarget);

        public IDisposable Listen(object trackingTarget, Action<TMessage> callback)
            => ListenInternal(trackingTarget, false, callback);

        public IDisposable ListenIncludeLatest(object trackingTarget, Action<TMessage> callback)
            => ListenInternal(trackingTarget, true, callback);

        public async Task<TMessage> GetCurrentOrDefaultAsync()
        {
            // Take(1) completes after the first value from the include-latest bus stream, and
            // awaiting the observable yields that value.
            return await AsObservableInternal().Take(1);
        }

        /// <summary>
        /// Blocks the calling thread until that value arrives, running the await on the thread
        /// pool.
        /// </summary>
        public TMessage GetCurrentOrDefault()
            => Task.Run(async () => await GetCurrentOrDefaultAsync()).Result;

        public void Send(TMessage message)
            => _bus.SendMessage(message, _contract);

        /// <summary>
        /// Protected so the two-value subclass can wrap its callback. The subscription returned is
        /// empty if the tracking target was already collected.
        /// </summary>
        protected IDisposable ListenInternal(object trackingTarget, bool includeLatest, Action<TMessage> callback)
            => AsObservable(trackingTarget, includeLatest).Subscribe(callback);

        private IObservable<TMessage> AsObservableInternal(bool includeLatest = true)
        {
            // Listen delivers only later sends, while ListenIncludeLatest also replays the most
            // recent one.
            return includeLatest
                ? _bus.ListenIncludeLatest<TMessage>(_contract)
                : _bus.Listen<TMessage>(_contract);
        }
    }
}
