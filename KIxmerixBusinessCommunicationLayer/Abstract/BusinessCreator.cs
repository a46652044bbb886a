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

        /// <summary>
        /// These events are raised with the creator as sender, never the inner layer, so handlers
        /// see the object they subscribed to.
        /// </summary>
        public event MessageSendedEventHandler MessageSended;
        public event MessageReceivedEventHandler MessageReceived;
        public event ConfigurationReceivedEventHandler ConfigurationReceived;
        public event InventoryReceivedEventHandler InventoryReceived;
        public event ReadTrasponderReceivedEventHandler ReadTrasponderReceived;
        public event WriteBlockReceivedEventHandler WriteBlockReceived;
        public event BlockFirmwareUpdateReceivedEventHandler BlockFirmwareUpdateReceived;
        public event ErrorReceivedEventHandler ErrorReceived;
        
        private IBusiness? _layer;

        /// <summary>
        /// The one layer object of this creator, made once: its events are handed on as the creator's own
        /// </summary>
        private IBusiness Layer
        {
            get
            {
                // The layer is made on the first call, not in the constructor, so FactoryMethod
                // runs after the derived constructor has finished and can read PortName and
                // ComParameters.
                if (_layer is null)
                {
                    _layer = FactoryMethod();
                    // Each handler reads the creator's event when it fires. Handlers added to the
                    // creator before or after the layer exists are all reached, and none is ever
                    // added to the layer directly.
                    _layer.MessageSended += (sender, e) => MessageSended?.Invoke(this, e);
                    _layer.MessageReceived += (sender, e) => MessageReceived?.Invoke(this, e);
                    _layer.ConfigurationReceived += (sender, e) => ConfigurationReceived?.Invoke(this, e);
                    _layer.InventoryReceived += (sender, e) => InventoryReceived?.Invoke(this, e);
                    _layer.ReadTrasponderReceived += (sender, e) => ReadTrasponderReceived?.Invoke(this, e);
                    _layer.WriteBlockReceived += (sender, e) => WriteBlockReceived?.Invoke(this, e);
                    _layer.BlockFirmwareUpdateReceived += (sender, e) => BlockFirmwareUpdateReceived?.Invoke(this, e);
                    _layer.ErrorReceived += (sender, e) => ErrorReceived?.Invoke(this, e);
                }
                return _layer;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">COM port parameters: baudrate, stopbits, databits, paritybits</param>
        public BusinessCreator(string portName, ParametersSerialConnection comParameters)
        {
            // These are calls to abstract members made before the derived constructor body runs,
            // so derived setters cannot rely on anything that body sets.
            ComParameters = comParameters;
            PortName = portName;
        }

        /// <summary>
        /// Read configuration
        /// </summary>
        public void ReadConfig()
        {
            Layer.ReadConfig();
        }

        /// <summary>
        /// Read inventory
        /// </summary>
        public void ReadInventory()
        {
            Layer.ReadInventory();
        }

        /// <summary>
        /// Like every call below, this makes the layer first if it does not exist yet.
        /// </summary>
        public void CheckConnectionCommand()
        {
            Layer.CheckConnectionCommand();
        }

        /// <summary>
        /// Read the serial number
        /// </summary>
        public void ReadSerialNumber()
        {
            Layer.ReadSerialNumber();
        }

        /// <summary>
        /// Turn off the trigger
        /// </summary>
        public void TriggerOFF()
        {
            Layer.TriggerOFF();
        }

        /// <summary>
        /// Turn on the trigger and read
        /// </summary>
        public void TriggerON()
        {
            Layer.TriggerON();
        }

        /// <summary>
        /// Write a user command
        /// </summary>
        /// <param name="command">Command</param>
        public void WriteCommand(string command)
        {
            Layer.WriteCommand(command);
        }

        /// <summary>
        /// Write the configuration
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public void WriteConfig(ConfigurationParameter parameters)
        {
            Layer.WriteConfig(parameters);
        }

        /// <summary>
        /// Write the blocks data
        /// </summary>
        /// <param name="blocks">Block list</param>
        public void WriteBlocks(List<Block> blocks, TrasponderTypeEnum trasponderType, string ?snr = null)
        {
            Layer.WriteBlocks(blocks, trasponderType, snr);
        }

        /// <summary>
        /// Read the blocks
        /// </summary>
        /// <param name="trasponderType">trasponder Type</param>
        /// <returns>The blocks data</returns>
        public List<Block> ReadBlocks(TrasponderTypeEnum trasponderType, string? snr = null )
        {
            return Layer.ReadBlocks(trasponderType, snr);
        }

        /// <summary>
        /// Read the trasponder with command and string configuration
        /// </summary>
        /// <param name="trasponderType">Tasnponder type</param>
        public void ReadTrasponder(TrasponderTypeEnum trasponderType, string? snr = null)
        {
            Layer.ReadTrasponder(trasponderType, snr);
        }

        /// <summary>
        /// Update the device firmware with a binary data
        /// </summary>
        /// <param name="firmware">Firmware data</param>
        /// <returns>Actual status</returns>
        public int UpdateFirmware(byte[] firmware)
        {
            return Layer.UpdateFirmware(firmware);
        }

        /// <summary>
        /// Close the connection
        /// </summary>
        /// <returns>Results</returns>
        public bool Close()
        {
            // Close on a creator never used still makes the layer, then closes it.
            return Layer.Close();
        }

        /// <summary>
        /// The port and parameters go only to the layer; PortName and ComParameters of the creator
        /// keep their values.
        /// </summary>
        public bool Open(string portName, ParametersSerialConnection comParameters)
        {
            return Layer.Open(portName, comParameters);
        }
    }
}
