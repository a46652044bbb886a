using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging;
namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    /// <summary>
    /// Client socket that connects asynchronously, keeps one receive loop running, and reports
    /// connect, receive, send and disconnect through the handler fields. Public methods return 0, a
    /// native socket error code, or -1 instead of throwing.
    /// </summary>
    public class TCPClientControl : Socket
    {
        // receive buffer size of bytes
        public int BufferSize { get; } = 2048;

        // time out for connection
        public int TimeoutBeginConnect { get; } = 5000;

        /// <summary>
        /// IPEndPoint - used to define the remote endpoint of the socket
        /// </summary>
        public IPEndPoint IPRemote { get; }

        /// <summary>
        /// Property ClientConnected - create and read reference TCPClientConnectedHandler
        /// </summary>
        public TCPClientConnectedHandler ClientConnected;

        /// <summary>
        /// Property HandlerReceivedMessage - create and read reference ReceiveMessageHandler
        /// </summary>
        public TCPReceiveMessageHandler ReceiveMessage;

        /// <summary>
        /// Property HandlerSentMessage - create and read reference SentMessageHandler
        /// </summary>
        public TCPSendMessageHandler SentMessage;

        /// <summary>
        /// Property HandleClientDisconnected - create and read reference ClientDisconnectedHandler
        /// </summary>
        /// <returns></returns>
        public TCPClientDisconnectedHandler ClientDisconnected;

        /// <summary>
        /// Large Constructor - create a TCPClientControl
        /// </summary>
        /// <param name="parametersEthernet">ParametersEthernet.</param>
        /// <param name="logger">Logger for warnings and traces.</param>
        public TCPClientControl(ParametersEthernetConnection parametersEthernet, ILogger? logger) : base(parametersEthernet.AddressFamily, parametersEthernet.SocketType, parametersEthernet.ProtocolType)
        {
            try
            {
                // Configure basic classvariables
                BufferSize = parametersEthernet.BufferSize;
                TimeoutBeginConnect = parametersEthernet.TimeoutBeginConnect;

                // Create the remote endpoint to connect the socket to
                IPRemote = new IPEndPoint(parametersEthernet.IPAddress, parametersEthernet.Port);
                KLogger = logger;
                // Keep the connection alive
                SetSocketOption(SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.KeepAlive, true);
            }
            catch
            {
                throw;
            }
        }
        protected ILogger? KLogger { get; private set; }

        /// <summary>
        /// Function Connect - primary entry.
        /// </summary>
        public int Connect()
        {
            // Returns 0 once BeginConnect completes within TimeoutBeginConnect. Any failure closes
            // the socket through ForceDisconnect, which also raises ClientDisconnected.
            int lastError = 0;

            try
            {
                // Initiate connection to listening host
                // only proceed when a connection is made or timeout is expired
                if (IPRemote != null)
                {
                    // A false result from WaitOne means the attempt neither succeeded nor failed
                    // in time. It is reported as SocketError.TimedOut, so the caller sees that
                    // native code.
                    if (!BeginConnect(IPRemote, ConnectCallback, this).AsyncWaitHandle.WaitOne(TimeoutBeginConnect))
                        throw new SocketException((int)SocketError.TimedOut);
                }
                else
                {
                    KLogger?.LogTrace("TCPClientControl.Connect");
                    ForceDisconnect();
                }
            }
            catch (SocketException ex)
            {
                // The native OS error code, so callers can tell a timeout apart from other socket
                // errors.
                lastError = ex.NativeErrorCode;

                KLogger?.LogWarning(ex, "TCPClientControl.Connect: Error...");
                ForceDisconnect();
            }
            catch (Exception ex)
            {
                lastError = -1;

                KLogger?.LogWarning(ex, "TCPClientControl.Connect: Error...");
                ForceDisconnect();
            }
            return lastError;
        }

        /// <summary>
        /// Function ConnectCallback - internal callback from BeginConnect function.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            // Runs on a thread-pool thread when BeginConnect finishes. ClientConnected fires
            // before the first receive is posted, so ConnectSync is released before any
            // ReceiveMessage event can occur.
            try
            {
                // Retrieve socket object from callback
                Socket socket = (Socket)ar.AsyncState;

                // Check to make sure the state information is not null
                if ((socket != null) && (socket.Connected))
                {
                    // End the connection request - does not block when
                    // called from the callback function
                    socket.EndConnect(ar);

                    // Create new client state buffer
                    TCPStateObject state = new()
                    {
                        readOffset = 0,
                        workSocket = socket,
                        BufferSize = BufferSize,
                    };

                    // Emit connection event
                    if (ClientConnected != null)
                        ClientConnected.ClientConnected(socket);

                    // Even new client connection to listening thread
                    if (state.Buffer != null)
                        socket.BeginReceive(state.Buffer, state.readOffset, state.BufferSize - state.readOffset, 0, new AsyncCallback(ReceiveCallback), state);
                }
                else
                {
                    // End the failed connection request - raises its error
                    socket?.EndConnect(ar);
                    // Reached only when EndConnect did not throw. The callback thread waits
                    // TimeoutBeginConnect ms and then tries again.
                    Thread.Sleep(TimeoutBeginConnect);
                    Connect();
                }
            }
            catch (SocketException ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.ConnectCallback: Error...");
                ForceDisconnect();
            }
            catch (Exception ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.ConnectCallback: Error...");
                ForceDisconnect();
            }
        }



        /// <summary>
        /// Decodes bytes as ASCII, so bytes above 127 become '?' in msg; only the buffer holds them
        /// exactly. Data is gathered in state.sb until Available is 0, which is taken as the end of
        /// a message. A message whose segments arrive apart is therefore delivered in pieces.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // Variables
                string msg = string.Empty;

                // Read data packet from callback function
                TCPStateObject state = (TCPStateObject)ar.AsyncState;
                // A read of zero bytes from EndReceive means the peer closed the stream. That path
                // disconnects instead of posting another receive.
                if ((state != null) && (state.workSocket != null) && (state.workSocket.Connected))
                {
                    // End the connect request - does not block when
                    // called from the callback function
                    int stateBufferSize = state.workSocket.EndReceive(ar);

                    // Event data received message to main thread
                    if (stateBufferSize > 0)
                    {
                        // Append the newly read data
                        if (state.Buffer != null)
                        {
                            // Append the newly read data
                            state.sb.Append(Encoding.ASCII.GetString(state.Buffer, 0, stateBufferSize));
                        }

                        // Parse string received for valid messages
                        if (state.workSocket.Available == 0)
                        {
                            // Read completed
                            msg = state.sb.ToString();

                            // Emit message handler
                            if ((ReceiveMessage != null) && (state.Buffer != null))
                                ReceiveMessage.MessageEvent(state.workSocket, msg, state.Buffer);

                            // Cleared after each delivered message so the next one starts empty.
                            state.sb.Clear();
                        }

                        // Continue read from data stream
                        if (state.Buffer != null)
                            state.workSocket.BeginReceive(state.Buffer, state.readOffset, state.BufferSize - state.readOffset, 0, new AsyncCallback(ReceiveCallback), state);
                    }
                    // The server closed the connection
                    else
                        ForceDisconnect();
                }
            }
            catch (SocketException ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.ReceiveCallback: Error...");
                ForceDisconnect();
            }
            catch (Exception ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.ReceiveCallback: Error...");
                ForceDisconnect();
            }
        }



        /// <summary>
        /// Encodes as ASCII, so characters outside that range are sent as '?'. A return of 0 only
        /// means the send was started; completion comes through SentMessage. When the socket is not
        /// connected, it is closed and 0 is still returned.
        /// </summary>
        public int Send(string msg)
        {
            int lastError = 0;

            try
            {
                // Encode the data string into a byte array
                byte[] byteData = new ASCIIEncoding().GetBytes(msg);

                // Verify the socket is connected
                if (Connected)
                {
                    // Begin sending the data to the remote device
                    // use the last position of msg length + 1
                    int length = byteData.Length;
                    int offset = 0;

                    BeginSend(byteData, offset, length, SocketFlags.None, SendCallback, this);
                }
                else
                {
                    ForceDisconnect();
                }
            }
            catch (SocketException ex)
            {
                lastError = ex.NativeErrorCode;
                KLogger?.LogWarning(ex, "TCPClientControl.Send: Error...");
                ForceDisconnect();
            }
            catch (Exception ex)
            {
                lastError = -1;
                KLogger?.LogWarning(ex, "TCPClientControl.Send: Error...");
                ForceDisconnect();
            }
            return lastError;
        }

        /// <summary>
        /// Same contract as Send(string), but without encoding. BeginSend reads from the caller's
        /// array, so the array must stay unchanged until SendCallback runs.
        /// </summary>
        public int SendByteArray(byte[] bytes)
        {
            int lastError = 0;

            try
            {
                // Verify the socket is connected
                if (Connected)
                {
                    // Begin sending the data to the remote device
                    // use the last position of msg length + 1
                    int length = bytes.Length;
                    int offset = 0;

                    BeginSend(bytes, offset, length, SocketFlags.None, SendCallback, this);
                }
                else
                {
                    ForceDisconnect();
                }
            }
            catch (SocketException ex)
            {
                lastError = ex.NativeErrorCode;
                KLogger?.LogWarning(ex, "TCPClientControl.SendByteArray: Error...");
                ForceDisconnect();
            }
            catch (Exception ex)
            {
                lastError = -1;
                KLogger?.LogWarning(ex, "TCPClientControl.SendByteArray: Error...");
                ForceDisconnect();
            }
            return lastError;
        }

        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object
                Socket socket = (Socket)ar.AsyncState;

                // Verify the socket is connected
                if ((socket != null) && (socket.Connected))
                {
                    // Complete sending the data to remote device
                    int bytesSent = socket.EndSend(ar);

                    // Emit message handler
                    if (SentMessage != null)
                        SentMessage.DataSent(socket, bytesSent);
                }
                else
                {
                    ForceDisconnect();
                }
            }
            catch (SocketException ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.SendCallback: Error...");
                ForceDisconnect();
            }
            catch (Exception ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.SendCallback: Error...");
                ForceDisconnect();
            }
        }





        /// <summary>
        /// Reads the remote endpoint before Close, because a closed socket no longer exposes it;
        /// Loopback and port 3000 are reported if it was never set. Always raises
        /// ClientDisconnected when a handler is set.
        /// </summary>
        private void ForceDisconnect()
        {
            // Check ...
            try
            {
                IPAddress ip = IPAddress.Loopback;
                int port = 3000;
                if (RemoteEndPoint != null)
                {
                    ip = ((IPEndPoint)RemoteEndPoint).Address;
                    port = ((IPEndPoint)RemoteEndPoint).Port;
                }

                // Disconnect update
                if (Connected)
                    Disconnect(true);
                // Close disposes the socket, so every later call on this instance throws
                // ObjectDisposedException.
                Close();

                // Emit disconnected event handler
                if (ClientDisconnected != null)
                    ClientDisconnected.ClientDisconnected(ip, port);
            }
            catch (SocketException ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.ForceDisconnect: Error...");
            }

            // Generic exception
            catch (Exception ex)
            {
                KLogger?.LogWarning(ex, "TCPClientControl.ForceDisconnect: Error...");
            }
        }


        /// <summary>
        /// Like ForceDisconnect, except ClientDisconnected fires only when notify is true and the
        /// outcome is returned. The result is 0, -2 if the socket was already disposed (for example
        /// on a second call), a native error code, or -1.
        /// </summary>
        public int ClientDisconnect(bool notify = false)
        {
            int lastError = 0;

            // Check ...
            try
            {
                IPAddress ip = IPAddress.Loopback;
                int port = 3000;
                if (RemoteEndPoint != null)
                {
                    ip = ((IPEndPoint)RemoteEndPoint).Address;
                    port = ((IPEndPoint)RemoteEndPoint).Port;
                }

                // Disconnect update
                if (Connected)
                    Disconnect(true);

                // Close out connection
                Close();

                // Emit disconnected event handler
                if ((ClientDisconnected != null) && (notify))
                    ClientDisconnected.ClientDisconnected(ip, port);
            }
            catch (ObjectDisposedException ex)
            {
                lastError = -2;
                KLogger?.LogWarning(ex, "TCPClientControl.ClientDisconnect: Error...");
            }
            catch (SocketException ex)
            {
                lastError = ex.NativeErrorCode;
                KLogger?.LogWarning(ex, "TCPClientControl.ClientDisconnect: Error...");
            }
            catch (Exception ex)
            {
                lastError = -1;
                KLogger?.LogWarning(ex, "TCPClientControl.ClientDisconnect: Error...");
            }
            return lastError;
        }
    }
}
