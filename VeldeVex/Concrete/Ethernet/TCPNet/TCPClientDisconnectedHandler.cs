using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    public class TCPClientDisconnectedHandler
    {
        public event EventHandler<TCPClientDisconnectedHandlerArgs>? Clients;

        /// <summary>
        /// The socket is not passed here, so handlers identify the client only by its address and
        /// port.
        /// </summary>
        public void ClientDisconnected(IPAddress remoteIP, int remotePort)
        {
            // Read the delegate into a local once, so unsubscribing on another thread cannot null
            // it between the check and Invoke.
            EventHandler<TCPClientDisconnectedHandlerArgs>? eh = Clients;
            eh?.Invoke(this, new TCPClientDisconnectedHandlerArgs(remoteIP, remotePort));
        }
    }

    /// <summary>
    /// ClientDisconnectedHandlerArgs - class to emmit client disconnected for TCPClientControl and TCPServerControl internal class .
    /// </summary>
    public class TCPClientDisconnectedHandlerArgs : EventArgs
    {
        /// <summary>
        /// Both fields can be reassigned through the public setters, so a handler sees any change
        /// made by an earlier one.
        /// </summary>
        private IPAddress _remoteIP;
        private int _port;

        /// <summary>
        /// TCPClientDisconnectedHandlerArgs Constructor
        /// </summary>
        public TCPClientDisconnectedHandlerArgs(IPAddress remoteIP, int remotePort)
        {
            _remoteIP = remoteIP;
            _port = remotePort;
        }


        /// <summary>
        /// Property RemoteIP - read and write data var RemoteIP from TCPClientDisconnectedHandlerArgs
        /// </summary>
        public IPAddress RemoteIP
        {
            get { return _remoteIP; }
            set { _remoteIP = value; }
        }

        /// <summary>
        /// Property RemotePort - read and write data var RemotePort from TCPClientDisconnectedHandlerArgs
        /// </summary>
        public int RemotePort
        {
            get { return _port; }
            set { _port = value; }
        }
    }
}
