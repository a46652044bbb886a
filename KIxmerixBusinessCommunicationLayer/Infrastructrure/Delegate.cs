/*
 * Declares the eight event delegate types used by IBusiness and its implementations. Each takes
 * plain EventArgs, so a handler must cast e to the concrete type the raiser passes to read its
 * message.
 */
using VeldeVex.Concrete.Serial;
using VeldeVex.Concrete.Serial.COMNet;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public delegate void MessageSendedEventHandler(object sender, EventArgs e);
    public delegate void MessageReceivedEventHandler(object sender, EventArgs e);
    public delegate void ConfigurationReceivedEventHandler(object sender, EventArgs e);
    public delegate void InventoryReceivedEventHandler(object sender, EventArgs e);
    public delegate void ReadTrasponderReceivedEventHandler(object sender, EventArgs e);
    public delegate void WriteBlockReceivedEventHandler(object sender, EventArgs e);
    public delegate void BlockFirmwareUpdateReceivedEventHandler(object sender, EventArgs e);
    public delegate void ErrorReceivedEventHandler(object sender, EventArgs e);


}
