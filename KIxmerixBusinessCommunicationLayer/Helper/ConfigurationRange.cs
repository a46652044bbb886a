using KIxmerixBusinessCommunicationLayer.Infrastructrure;

namespace KIxmerixBusinessCommunicationLayer.Helper
{
    /// <summary>
    /// Ranges of the configuration segments: the setup, LED, mode and message segments take any byte,
    /// a trasponder type is none (0) or a TrasponderTypeEnum value, a beep is off (0) or on (1),
    /// the message prefix and suffix are ASCII characters
    /// </summary>
    public static class ConfigurationRange
    {
        /// <summary>
        /// A validator that returns true accepts every byte, 0 to 255.
        /// </summary>
        public static bool ValidateSetup0(byte value) => true;
        public static bool ValidateSetup1(byte value) => true;
        public static bool ValidateSetup2(byte value) => true;
        public static bool ValidateSetup3(byte value) => true;
        public static bool ValidateSetup4(byte value) => true;
        /// <summary>
        /// The cast to int matters, because Enum.IsDefined requires the value to have the enum's
        /// underlying type. Zero means no trasponder.
        /// </summary>
        public static bool ValidateTrasponderType(byte value) => value == 0 || Enum.IsDefined(typeof(TrasponderTypeEnum), (int)value);
        public static bool ValidateTrasponderPos(byte value) => true;
        public static bool ValidateTrasponderMsg(byte value) => true;
        /// <summary>
        /// The beep accepts only 0 (off) or 1 (on).
        /// </summary>
        public static bool ValidateTrasponderBeep(byte value) => value <= 1;
        public static bool ValidateOperationMode(byte value) => true;
        public static bool ValidateTriggerMode(byte value) => true;
        public static bool ValidateLedRed(byte value) => true;
        public static bool ValidateLedYellow(byte value) => true;
        public static bool ValidateLedGreen(byte value) => true;
        public static bool ValidateClose(byte value) => true;
        /// <summary>
        /// Prefix and suffix bytes must be in the range 0x00 to 0x7F, so that they are ASCII
        /// characters.
        /// </summary>
        public static bool ValidateMessagePrefix(byte value) => value <= 0x7F;
        public static bool ValidateMessagePreSuffix(byte value) => value <= 0x7F;
        public static bool ValidateMessagePreData(byte value) => true;
        public static bool ValidateMessagePostData(byte value) => true;
        public static bool ValidateMessagePreMux(byte value) => true;
    }
}
