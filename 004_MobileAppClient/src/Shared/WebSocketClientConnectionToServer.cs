/*
 * Keeps a server connection through WebSocketClient, mapping its socket states onto
 * ConnectionState and reconnecting on its own. Connect stores the host and calls connect, which
 * builds the URL from the device GUID and opens a new client whose callbacks feed OnStateChanged
 * and OnMessage. ChangeConnectionState is the single writer of the shared state: on Disconnected
 * it arms a one-shot 5-second timer that calls connect again, and the first Connected after that
 * raises Recconect. SendAsync serializes to JSON and is refused until the state reaches Connected.
 */
using JsonSerializer;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Server;
using System;
using System.Threading.Tasks;
using System.Timers;

namespace MobileApp.Client.Shared
{
    using Timer = System.Timers.Timer;
    public class WebSocketClientConnectionToServer: IConnectionToServer
    {
        private WebSocketClient _webSocketClient;
        private ConnectionState _connectionState;
        private Guid _deviceGuid;
        private string _hostAddress;
        /// <summary>
        /// Set on Disconnected, cleared by Connect and by the next Connected; volatile because the
        /// timer thread reads it.
        /// </summary>
        private volatile bool _tryReconnect;

        private readonly IStorage _storage;
        private readonly Timer _tryReconnectTimer;

        public WebSocketClientConnectionToServer(IStorage storage)
        {
            _storage = storage;

            _tryReconnectTimer = new Timer
            {
                Interval = 5000, AutoReset = false
            };

            _tryReconnectTimer.Elapsed += (sender, args) =>
            {
                if(_tryReconnect)
                {
                    connect();
                }
            };
        }

        /// <summary>
        /// Cached field first, then storage, then a new GUID that is saved; Guid.Empty counts as
        /// absent, so the id stays the same across runs.
        /// </summary>
        private async Task<Guid> getDeviceGuid()
        {
            if(_deviceGuid != Guid.Empty)
            {
                return _deviceGuid;
            }

            _deviceGuid = await _storage.DeviceGuid.Get();

            if(_deviceGuid != Guid.Empty)
            {
                return _deviceGuid;
            }

            _deviceGuid = Guid.NewGuid();

            await _storage.DeviceGuid.Set(_deviceGuid);

            return _deviceGuid;
        }

        public void Disconnect()
        {
            // Dispose sends a close frame without touching the client's State, so no Disconnected
            // report comes from here.
            _webSocketClient?.Dispose();
            _webSocketClient = null;
        }

        public Task Connect(string hostAddress)
        {
            if(hostAddress == _hostAddress && _webSocketClient != null)
            {
                return Task.CompletedTask;
            }
            _tryReconnect = false;
            _hostAddress = hostAddress;
            // The returned task is already complete, so callers do not wait for the socket to
            // open; ConnectionStateChanged reports that.
            connect();
            return Task.CompletedTask;
        }

        private async void connect()
        {
            if(_webSocketClient != null)
            {
                Disconnect();
                // Reporting Disconnected also arms the reconnect timer.
                ChangeConnectionState(ConnectionState.Disconnected);
            }
            try
            {
                ChangeConnectionState(ConnectionState.Connecting);

                var hostAndDevice = (Host: _hostAddress, DeviceGuid: await getDeviceGuid());
                _webSocketClient = new WebSocketClient($"ws://{hostAndDevice.Host}/ClientApp.ashx?deviceuid={hostAndDevice.DeviceGuid}");
                _webSocketClient.OnMessage((_, s) => OnMessage(s));
                _webSocketClient.OnStateChanged((_, s) => OnStateChanged(s));

                // A failed connect ends in Aborted, which OnStateChanged turns into Disconnected
                // and so into a retry 5 seconds later.
                await _webSocketClient.Connect();
            }
            catch(Exception e)
            {
                ChangeConnectionState(ConnectionState.Disconnected);
            }
        }

        private void OnStateChanged(System.Net.WebSockets.WebSocketState webSocketState)
        {
            switch(webSocketState)
            {
                case System.Net.WebSockets.WebSocketState.Connecting:
                    ChangeConnectionState(ConnectionState.Connecting);
                    break;
                case System.Net.WebSockets.WebSocketState.Open:
                    ChangeConnectionState(ConnectionState.Connected);
                    break;
                case System.Net.WebSockets.WebSocketState.CloseSent:
                case System.Net.WebSockets.WebSocketState.CloseReceived:
                case System.Net.WebSockets.WebSocketState.Closed:
                case System.Net.WebSockets.WebSocketState.Aborted:
                // None and every closing or closed state count as Disconnected.
                case System.Net.WebSockets.WebSocketState.None:
                    ChangeConnectionState(ConnectionState.Disconnected);
                    break;
            }
        }

        private void ChangeConnectionState(ConnectionState connectionState)
        {
            // Same-state reports are dropped, so the timer is started once per drop.
            if(_connectionState == connectionState)
            {
                return;
            }
            _connectionState = connectionState;
            ConnectionStateChanged?.Invoke(this, _connectionState);

            if(_connectionState == ConnectionState.Disconnected)
            {
                _tryReconnect = true;
                _tryReconnectTimer.Start();
            }
            else if(_tryReconnect && _connectionState == ConnectionState.Connected)
            {
                Recconect?.Invoke(this, connectionState);
                _tryReconnect = false;
            }
        }

        public event Action<IConnectionState, ConnectionState> ConnectionStateChanged;
        public event Action<IConnectionState, ConnectionState> Recconect;
        public event Action<IConnectionToServer, string> Message;

        public async Task<bool> SendAsync<T>(T obj)
        {
            // States with an enum value below Connected return false without serializing.
            if(_connectionState < ConnectionState.Connected)
            {
                return false;
            }

            try
            {
                var json = Json.Serialize(obj);
                if(_webSocketClient == null)
                {
                    return false;
                }
                await _webSocketClient?.Send(json);
            }
            catch(Exception e)
            {
                return false;
            }

            // True means the send finished without throwing; WebSocketClient.Send returns quietly
            // when its socket is not open, which still gives true.
            return true;
        }

        private void OnMessage(string message)
        {
            Message?.Invoke(this, message);
        }

        public async void CheckConnection()
        {
            if(_webSocketClient == null)
            {
                return;
            }
            // A failed empty-frame send triggers a full reconnect; with no client nothing happens.
            var connected = await _webSocketClient.Ping();
            if(!connected)
            {
                connect();
            }
        }
    }
}
