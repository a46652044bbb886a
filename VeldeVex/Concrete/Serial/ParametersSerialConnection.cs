/*
 * Holds the serial settings that ConcreteSerialProtocol copies onto its port when it is built. The
 * defaults are COM1, 9600 baud, 8 data bits, no parity, one stop bit and ASCII encoding. It also
 * owns the receive handler on which the protocol raises frames and errors, so callers subscribe
 * here.
 */
using System.IO.Ports;
using System.Text;
using VeldeVex.Abstract;
using VeldeVex.Concrete.Serial.COMNet;
using Microsoft.Extensions.Logging;


namespace VeldeVex.Concrete.Serial
{

    public class ParametersSerialConnection : ParametersComunicationProtocolBase
    {


        public string PortName { get; set; } = "COM1";
        public int WriteTimeout { get; set; } = 5000;
        public int ReadTimeout { get; set; } = 5000;
        public int BaudRate { get; set; } = 9600;
        public Parity Parity { get; set; } = Parity.None;
        public StopBits StopBits { get; set; } = StopBits.One;
        public int DataBits { get; set; } = 8;
        public Encoding Encoding { get; set; } = Encoding.ASCII;
        public int ReceivedBytesThreshold { get; set; } = 1;
        public int ReadBufferSize { get; set; } = 0x1000;
        public int WriteBufferSize { get; set; } = 0x1000;
        public string NewLine { get; set; } = "\r\n";
        public Handshake Handshake { get; set; }
        public bool DtrEnable { get; set; }
        public bool DiscardNull { get; set; } = false;
        public bool RtsEnable { get; set; }
        /// <summary>
        /// Created with the parameters and not replaceable from outside, so protocols built from
        /// one parameters object share one handler.
        /// </summary>
        public COMReceiveMessageHandler HandleReceivedMessage { get; private set; } = new COMReceiveMessageHandler();

    }
}
