namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    /// <summary>
    /// A transponder seen in the field: the telegram F@TTTSNR of the reader
    /// </summary>
    public class InventoryParameter
    {
        public bool TelegramFlag { get; set; }

        public TrasponderTypeEnum TrasponderType { get; set; }

        /// <summary>
        /// Starts empty rather than null until a serial number is read.
        /// </summary>
        public string SNR { get; set; } = string.Empty;
    }
}
