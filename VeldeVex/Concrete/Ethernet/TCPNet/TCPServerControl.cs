using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Logging;

namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    /// <summary>
    /// Listening socket that accepts clients, keeps one receive loop per client, and tracks them in
    /// clients. Every access to clients locks on the list, including from callback threads.
    /// </summary>
    public class TCPServerControl : Socket
    {
        // client connections list
        public List<Socket> clients = new List<Socket>();

        // receive buffer size of bytes
        public int BufferSize { get; } = 2048;

        // Backlog - the maximum length of the pending connections 
        public int Backlog { get; } = 100;

        /// <summary>
        /// IPEndPoint - used to define the local endpoint of the socket
        /// </summary>
        public IPEndPoint IPLocal { get; } = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 3000);
 

        /// <summary>
        /// Property DataClientConnected - create and read reference ClientConnectedHandler
        /// </summary>
        public TCPClientConnectedHandler ClientConnected;

        /// <summary>
        /// Property DataReceivedMessage - create and read reference ReceiveMessageHandler
        /// </summary>
        public TCPReceiveMessageHandler ReceiveMessage;

        /// <summary>
        /// Property DataSentMessage - create and read reference SentMessageHandler
        /// </summary>
        public TCPSendMessageHandler SentMessage;

        /// <summary>
        /// Property DataDisconnect - create and read reference ClientDisconnectedHandler
        /// </summary>
        /// <returns></returns>
        public TCPClientDisconnectedHandler ClientDisconnected;

        /// <summary>
        /// Binds in the constructor, so an address or port already in use fails here with a
        /// SocketException rather than in StartListening.
        /// </summary>
        public TCPServerControl(ParametersEthernetConnection parametersEthernet):base(parametersEthernet.AddressFamily, parametersEthernet.SocketType, parametersEthernet.ProtocolType)
        {
            try
            {
                // Configure basic classvariables
                BufferSize = parametersEthernet.BufferSize;
                // Replaces the default of 100 with the parameters' value, 254 unless changed.
                Backlog = parametersEthernet.Backlog;

                // Create the local endpoint to bind the socket to
                IPLocal = new IPEndPoint(parametersEthernet.IPAddress, parametersEthernet.Port);

                // Bind the socket to the local endpoint and start listening
                Bind(IPLocal);
            }
            catch
            {
                throw;
            }
        }

        // Managed destructor
        ~TCPServerControl()
        {
            // Disconnect all clients
            CloseAll();
        }

        /// <summary>
        /// Called once from Connect and again after every accept, so Listen runs before each
        /// BeginAccept. An ObjectDisposedException means the listener was closed, and listening
        /// then stops silently.
        /// </summary>
        public void StartListening()
        {
            try
            {
                // Place the socket in non-blocking mode
                Blocking = false;
                Listen(Backlog);
                PerformListen(this);
            }
            catch (ObjectDisposedException)
            {
            }
            catch
            {
                throw;
            }
        }

        private void PerformListen(Socket listener)
        {
            // Slighty redundant to pass since this object contains the socket, but this means we can pass any listening socket to this method.
            listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
        }


        /// <summary>
        /// Every accept posts exactly one next accept in finally, unless the listener was disposed,
        /// so only one accept is pending at a time.
        /// </summary>
        private void AcceptCallback(IAsyncResult ar)
        {
            // Get the state object.
            Socket? client = null;
            bool ListenerDisposed = false;

            // Cast the input variable as a Socket
            Socket listener = (Socket)ar.AsyncState;


            // Verify the object is not null
            if (listener != null)
            {
                try
                {
                    // Establish client datatype socket
                    client = listener.EndAccept(ar);
                    // With keep-alive, a peer that vanishes without closing eventually fails its
                    // pending receive and is removed by the read loop.
                    client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.KeepAlive, true);

                    // Added before ClientConnected fires, so handlers can already reach the new
                    // client through Broadcast.
                    lock (clients)
                        clients.Add(client);

                    // Emit connection event
                    if (ClientConnected != null)
                        ClientConnected.ClientConnected(client);

                    TCPStateObject state = new()
                    {
                        readOffset = 0,
                        workSocket = client,
                        BufferSize = BufferSize,
                    };


                    if (state.Buffer != null)
                        client.BeginReceive(state.Buffer, state.readOffset, state.BufferSize - state.readOffset, 0, new AsyncCallback(ReadCallback), state);
                }
                catch (ObjectDisposedException)
                {
                    ListenerDisposed = true; // The listener was closed, so do not accept any more connections
                }
                catch (SocketException)
                {
                    // Means there is an error connecting the client, but we are still listening
                    // Means that we are still listening for other connections
                    if (client != null)
                        HandleClientDisconnect(client);
                }
                finally
                {
                    // Also runs after a SocketException for a single client, so one failed accept
                    // does not stop the server.
                    if (!ListenerDisposed)
                        StartListening();

                }
            }
        }

        /// <summary>
        /// Uses the same framing as the client: ASCII text collected until Available is 0, and a
        /// zero-byte read means the client closed. An ObjectDisposedException means the client was
        /// already closed elsewhere and is ignored.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            // Variables
            string msg = string.Empty;

            // Recept and cast input object data
            TCPStateObject state = (TCPStateObject)ar.AsyncState;
            // Check if data is not null and Buffer is not null
            if (state != null)
            {
                // Read data packet from state object
                Socket client = state.workSocket;

                try
                {
                    // Verify the state object is not null and socket is connected
                    if ((client != null) && (client.Connected))
                    {
                        // End asynchronous receive, this function will block if incompleted
                        int size = client.EndReceive(ar);

                        // If the connection is still active and contains data
                        if ((size > 0) && (state.Buffer != null))
                        {
                            // Append the newly read data
                            state.sb.Append(Encoding.ASCII.GetString(state.Buffer, 0, size));

                            // Verify the read operation is complete
                            if (client.Available == 0)
                            {
                                // Fetch the complete string
                                msg = state.sb.ToString();
                                // state.Buffer is handed out as is and is reused by the next
                                // BeginReceive, so handlers must copy anything they need before
                                // returning.
                                if (ReceiveMessage != null) ReceiveMessage.MessageEvent(client, msg, state.Buffer);
                                // Clear string buffer
                                state.sb.Clear();
                            }

                            // State buffer in stream to be read again
                            if (client.Connected)
                                client.BeginReceive(state.Buffer, state.readOffset, state.BufferSize - state.readOffset, 0, new AsyncCallback(ReadCallback), state);
                        }
                        // The client closed the connection
                        else
                            HandleClientDisconnect(client);
                    }
                    else
                    {
                        // Disconnect this client
                        if (client != null)
                            HandleClientDisconnect(client);
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                    // Disconnect this client
                    if (client != null)
                        HandleClientDisconnect(client);
                }
            }
        }

        /// <summary>
        /// Sends to one client. A socket found disconnected, or one that fails with a
        /// SocketException, is removed through HandleClientDisconnect.
        /// </summary>
        public void Send(Socket socket, string msg)
        {
            try
            {
                // Encode the data string into a byte array
                byte[] byteData = new ASCIIEncoding().GetBytes(msg);

                // Verify the socket is connected
                if (socket.Connected)
                {
                    // Begin sending the data to the remote device
                    // use the last position of msg length + 1
                    int length = byteData.Length;
                    int offset = 0;
                    socket.BeginSend(byteData, offset, length, 0, new AsyncCallback(SendCallback), socket);
                }
                else
                {
                    HandleClientDisconnect(socket);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
                HandleClientDisconnect(socket);
            }
        }

        public void Send(Socket socket, byte[] bytes)
        {
            try
            {
                // Verify the socket is connected
                if (socket.Connected)
                {
                    // Begin sending the data to the remote device
                    // use the last position of msg length + 1
                    int length = bytes.Length;
                    int offset = 0;
                    socket.BeginSend(bytes, offset, length, 0, new AsyncCallback(SendCallback), socket);
                }
                else
                {
                    HandleClientDisconnect(socket);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
                HandleClientDisconnect(socket);
            }
        }

        public void Broadcast(string msg)
        {
            try
            {
                // Encode the data string into a byte array
                byte[] byteData = new ASCIIEncoding().GetBytes(msg);

                // Iterates over a copy because HandleClientDisconnect removes from clients inside
                // the loop. That nested lock is taken on the same thread and is re-entrant, so it
                // does not block.
                lock (clients)
                foreach (Socket client in clients.ToList())
                {
                    try
                    {
                        if (client.Connected)
                        {
                            // Begin sending the data to the remote device
                            // use the last position of msg length + 1
                            int length = byteData.Length;
                            int offset = 0;
                            client.BeginSend(byteData, offset, length, 0, new AsyncCallback(SendCallback), client);
                        }
                        else
                        {
                            // Disconnect this client
                            HandleClientDisconnect(client);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        /*Handling silent*/
                    }
                    catch (SocketException)
                    {
                        HandleClientDisconnect(client);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same rules as Broadcast(string). One array is shared by every pending send, so it must
        /// stay unchanged until all SendCallbacks have run. Broadcast never throws.
        /// </summary>
        public void Broadcast(byte[] bytes)
        {
            try
            {
                lock (clients)
                foreach (Socket client in clients.ToList())
                {
                    try
                    {
                        if (client.Connected)
                        {
                            // Begin sending the data to the remote device
                            // use the last position of msg length + 1
                            int length = bytes.Length;
                            int offset = 0;
                            client.BeginSend(bytes, offset, length, 0, new AsyncCallback(SendCallback), client);
                        }
                        else
                        {
                            // Disconnect this client
                            HandleClientDisconnect(client);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        /*Handling silent*/
                    }
                    catch (SocketException)
                    {
                        HandleClientDisconnect(client);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Every error here is swallowed. A socket that is no longer connected when its send
        /// completes is removed.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            // Handling callback error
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
                    // Disconnect this client
                    if (socket != null)
                        HandleClientDisconnect(socket);
                }
            }
            // Catch disposed and socket execptions
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Reads the endpoint before Close, because a closed socket no longer exposes it; falls
        /// back to Loopback and port 3000. The socket is removed under the lock, and
        /// ClientDisconnected is raised after the lock is released.
        /// </summary>
        private void HandleClientDisconnect(Socket client, bool acceptMoreConnections = false)
        {
            try
            {
                IPAddress ip = IPAddress.Loopback;
                int port = 3000;
                if (client != null)
                {
                    if (client.RemoteEndPoint != null)
                    {
                        ip = ((IPEndPoint)client.RemoteEndPoint).Address;
                        port = ((IPEndPoint)client.RemoteEndPoint).Port;
                    }

                    // Close this client
                    if (client.Connected)
                        client.Shutdown(SocketShutdown.Both);
                    client.Close();

                    lock (clients)
                    if (clients.Contains(client))
                        clients.Remove(client);

                    client.Dispose();
                    // This clears only the local parameter; callers keep their own reference.
                    client = null;

                    // Emit disconnected event handler
                    if (ClientDisconnected != null)
                        ClientDisconnected.ClientDisconnected(ip, port);
                }

                // AcceptCallback already posts the next accept, so another one is posted only when asked
                if (acceptMoreConnections)
                    PerformListen(this);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Closes every client and raises ClientDisconnected for each one while holding the lock,
        /// so handlers run under it. The list is cleared once at the end, not per client. Also runs
        /// from the finalizer.
        /// </summary>
        public void CloseAll()
        {
            try
            {
                IPAddress ip = IPAddress.Loopback;
                int port = 3000;

                lock (clients)
                {
                    foreach (Socket client in clients)
                    {
                        if (client != null)
                        {
                            if (client.RemoteEndPoint != null)
                            {
                                ip = ((IPEndPoint)client.RemoteEndPoint).Address;
                                port = ((IPEndPoint)client.RemoteEndPoint).Port;
                            }

                            if (client.Connected)
                                client.Shutdown(SocketShutdown.Both);
                            client.Close();
                            client.Dispose();

                            // Emit disconnected event handler
                            if (ClientDisconnected != null)
                                ClientDisconnected.ClientDisconnected(ip, port);
                        }
                    }

                    clients.Clear();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Never posts another accept, because acceptMoreConnections stays false; the pending
        /// accept from AcceptCallback keeps the server listening.
        /// </summary>
        public void CloseClient(Socket client)
        {
            try
            {
                // Close this client and keep accepting more connections
                HandleClientDisconnect(client);
            }
            catch
            {
                throw;
            }
        }
    }
}
