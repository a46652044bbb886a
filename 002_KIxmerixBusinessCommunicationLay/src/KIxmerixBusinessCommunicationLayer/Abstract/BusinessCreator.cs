using VeldeVex.Concrete.Serial;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;

namespace KIxmerixBusinessCommunicationLayer.Abstract
{
    /// <summary>
    /// Abstract creator class to manage the event of the library and create the class
    /// </summary>
    public abstract class BusinessCreator : IBusiness
    {
        /// <summary>
        /// PortName property to manage the port name
        /// </summary>
        public abstract string PortName { get; set; }

        /// <summary>
        /// Com parameters property to manage the serial port parameters
        /// </summary>
        public abstract ParametersSerialConnection ComParameters { get; set; }

        /// <summary>
        /// Factory method to do the delegate operation for each event
        /// </summary>
        /// <returns>The IBusiness implementation</returns>
        public abstract IBusiness FactoryMethod();

        public event MessageSendedEventHandler MessageSended;
        public event MessageReceivedEventHandler MessageReceived;
        public event ConfigurationReceivedEventHandler ConfigurationReceived;
        public event InventoryReceivedEventHandler InventoryReceived;
        public event ReadTrasponderReceivedEventHandler ReadTrasponderReceived;
        public event WriteBlockReceivedEventHandler WriteBlockReceived;
        public event BlockFirmwareUpdateReceivedEventHandler BlockFirmwareUpdateReceived;
        public event ErrorReceivedEventHandler ErrorReceived;
        

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">COM port parameters: baudrate, stopbits, databits, paritybits</param>
        public BusinessCreator(string portName, ParametersSerialConnection comParameters)
        {
            ComParameters = comParameters;
            PortName = portName;
        }

        /// <summary>
        /// Read configuration
        /// </summary>
        public void ReadConfig()
        {
            FactoryMethod().ReadConfig();
        }

        /// <summary>
        /// Read inventory
        /// </summary>
        public void ReadInventory()
        {
            FactoryMethod().ReadInventory();
        }

        public void CheckConnectionCommand()
        {
            FactoryMethod().CheckConnectionCommand();
        }

        /// <summary>
        /// Read the serial number
        /// </summary>
        public void ReadSerialNumber()
        {
            FactoryMethod().ReadSerialNumber();
        }

        /// <summary>
        /// Turn off the trigger
        /// </summary>
        public void TriggerOFF()
        {
            FactoryMethod().TriggerOFF();
        }

        /// <summary>
        /// Turn on the trigger and read
        /// </summary>
        public void TriggerON()
        {
            FactoryMethod().TriggerON();
        }

        /// <summary>
        /// Write a user command
        /// </summary>
        /// <param name="command">Command</param>
        public void WriteCommand(string command)
        {
            FactoryMethod().WriteCommand(command);
        }

        /// <summary>
        /// Write the configuration
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public void WriteConfig(ConfigurationParameter parameters)
        {
            FactoryMethod().WriteConfig(parameters);
        }

        /// <summary>
        /// Write the blocks data
        /// </summary>
        /// <param name="blocks">Block list</param>
        public void WriteBlocks(List<Block> blocks, TrasponderTypeEnum trasponderType, string ?snr = null)
        {
            FactoryMethod().WriteBlocks(blocks, trasponderType, snr);
        }

        /// <summary>
        /// Read the blocks
        /// </summary>
        /// <param name="trasponderType">trasponder Type</param>
        /// <returns>The blocks data</returns>
        public List<Block> ReadBlocks(TrasponderTypeEnum trasponderType, string? snr = null )
        {
            return FactoryMethod().ReadBlocks(trasponderType, snr);
        }

        /// <summary>
        /// Read the trasponder with command and string configuration
        /// </summary>
        /// <param name="trasponderType">Tasnponder type</param>
        public void ReadTrasponder(TrasponderTypeEnum trasponderType, string? snr = null)
        {
            FactoryMethod().ReadTrasponder(trasponderType, snr);
        }

        /// <summary>
        /// Update the device firmware with a binary data
        /// </summary>
        /// <param name="firmware">Firmware data</param>
        /// <returns>Actual status</returns>
        public int UpdateFirmware(byte[] firmware)
        {
            return FactoryMethod().UpdateFirmware(firmware);
        }

        /// <summary>
        /// Close the connection
        /// </summary>
        /// <returns>Results</returns>
        public bool Close()
        {
            return FactoryMethod().Close();
        }

        public bool Open(string portName, ParametersSerialConnection comParameters)
        {
            return FactoryMethod().Open(portName, comParameters);
        }
    }
}
