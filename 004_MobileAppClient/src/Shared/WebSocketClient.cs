/*
 * Wraps a ClientWebSocket for one address: Connect opens it and, when the socket is open, starts a
 * receive loop that joins fragments into whole text messages. State changes and messages go to one
 * handler each, set through OnStateChanged and OnMessage and run on pool tasks. Send cuts UTF-8
 * text into 1024-byte frames, and a receive or send failure moves State to Aborted and disposes
 * the socket.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MobileApp.Client.Shared
{
    public class WebSocketClient: IDisposable
    {
        private Action<WebSocketClient, string> _messageReceived;
        private Action<WebSocketClient, WebSocketState> _stateChanged;

        private WebSocketState _state;

        /// <summary>
        /// The setter notifies only when the value differs, so repeated writes of one state raise
        /// nothing.
        /// </summary>
        public WebSocketState State
        {
            get => _state;
            set
            {
                var previous = _state;
                _state = value;
                if(previous != _state)
                {
                    OnStateChanged(_state);
                }
            }
        }

        private const int BufferSize = 1024;

        private readonly ClientWebSocket _clientWebSocket;
        private readonly string _address;

        public WebSocketClient(string address)
        {
            _address = address;
            _clientWebSocket = new ClientWebSocket();
            _clientWebSocket.Options.KeepAliveInterval = TimeSpan.FromSeconds(5);
        }

        public async Task Connect()
        {
            State = WebSocketState.Connecting;
            try
            {
                await _clientWebSocket.ConnectAsync(new Uri(_address), CancellationToken.None);
                // An empty frame is sent right after the handshake; errors from either call are
                // swallowed and the socket's own State decides the outcome below.
                await Ping();
            }
            catch(Exception e)
            { }

            if(_clientWebSocket.State == WebSocketState.Open)
            {
                State = WebSocketState.Open;
                Listen();
            }
            else
            {
                // Any state other than Open ends in Aborted and disposal; the readonly socket is
                // then disposed, so this instance cannot connect again.
                Close();
            }
        }

        public async Task<bool> Ping()
        {
            try
            {
                // The empty text frame checks the link; true only means SendAsync did not throw.
                await _clientWebSocket.SendAsync(new ArraySegment<byte>(new byte[0]), WebSocketMessageType.Text, true,
                    CancellationToken.None);
                return true;
            }
            catch(Exception e)
            { }
            return false;
        }

        private void Close()
        {
            State = WebSocketState.Aborted;
            Dispose();
        }

        private async void Listen()
        {
            var buffer = new byte[BufferSize];
            // One decoder for the whole stream keeps a character split between two chunks.
            var decoder = Encoding.UTF8.GetDecoder();
            var stringResult = new StringBuilder();

            while(_clientWebSocket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result;
                try
                {
                    result = await _clientWebSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                }
                catch(Exception e)
                {
                    Close();
                    return;
                }

                // A receive that is not the end of a message yet carries no bytes is taken as a
                // dropped connection.
                var closed = result.EndOfMessage == false && result.Count == 0;
                if(closed || result.MessageType == WebSocketMessageType.Close)
                {
                    Close();
                    break;
                }

                var message = BytesToString(decoder, buffer, result.Count);

                // A single-frame message is delivered directly without touching the builder.
                if(result.EndOfMessage && stringResult.Length == 0)
                {
                    OnMessage(message);
                    continue;
                }

                // Example: a 2500-byte message arrives as 1024, 1024 and 452 bytes; the first two
                // are appended and skipped, the third completes the text that is delivered, and
                // the builder is then cleared.
                stringResult.Append(message);

                if(!result.EndOfMessage)
                {
                    continue;
                }

                if(stringResult.Length > 0)
                {
                    OnMessage(stringResult.ToString());
                    stringResult.Clear();
                }
            }
        }

        public async Task Send(string message)
        {
            if(_clientWebSocket?.State != WebSocketState.Open)
            {
                return;
            }

            var messageBytes = StringToBytes(message);
            var countToSend = messageBytes.Length;
            // Example: 2500 bytes go out as frames of 1024, 1024 and 452, with end-of-message set
            // only on the last. An empty string yields no bytes, so no frame is sent.
            for(var i = 0; i < countToSend;)
            {
                var end = i + BufferSize;
                int count;

                if(end < countToSend)
                {
                    count = BufferSize;
                }
                else
                {
                    count = countToSend - i;
                }

                var startIndex = i;

                i += count;

                // notify for completion
                var isEndOfMessage = i >= countToSend;
                try
                {
                    await _clientWebSocket.SendAsync(new ArraySegment<byte>(messageBytes, startIndex, count),
                        WebSocketMessageType.Text, isEndOfMessage, CancellationToken.None);
                }
                catch(Exception e)
                {
                    Close();
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces any earlier handler; only one is kept.
        /// </summary>
        public void OnStateChanged(Action<WebSocketClient, WebSocketState> action)
        {
            _stateChanged = action;
        }

        public void OnMessage(Action<WebSocketClient, string> action)
        {
            _messageReceived = action;
        }

        private void OnStateChanged(WebSocketState state)
        {
            // Each notification runs on its own pool task, so two quick changes may reach the
            // handler in either order.
            Task.Run(() => { _stateChanged?.Invoke(this, state); });
        }

        private void OnMessage(string message)
        {
            // Empty texts are not passed on.
            if(string.IsNullOrEmpty(message))
            {
                return;
            }

            Task.Run(() => { _messageReceived?.Invoke(this, message); });
        }

        private static string BytesToString(Decoder decoder, byte[] array, int byteCount)
        {
            var chars = new char[decoder.GetCharCount(array, 0, byteCount)];
            return new string(chars, 0, decoder.GetChars(array, 0, byteCount, chars, 0));
        }

        private static byte[] StringToBytes(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        public void Dispose()
        {
            try
            {
                // The close frame goes out before the socket is released.
                _clientWebSocket?.CloseOutputAsync(WebSocketCloseStatus.Empty, string.Empty,
                    CancellationToken.None).Wait();
            }
            catch
            { }
            // Released also when the close cannot be sent, e.g. after a failed connect.
            _clientWebSocket?.Dispose();
        }
    }
}
