using VeldeVex.Concrete.Serial;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;

namespace KIxmerixBusinessCommunicationLayer.Abstract
{
    /// <summary>
    /// Contract that both creators return, backed by BusinessLayer or BusinessTestLayer. A member
    /// added here has to be implemented by both.
    /// </summary>
    public interface IBusiness
    {

        #region Events
        /// <summary>
        /// Every handler type here takes plain EventArgs, so any data a listener needs has to come
        /// in a type derived from EventArgs that the handler casts.
        /// </summary>
        event MessageSendedEventHandler MessageSended;
        event MessageReceivedEventHandler MessageReceived;
        event ConfigurationReceivedEventHandler ConfigurationReceived;
        event InventoryReceivedEventHandler InventoryReceived;
        event ReadTrasponderReceivedEventHandler ReadTrasponderReceived;
        event WriteBlockReceivedEventHandler WriteBlockReceived;
        event BlockFirmwareUpdateReceivedEventHandler BlockFirmwareUpdateReceived;
        event ErrorReceivedEventHandler ErrorReceived;
        #endregion

        #region Methods

        /// <summary>
        /// Send a test messages to virtual port SLOT to check if connection is working fine.
        /// </summary>
        void CheckConnectionCommand();

        /// <summary>
        /// Send 'V' to virtual port SLOT to read the Exd identification
        /// </summary>
        void ReadSerialNumber();

        /// <summary>
        /// Send '+' to virtual port SLOT to turn on the trigger on the Exd
        /// </summary>
        void TriggerON();

        /// <summary>
        /// Send '-' to virtual port SLOT to turn off the trigger on the Exd
        /// </summary>
        void TriggerOFF();

        /// <summary>
        /// Send 'GFF00' to virtual port SLOT to read the Exd configuration and put it on event ConfigurationReceived
        /// </summary>
        void ReadConfig();

        /// <summary>
        /// Send 'B' to virtual port SLOT to read the trasponder read with the class trasponder type implemented
        /// </summary>
        /// <returns>The blocks read from trasponder</returns>
        List<Block> ReadBlocks(TrasponderTypeEnum trasponderType, string? snr = null);

        /// <summary>
        /// Send WXXYYAA to virtual port SLOT to write the Exd with the configuration provided by the Configuration class
        /// </summary>
        /// <param name="parameters">Configuration class</param>
        void WriteConfig(ConfigurationParameter parameters);

        /// <summary>
        /// Read the trasponder if there is one and put on InventoryReceived
        /// </summary>
        void ReadInventory();

        /// <summary>
        /// Update the Exd firmware with the bytes provided
        /// </summary>
        /// <param name="firmware">Firmware bytes</param>
        /// <returns>Integer to track the update status</returns>
        int UpdateFirmware(byte[] firmware);

        /// <summary>
        /// Write a command provided on the virtual port SLOT
        /// </summary>
        /// <param name="command">Command</param>
        void WriteCommand(string command);

        /// <summary>
        /// Send 'W' to virtual port SLOT to write the blocks list provided on the trasponder
        /// </summary>
        /// <param name="blocks">List of blocks</param>
        void WriteBlocks(List<Block> blocks, TrasponderTypeEnum trasponderType, string? snr = null);

        /// <summary>
        /// Read the trasponder and put the blocks read on ReadTrasponderReceived
        /// </summary>
        /// <param name="trasponderType">Trasponder type</param>
        void ReadTrasponder(TrasponderTypeEnum trasponderType, string? snr = null);

        /// <summary>
        /// Port name and serial settings are passed here again, so they can differ from the ones
        /// the layer was created with. The outcome is reported as a bool.
        /// </summary>
        bool Open(string portName, ParametersSerialConnection comParameters);

        /// <summary>
        /// Like Open, reports its outcome as a bool rather than through a return value carrying
        /// detail.
        /// </summary>
        bool Close();

        #endregion

    }
}
