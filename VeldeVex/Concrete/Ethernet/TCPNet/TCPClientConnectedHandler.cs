using System;
using System.Linq;
using System.Net.Sockets;

namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    public class TCPClientConnectedHandler
    {
        public event EventHandler<TCPClientConnectedHandlerArgs>? Clients;

        public void ClientConnected(Socket val)
        {
            // Copy the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            EventHandler<TCPClientConnectedHandlerArgs>? eh = Clients;
            // With no subscribers nothing is raised and the socket is not used.
            eh?.Invoke(this, new TCPClientConnectedHandlerArgs(val));
        }
    }

    /// <summary>
    /// ClientConnectedHandlerArgs - class to emmit client connected for TCPClientControl and TCPServerControl internal class .
    /// </summary>
    public class TCPClientConnectedHandlerArgs : EventArgs
    {
        private Socket _client;

        /// <summary>
        /// TCPClientConnectedHandlerArgs Constructor
        /// </summary>
        public TCPClientConnectedHandlerArgs(Socket client)
        {
            _client = client;
        }


        /// <summary>
        /// Property Client - read and write data Client from TCPClientConnectedHandlerArgs
        /// </summary>
        public Socket Client
        {
            get { return _client; }
            set { _client = value; }
        }
    }
}
