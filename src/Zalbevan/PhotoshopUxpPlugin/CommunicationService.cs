/*
 * Hosts a loopback WebSocket server for a UXP plugin client: it forwards the client's JSON
 * messages and connection events to subscribers and sends serialized commands back. Connect picks
 * a free port, serves the "/wrapper" path and returns the port number. Each new session's wrapper
 * is wired to the service's events and becomes the one client that commands go to. Handlers must
 * be attached before a client connects, because the wiring copies the delegate values as they are
 * at that moment.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Net;
    using System.Net.Sockets;

    using Newtonsoft.Json;

    using WebSocketSharp;
    using WebSocketSharp.Server;

    public class CommunicationService
    {
        #region Events

        public event EventHandler<UxpMessage> OnMessageReceived;
        public event EventHandler OnDisconnected;
        public event EventHandler<Exception> OnClientError;
        public event EventHandler OnConnected;

        #endregion

        #region Public methods

        public int Connect()
        {
            this._server = new WebSocketServer($"ws://127.0.0.1:{GetAvailablePort()}");

            this._server.AddWebSocketService<UxpWrapper>("/wrapper", this.SetupWrapper);

            this._server.Start();

            // This is the port the OS handed out in GetAvailablePort, which the caller needs to
            // reach the server.
            return this._server.Port;
        }

        public void Disconnect()
        {
            this._uxpWrapper?.Close();
            this._server?.Stop();
        }

        public bool Connected => this._uxpWrapper?.Connected ?? false;

        public void SendUxpCommand(string commandName) => this.SendUxpCommand(new UxpCommand { Name = commandName });

        public void SendUxpCommand(UxpCommand command)
        {
            // This throws both before any session has opened and after the current session has
            // left the Open state.
            if (!this.ClientConnected)
            {
                throw new Exception("No client connected.");
            }

            var commandString = JsonConvert.SerializeObject(command);
            this._uxpWrapper.SendString(commandString);
        }

        #endregion

        #region Private fields and properties

        private UxpWrapper _uxpWrapper;
        private WebSocketServer _server;

        private bool ClientConnected => this._uxpWrapper?.Connected ?? false;

        #endregion

        #region Private methods

        private static int GetAvailablePort()
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    // Port 0 makes the OS pick a free port; LocalEndPoint after Bind reveals which
                    // one. The socket is then closed to release it.
                    var endpoint = new IPEndPoint(IPAddress.Any, 0);
                    socket.Bind(endpoint);
                    endpoint = (IPEndPoint)socket.LocalEndPoint;
                    return endpoint.Port;
                }
                finally
                {
                    socket.Close();
                }
            }
        }

        /// <summary>
        /// websocket-sharp calls this for each new session, so a later client replaces the earlier
        /// one as the send target.
        /// </summary>
        private void SetupWrapper(UxpWrapper wrapper)
        {
            // `+=` adds the service's current delegate list; handlers added to the service
            // afterwards never reach this wrapper.
            wrapper.OnMessageReceived += this.OnMessageReceived;
            wrapper.OnDisconnected += this.OnDisconnected;
            wrapper.OnClientError += this.OnClientError;
            wrapper.OnConnected += this.OnConnected;

            this._uxpWrapper = wrapper;
        }

        #endregion

        /// <summary>
        /// One instance exists per WebSocket session. It turns the library callbacks into events,
        /// and exceptions thrown by subscribers are caught and discarded.
        /// </summary>
        private class UxpWrapper : WebSocketBehavior
        {
            #region Events

            public event EventHandler<UxpMessage> OnMessageReceived;
            public event EventHandler OnDisconnected;
            public event EventHandler<Exception> OnClientError;
            public event EventHandler OnConnected;

            #endregion

            #region Public methods

            public bool Connected => this.State == WebSocketState.Open;
            public void SendString(string message) => this.Send(message);

            public void Close() => this.Context.WebSocket.Close();

            protected override void OnOpen()
            {
                try
                {
                    this.OnConnected?.Invoke(this, EventArgs.Empty);
                }
                catch
                {
                    // Do nothing
                }
            }

            protected override void OnClose(CloseEventArgs e)
            {
                try
                {
                    // CloseEventArgs derives from EventArgs, so the close code and reason reach
                    // handlers only by casting.
                    this.OnDisconnected?.Invoke(this, e);
                }
                catch
                {
                    // Do nothing
                }
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                try
                {
                    // Text that does not deserialize to UxpMessage is dropped without raising any
                    // event.
                    var message = JsonConvert.DeserializeObject<UxpMessage>(e.Data);
                    this.OnMessageReceived?.Invoke(this, message);
                }
                catch
                {
                    // Do nothing
                }
            }

            protected override void OnError(ErrorEventArgs e)
            {
                try
                {
                    this.OnClientError?.Invoke(this, e.Exception);
                }
                catch
                {
                    // Do nothing
                }
            }
            #endregion
        }
    }
}
