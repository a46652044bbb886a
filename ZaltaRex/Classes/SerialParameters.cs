/*
 * Holds serial-port settings with defaults of 9600 baud, 8 data bits, one stop bit and a timeout
 * of 1000. Parity defaults to Parity.None.
 */
using System.IO.Ports;

namespace ZaltaRex.Classes
{
    public class SerialParameters
    {
        #region PROPERTIES

        /// <summary>
        /// Empty until set, and nothing here validates it.
        /// </summary>
        public string PortNumber { get; set; } = string.Empty;
        public int Baudrate { get; set; } = 9600;
        public int Timeout { get; set; } = 1000;
        public int DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Parity Parity { get; set; }

        #endregion PROPERTIES

        #region CONSTRUCTOR

        public SerialParameters() { }

        #endregion CONSTRUCTOR
    }
}
