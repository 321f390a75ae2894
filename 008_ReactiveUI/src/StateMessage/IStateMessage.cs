using ReactiveUI;
using System;
using System.Linq;

namespace ReactiveUI.StateMessage
{
    // <summary>
    // Simple messaging interface to provide state passing for disconnected components.
    // This class makes use of weak references to ensure that memory is correctly
    // released and should not experience any ill affects from subscribers getting
    // garbage collected.
    // </summary>
    public interface IStateMessage<TMessage>
    {
        //<summary>
        //Creates an IObservable that will emit when message is sent.
        //<param name="trackingTarget">The target to track despose state on</param>
        //<param name="includeLatest">Include the current or latest message pushed.</param>
        //<returns>Observable of type TMessage</returns>
        //</summary>
        IObservable<TMessage> AsObservable(object trackingTarget, bool includeLatest = true);

        //<summary>
        //Listen for a message.
        //<param name="trackingTarget">The target to track despose state on</param>
        //<param name="callback">The callback method to invoke for matching send.</param>
        //<returns>IDispose for managing state of subscription.</returns>
        //</summary>
        IDisposable Listen(object trackingTarget, Action<TMessage> callback);

        //<summary>
        //Listen for a message and get last send.
        //<param name="trackingTarget">The target to track despose state on</param>
        //<param name="callback">The callback method to invoke for matching send.</param>
        //<returns>IDispose for managing state of subscription.</returns>
        //</summary>
        IDisposable ListenIncludeLatest(object trackingTarget, Action<TMessage> callback);
        //<summary>
        //Gets the current message object.  i.e. the last message object send.
        //<returns>TMessage Value of last send message.</returns>
        //</summary>
        TMessage GetCurrentOrDefault();


        //<summary>
        //Sends the specified message.
        //<param name="message">The value to send.</param>
        //</summary>
        void Send(TMessage message);
    }

    /// <summary>
    /// Message with no payload; the listener only learns that a send happened.
    /// </summary>
    public interface IStateMessage
    {
        /// <summary>
        /// The callback runs for each Send made after this call, while trackingTarget is alive.
        /// </summary>
        IDisposable Listen(object trackingTarget, Action callback);
        void Send();
    }


    /// <summary>
    /// Message that carries two values; a listener receives both values of each send together.
    /// </summary>
    public interface IStateMessage<T1, T2>
    {
        //<summary>
        //Listen for a message.
        //<param name="trackingTarget">The target to track despose state on</param>
        //<param name="callback">The callback method to invoke for matching send.</param>
        //<returns>IDispose for managing state of subscription.</returns>
        //</summary>
        IDisposable Listen(object trackingTarget, Action<T1, T2> callback);


        //<summary>
        //Sends the specified message.
        //<param name="message">The value to send.</param>
        //</summary>
        void Send(T1 value1, T2 value2);
    }
}
