/*
 * Extends IConnectionState with a string Message event, a connection check, connect-by-host and a
 * typed send that reports success.
 */
using System;
using System.Threading.Tasks;

namespace MobileApp.Client.Core.Server
{
    public interface IConnectionToServer : IConnectionState
    {
        event Action<IConnectionToServer, string> Message;

        void CheckConnection();
        Task Connect(string hostAddress);
        Task<bool> SendAsync<T>(T data);
    }
}
