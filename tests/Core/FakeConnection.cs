/*
 * Stands in for the server connection in core tests. Each sent object is kept as JSON in Sent, and
 * Responder, when set, answers it at once through Message before SendAsync returns, so a proxy
 * gets its reply within the call. Receive pushes a message later, for replies that must arrive out
 * of turn. As the UI thread it runs actions inline, which keeps everything synchronous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JsonSerializer;
using MobileApp.Client.Core;
using MobileApp.Client.Core.Server;

namespace Tests.Core
{
    /// <summary>
    /// A connection that records what the proxy sends and lets a test play the server's part.
    /// </summary>
    public class FakeConnection : IConnectionToServer, IUiThread
    {
        public readonly List<string> Sent = new List<string>();
        public Func<string, string> Responder;

        public event Action<IConnectionState, ConnectionState> ConnectionStateChanged;
        public event Action<IConnectionState, ConnectionState> Recconect;
        public event Action<IConnectionToServer, string> Message;

        public void Receive(object message) => Message?.Invoke(this, Json.Serialize(message));

        public Task<bool> SendAsync<T>(T data)
        {
            var json = Json.Serialize(data);
            Sent.Add(json);
            var reply = Responder?.Invoke(json);
            // A null reply leaves the request unanswered until a test calls Receive.
            if (reply != null) Message?.Invoke(this, reply);
            return Task.FromResult(true);
        }

        public void CheckConnection() { }
        public Task Connect(string hostAddress) => Task.CompletedTask;
        public void Run(Action action) => action();
    }
}
