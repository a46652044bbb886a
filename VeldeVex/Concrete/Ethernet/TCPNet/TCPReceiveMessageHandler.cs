using System;
using System.Net.Sockets;

namespace VeldeVex.Concrete.Ethernet.TCPNet
{
    /// <summary>
    /// ReceiveMessageHandler - class to emmit client data for TCPClientControl and TCPServerControl internal class .
    /// </summary>
    public class TCPReceiveMessageHandler
    {
        public event EventHandler<TCPReceiveMessageHandlerArgs>? Messages;

        /// <summary>
        /// The text and the raw bytes are passed side by side. All handlers share one args object
        /// and the same array reference, so changes made by one handler reach the handlers after
        /// it.
        /// </summary>
        public void MessageEvent(Socket socket, string val, byte[] valByte)
        {
            // Copy the delegate to a local so a concurrent unsubscribe cannot null it between the
            // check and the call.
            EventHandler<TCPReceiveMessageHandlerArgs>? eh = Messages;
            eh?.Invoke(this, new TCPReceiveMessageHandlerArgs(socket, val, valByte));
        }
    }

    /// <summary>
    /// ReceiveMessageHandlerArgs - class to emmit client data for ReceiveMessageHandler class .
    /// </summary>
    public class TCPReceiveMessageHandlerArgs : EventArgs
    {
        private Socket _socket;
        private string _message;
        private byte[] _MessageByteArray;

        /// <summary>
        /// ReceiveMessageHandlerArgs Constructor
        /// </summary>
        public TCPReceiveMessageHandlerArgs(Socket socket, string messageData, byte[] messageByteArray)
        {
            _socket = socket;
            _message = messageData;
            _MessageByteArray = messageByteArray;
        }


        /// <summary>
        /// Property Message - read and write data var Message from ReceiveMessageHandlerArgs
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Property Client - return client from ReceiveMessageHandlerArgs
        /// </summary>
        public Socket Client
        {
            // Only this property has no setter, so handlers may replace the payload but never the
            // socket.
            get { return _socket; }
        }

        /// <summary>
        /// Property MessageByteArray - read and write data var MessageByteArray from ReceiveMessageHandlerArgs
        /// </summary>
        public byte[] MessageByteArray
        {
            get { return _MessageByteArray; }
            set { _MessageByteArray = value; }
        }
    }
}
