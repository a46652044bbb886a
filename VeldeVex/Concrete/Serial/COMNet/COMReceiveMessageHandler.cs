/*
 * Delivers serial receive notifications to subscribers. MessageEvent packs the port, the text, the
 * raw bytes and a message kind into an args object and raises Messages on the caller's thread;
 * with no subscribers the call does nothing. The serial protocol raises it both for framed data
 * and, with a null byte array, for connection errors.
 */
using Microsoft.Extensions.Logging;
using System.IO.Ports;

namespace VeldeVex.Concrete.Serial.COMNet
{
    public class COMReceiveMessageHandler
    {
        public event EventHandler<COMReceiveMessageHandlerArgs>? Messages;

        public void MessageEvent(SerialPort comPort, string val, byte[] valByte, MessageTypeEnum valType = MessageTypeEnum.Data)
        {
            this.Messages?.Invoke(this, new COMReceiveMessageHandlerArgs(comPort, val, valByte, valType));
        }

    }

    public class COMReceiveMessageHandlerArgs(SerialPort comPort, string messageData, byte[] messageByteArray, MessageTypeEnum messageType = MessageTypeEnum.Data) : EventArgs
    {
        private SerialPort _comPort = comPort;
        private string _message = messageData;
        private byte[] _messageByteArray = messageByteArray;
        private MessageTypeEnum _messageType = messageType;

        /// <summary>
        /// The short form passes an empty byte array and the Data message kind.
        /// </summary>
        public COMReceiveMessageHandlerArgs(SerialPort comPort, string messageData) : this(comPort, messageData, []) { }

        public string Message { get => _message; set => _message = value; }
        public SerialPort ComPort { get => _comPort; }
        public byte[] MessageByteArray { get => _messageByteArray; set => _messageByteArray = value; }
        public MessageTypeEnum MessageType { get => _messageType; set => _messageType = value; }
    }

}
