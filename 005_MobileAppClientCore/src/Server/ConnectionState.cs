/*
 * Three connection states, plus two events that each report the sender and a ConnectionState
 * value.
 */
using System;

namespace MobileApp.Client.Core.Server
{
    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected
    }

    public interface IConnectionState
    {
        event Action<IConnectionState, ConnectionState> ConnectionStateChanged;
        event Action<IConnectionState, ConnectionState> Recconect;
    }
}
