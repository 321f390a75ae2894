/*
 * Keeps one WebSocketSharp connection to the server, reports its state through events and
 * reconnects on its own. Connect stores the host and calls ConnectInternal, which builds the URL
 * from the device GUID and saved phone number, wires the socket events and opens the socket on a
 * worker task. Socket events feed ChangeConnectionState, the single writer of the shared state,
 * which raises ConnectionStateChanged and on Disconnected arms a one-shot timer that calls
 * ConnectInternal again. The first Connected after such a drop raises Recconect, and sends are
 * refused until the state reaches Connected.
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
    public class ConnectionToServer: IConnectionToServer
    {
        private ConnectionState _connectionState;
        private Guid _deviceGuid;
        private string _hostAddress;
        private WebSocketSharp.WebSocket _webSocket;
        /// <summary>
        /// Set when a Disconnected state arms the timer and cleared by Connect or by the next
        /// Connected state; volatile because the timer callback reads it from another thread.
        /// </summary>
        private volatile bool _tryReconnect;

        private readonly IStorage _storage;
        private readonly Timer _tryReconnectTimer;

        public event Action<IConnectionState, ConnectionState> ConnectionStateChanged;
        public event Action<IConnectionState, ConnectionState> Recconect;
        public event Action<IConnectionToServer, string> Message;
        public ConnectionToServer(IStorage storage)
        {
            _storage = storage;

            // One-shot at 5 seconds: each Disconnected transition starts it once, so every failed
            // attempt schedules the next one 5 seconds later.
            _tryReconnectTimer = new Timer
            {
                Interval = 5000, AutoReset = false
            };

            _tryReconnectTimer.Elapsed += (sender, args) =>
            {
                // A Connect call clears the flag, so a tick already pending does nothing once the
                // caller has chosen a host.
                if(_tryReconnect)
                {
                    ConnectInternal();
                }
            };
        }

        /// <summary>
        /// Looks in the field, then storage, and only then makes a new GUID and saves it, so the
        /// device keeps one id across runs; Guid.Empty counts as no value at every step.
        /// </summary>
        private async Task<Guid> GetDeviceGuid()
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
            if(_webSocket == null)
            {
                return;
            }
            // Handlers come off before Close so this deliberate close does not report Disconnected
            // and arm the reconnect timer; the state field is left as it was.
            _webSocket.OnOpen -= OnOpen;
            _webSocket.OnClose -= OnClose;
            _webSocket.OnError -= OnError;
            _webSocket.OnMessage -= OnMessage;

            _webSocket.Close(WebSocketSharp.CloseStatusCode.Normal);
            _webSocket = null;
        }

        public Task Connect(string hostAddress)
        {
            if(hostAddress == _hostAddress && _webSocket != null)
            {
                return Task.CompletedTask;
            }
            _tryReconnect = false;
            _hostAddress = hostAddress;

            var taskCompletionSource = new TaskCompletionSource<bool>();

            // The returned task completes on the first Connected report after this call and then
            // unhooks this handler; until then it stays pending, across any timer retries.
            void OnConnected(IConnectionState server, ConnectionState state)
            {
                if(state == ConnectionState.Connected)
                {
                    this.ConnectionStateChanged -= OnConnected;
                    taskCompletionSource.TrySetResult(true);
                }
            }

            this.ConnectionStateChanged += OnConnected;

            ConnectInternal();

            return taskCompletionSource.Task;
        }

        private async void ConnectInternal()
        {
            if(_webSocket != null)
            {
                // Reporting Disconnected here also sets the reconnect flag and starts the timer.
                Disconnect();
                ChangeConnectionState(ConnectionState.Disconnected);
            }
            try
            {
                ChangeConnectionState(ConnectionState.Connecting);

                var deviceUid = await GetDeviceGuid();
                var connectionStr = $"ws://{_hostAddress}/ClientApp.ashx?deviceuid={deviceUid}";

                var phoneNumber = await _storage.PhoneNumber.Get();
                if(!string.IsNullOrEmpty(phoneNumber))
                {
                    connectionStr += $"&phonenumber={Uri.EscapeDataString(phoneNumber)}";
                }

                _webSocket = new WebSocketSharp.WebSocket(connectionStr);
                _webSocket.OnOpen += OnOpen;
                _webSocket.OnClose += OnClose;
                _webSocket.OnError += OnError;
                _webSocket.OnMessage += OnMessage;

                // WebSocketSharp's Connect blocks, so it runs on a pool task; its outcome arrives
                // through OnOpen, OnError or OnClose.
                Task.Run(_webSocket.Connect);
            }
            catch(Exception e)
            {
                ChangeConnectionState(ConnectionState.Disconnected);
            }
        }

        private void ChangeConnectionState(ConnectionState connectionState)
        {
            // Repeated reports of one state are dropped, so OnError followed by OnClose raises one
            // event and starts the timer once.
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

        public Task<bool> SendAsync<T>(T obj)
        {
            return SendAsyncInternal(obj);
        }

        public void Send<T>(T obj)
        {
            SendAsyncInternal(obj, false).Wait();
        }

        private Task<bool> SendAsyncInternal<T>(T obj, bool sendAsync = true)
        {
            // Any state whose enum value is below Connected returns false without serializing.
            if(_connectionState < ConnectionState.Connected)
            {
                return Task.FromResult(false);
            }

            // Task.Run unwraps the inner task, so the caller gets a Task<bool>. The async path
            // reports whether a socket was present, the blocking path reports true once Send
            // returns, and a throw gives false.
            return Task.Run(() =>
            {
                var taskCompletionSource = new TaskCompletionSource<bool>();
                try
                {
                    var json = Json.Serialize(obj);

                    if(sendAsync)
                    {
                        _webSocket?.Send(json); taskCompletionSource.SetResult(_webSocket != null);
                    }
                    else
                    {
                        _webSocket?.Send(json);
                        taskCompletionSource.SetResult(true);
                    }
                }
                catch(Exception e)
                {
                    taskCompletionSource.SetResult(false);
                }

                return taskCompletionSource.Task;
            });
        }

        private void OnMessage(object sender, WebSocketSharp.MessageEventArgs e)
        {
            Message?.Invoke(this, e.Data);
        }

        private void OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            ChangeConnectionState(ConnectionState.Disconnected);
        }

        private void OnClose(object sender, WebSocketSharp.CloseEventArgs e)
        {
            ChangeConnectionState(ConnectionState.Disconnected);
        }

        private void OnOpen(object sender, EventArgs e)
        {
            Task.Run(() => ChangeConnectionState(ConnectionState.Connected));
        }

        public void CheckConnection()
        {
            Task.Run(() =>
            {
                // A missing socket gives null, which like a false pong leads to a full reconnect.
                var pong = _webSocket?.Ping();
                if(pong != true)
                {
                    ConnectInternal();
                }
            });
        }
    }
}
