/*
 * Ethernet settings read by the TCPServerControl and TCPClientControl constructors: family, socket
 * type and protocol default to IPv4 TCP stream, and IPAddress with Port forms the endpoint to bind
 * or connect to.
 */
using System.Net;
using System.Net.Sockets;
using VeldeVex.Concrete.Ethernet.TCPNet;
using static VeldeVex.Settings;
using Microsoft.Extensions.Logging;

namespace VeldeVex.Concrete.Ethernet
{
    public class ParametersEthernetConnection : Abstract.ParametersComunicationProtocolBase
    {
        public Settings.EthernetMode SocketMode { get; set; }
        public System.Net.Sockets.AddressFamily AddressFamily { get; set; } = AddressFamily.InterNetwork;
        public System.Net.Sockets.SocketType SocketType { get; set; } = SocketType.Stream;
        public System.Net.Sockets.ProtocolType ProtocolType { get; set; }=ProtocolType.Tcp;
        public IPAddress IPAddress { get; set; } = IPAddress.Parse("192.168.4.100");
        public int Port  { get; set; } = 3000;
        public int BufferSize { get; set; } = 2048;
        public int TimeoutBeginConnect { get; set; } = 5000;
        public int Backlog=254;
        /// <summary>
        /// ConcreteEthernetServerProtocol passes this instance to its server, so received data
        /// surface through its Messages event.
        /// </summary>
        public TCPReceiveMessageHandler HandleReceivedMessage { get; set; } = new TCPReceiveMessageHandler();
    }
}
