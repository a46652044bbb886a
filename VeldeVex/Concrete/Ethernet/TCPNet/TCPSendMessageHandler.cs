using System;
using System.Linq;
using System.Net.Sockets;

namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    /// <summary>
    /// SendMessageHandler - class to emmit sent data length for TCPClientControl and TCPServerControl internal class .
    /// </summary>
    public class TCPSendMessageHandler
    {
        public event EventHandler<TCPSendMessageHandlerArgs>? Messages;

        /// <summary>
        /// val is the number of bytes sent, not the data, and is passed through unchecked.
        /// </summary>
        public void DataSent(Socket socket, int val)
        {
            // Copy the delegate locally so a concurrent unsubscribe cannot null it mid-call.
            EventHandler<TCPSendMessageHandlerArgs>? eh = Messages;
            eh?.Invoke(this, new TCPSendMessageHandlerArgs(socket, val));
        }
    }

    /// <summary>
    /// SendMessageHandlerArgs - class to emmit sent data length for SendMessageHandler class .
    /// </summary>
    public class TCPSendMessageHandlerArgs : EventArgs
    {
        private Socket _socket;
        private int _length;

        /// <summary>
        /// SendMessageHandlerArgs Constructor
        /// </summary>
        public TCPSendMessageHandlerArgs(Socket socket, int lengthData)
        {
            _socket = socket;
            _length = lengthData;
        }


        /// <summary>
        /// Property Length - read and write data var Length from SendMessageHandlerArgs
        /// </summary>
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Property Client - return client from SendMessageHandlerArgs
        /// </summary>
        public Socket Client
        {
            // Read-only, unlike Length, so the socket cannot be swapped by a handler.
            get { return _socket; }
        }
    }
}
