/*
 * Holds the device configuration as a map from segment to hex text, and turns it into the command
 * sent to the device or checks it against per-segment range validators. Each SegmentEnum member
 * carries an attribute with its name and its default hex value. SegmentDefaultValues reads those
 * defaults back through reflection. BuildConfigurationCommand joins the values in the numeric
 * order of the enum, not in declaration order, and inserts the five SETUP values right after
 * TRIGGERMODE. SegmentsCorrectlyConfigured parses each value as a hex byte, passes it to
 * ParameterInRange, and gathers every failure into one message.
 */
using KIxmerixBusinessCommunicationLayer.Helper;
using System.Reflection;
using System.Text.RegularExpressions;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{

    /// <summary>
    /// Class used to manage the configuration of the Exd
    /// </summary>
    public partial class ConfigurationParameter
    {
        #region Enums
        /// <summary>
        /// Enum used to manage the segment of the configuration and with the segemnt value
        /// </summary>
        public enum SegmentEnum
        {
            /// <summary>
            /// In every member shown here, the attribute's first argument equals the member's name,
            /// which SegmentDefaultValues needs in order to map it back. The second argument is the
            /// default hex text. The numeric value sets the position in the built command: SETUP1 =
            /// 0 sorts first, and SETUP0 = 256 sorts last.
            /// </summary>
            [ConfigurationValue("SETUP0", "40")]
            SETUP0 = 256, //100
            [ConfigurationValue("SETUP1", "00")]
            SETUP1 = 0, //subindex 0
            [ConfigurationValue("SETUP2", "00")]
            SETUP2 = 272,//subindex 10
            [ConfigurationValue("SETUP3", "00")]
            SETUP3 = 280,//subindex 18
            [ConfigurationValue("SETUP4", "00")]
            SETUP4 = 32,//subindex 20

            /// <summary>
            /// The sixteen transponder slots take the consecutive values 64 to 127, four per slot
            /// in the order TYPE, POS, MSG, BEEP. The command therefore carries them slot by slot,
            /// after MESSAGEPREMUX (25).
            /// </summary>
            [ConfigurationValue("TRASPONDER1TYPE", "01")]
            TRASPONDER1TYPE = 64, //index 1
            [ConfigurationValue("TRASPONDER1POS", "06")]
            TRASPONDER1POS = 65, //index 1
            [ConfigurationValue("TRASPONDER1MSG", "00")]
            TRASPONDER1MSG = 66, //index 1
            [ConfigurationValue("TRASPONDER1BEEP", "00")]
            TRASPONDER1BEEP = 67, //index 1

            [ConfigurationValue("TRASPONDER2TYPE", "01")]
            TRASPONDER2TYPE = 68, //index 2
            [ConfigurationValue("TRASPONDER2POS", "06")]
            TRASPONDER2POS = 69, //index 2
            [ConfigurationValue("TRASPONDER2MSG", "00")]
            TRASPONDER2MSG = 70, //index 2
            [ConfigurationValue("TRASPONDER2BEEP", "01")]
            TRASPONDER2BEEP = 71, //index 2

            [ConfigurationValue("TRASPONDER3TYPE", "00")]
            TRASPONDER3TYPE = 72, //index 3
            [ConfigurationValue("TRASPONDER3POS", "00")]
            TRASPONDER3POS = 73, //index 3
            [ConfigurationValue("TRASPONDER3MSG", "00")]
            TRASPONDER3MSG = 74, //index 3
            [ConfigurationValue("TRASPONDER3BEEP", "00")]
            TRASPONDER3BEEP = 75, //index 3

            [ConfigurationValue("TRASPONDER4TYPE", "00")]
            TRASPONDER4TYPE = 76, //index 4
            [ConfigurationValue("TRASPONDER4POS", "00")]
            TRASPONDER4POS = 77, //index 4
            [ConfigurationValue("TRASPONDER4MSG", "00")]
            TRASPONDER4MSG = 78, //index 4
            [ConfigurationValue("TRASPONDER4BEEP", "00")]
            TRASPONDER4BEEP = 79, //index 4

            [ConfigurationValue("TRASPONDER5TYPE", "00")]
            TRASPONDER5TYPE = 80, //index 5
            [ConfigurationValue("TRASPONDER5POS", "00")]
            TRASPONDER5POS = 81, //index 5
            [ConfigurationValue("TRASPONDER5MSG", "00")]
            TRASPONDER5MSG = 82, //index 5
            [ConfigurationValue("TRASPONDER5BEEP", "00")]
            TRASPONDER5BEEP = 83, //index 5

            [ConfigurationValue("TRASPONDER6TYPE", "00")]
            TRASPONDER6TYPE = 84, //index 6
            [ConfigurationValue("TRASPONDER6POS", "00")]
            TRASPONDER6POS = 85, //index 6
            [ConfigurationValue("TRASPONDER6MSG", "00")]
            TRASPONDER6MSG = 86, //index 6
            [ConfigurationValue("TRASPONDER6BEEP", "00")]
            TRASPONDER6BEEP = 87, //index 6

            [ConfigurationValue("TRASPONDER7TYPE", "00")]
            TRASPONDER7TYPE = 88, //index 7
            [ConfigurationValue("TRASPONDER7POS", "00")]
            TRASPONDER7POS = 89, //index 7
            [ConfigurationValue("TRASPONDER7MSG", "00")]
            TRASPONDER7MSG = 90, //index 7
            [ConfigurationValue("TRASPONDER7BEEP", "00")]
            TRASPONDER7BEEP = 91, //index 7

            [ConfigurationValue("TRASPONDER8TYPE", "00")]
            TRASPONDER8TYPE = 92, //index 8
            [ConfigurationValue("TRASPONDER8POS", "00")]
            TRASPONDER8POS = 93, //index 8
            [ConfigurationValue("TRASPONDER8MSG", "00")]
            TRASPONDER8MSG = 94, //index 8
            [ConfigurationValue("TRASPONDER8BEEP", "00")]
            TRASPONDER8BEEP = 95, //index 8

            [ConfigurationValue("TRASPONDER9TYPE", "00")]
            TRASPONDER9TYPE = 96, //index 9
            [ConfigurationValue("TRASPONDER9POS", "00")]
            TRASPONDER9POS = 97, //index 9
            [ConfigurationValue("TRASPONDER9MSG", "00")]
            TRASPONDER9MSG = 98, //index 9
            [ConfigurationValue("TRASPONDER9BEEP", "00")]
            TRASPONDER9BEEP = 99, //index 9

            [ConfigurationValue("TRASPONDER10TYPE", "00")]
            TRASPONDER10TYPE = 100, //index 10
            [ConfigurationValue("TRASPONDER10POS", "00")]
            TRASPONDER10POS = 101, //index 10
            [ConfigurationValue("TRASPONDER10MSG", "00")]
            TRASPONDER10MSG = 102, //index 10
            [ConfigurationValue("TRASPONDER10BEEP", "00")]
            TRASPONDER10BEEP = 103, //index 10

            [ConfigurationValue("TRASPONDER11TYPE", "00")]
            TRASPONDER11TYPE = 104, //index 11
            [ConfigurationValue("TRASPONDER11POS", "00")]
            TRASPONDER11POS = 105, //index 11
            [ConfigurationValue("TRASPONDER11MSG", "00")]
            TRASPONDER11MSG = 106, //index 11
            [ConfigurationValue("TRASPONDER11BEEP", "00")]
            TRASPONDER11BEEP = 107, //index 11

            [ConfigurationValue("TRASPONDER12TYPE", "00")]
            TRASPONDER12TYPE = 108, //index 12
            [ConfigurationValue("TRASPONDER12POS", "00")]
            TRASPONDER12POS = 109, //index 12
            [ConfigurationValue("TRASPONDER12MSG", "00")]
            TRASPONDER12MSG = 110, //index 12
            [ConfigurationValue("TRASPONDER12BEEP", "00")]
            TRASPONDER12BEEP = 111, //index 12

            [ConfigurationValue("TRASPONDER13TYPE", "00")]
            TRASPONDER13TYPE = 112, //index 13
            [ConfigurationValue("TRASPONDER13POS", "00")]
            TRASPONDER13POS = 113, //index 13
            [ConfigurationValue("TRASPONDER13MSG", "00")]
            TRASPONDER13MSG = 114, //index 13
            [ConfigurationValue("TRASPONDER13BEEP", "00")]
            TRASPONDER13BEEP = 115, //index 13

            [ConfigurationValue("TRASPONDER14TYPE", "00")]
            TRASPONDER14TYPE = 116, //index 14
            [ConfigurationValue("TRASPONDER14POS", "00")]
            TRASPONDER14POS = 117, //index 14
            [ConfigurationValue("TRASPONDER14MSG", "00")]
            TRASPONDER14MSG = 118, //index 14
            [ConfigurationValue("TRASPONDER14BEEP", "00")]
            TRASPONDER14BEEP = 119, //index 14

            [ConfigurationValue("TRASPONDER15TYPE", "00")]
            TRASPONDER15TYPE = 120, //index 15
            [ConfigurationValue("TRASPONDER15POS", "00")]
            TRASPONDER15POS = 121, //index 15
            [ConfigurationValue("TRASPONDER15MSG", "00")]
            TRASPONDER15MSG = 122, //index 15
            [ConfigurationValue("TRASPONDER15BEEP", "00")]
            TRASPONDER15BEEP = 123, //index 15

            [ConfigurationValue("TRASPONDER16TYPE", "00")]
            TRASPONDER16TYPE = 124, //index 16
            [ConfigurationValue("TRASPONDER16POS", "00")]
            TRASPONDER16POS = 125, //index 16
            [ConfigurationValue("TRASPONDER16MSG", "00")]
            TRASPONDER16MSG = 126, //index 16
            [ConfigurationValue("TRASPONDER16BEEP", "00")]
            TRASPONDER16BEEP = 127, //index 16

            /// <summary>
            /// OPERATIONMODE (11) and TRIGGERMODE (12) sort right after SETUP1 (0). Since SETUP1 is
            /// skipped in the loop, these two lead the command, followed by the SETUP block.
            /// </summary>
            [ConfigurationValue("OPERATIONMODE", "3C")]
            OPERATIONMODE = 11, //subindex 10
            [ConfigurationValue("TRIGGERMODE", "55")]
            TRIGGERMODE = 12, //subindex 10
            [ConfigurationValue("LEDRED", "11")]
            LEDRED = 13, //subindex 10
            [ConfigurationValue("LEDYELLOW", "55")]
            LEDYELLOW = 14, //subindex 10
            [ConfigurationValue("LEDGREEN", "22")]
            LEDGREEN = 15, //subindex 10
            [ConfigurationValue("CLOSE", "00")]
            CLOSE = 16, //subindex 10
            [ConfigurationValue("MESSAGEPREFIX", "0D")]
            MESSAGEPREFIX = 21, //subindex 20
            [ConfigurationValue("MESSAGEPRESUFFIX", "0D")]
            MESSAGEPRESUFFIX = 22, //subindex 20
            [ConfigurationValue("MESSAGEPREDATA", "00")]
            MESSAGEPREDATA = 23, //subindex 20
            [ConfigurationValue("MESSAGEPOSTDATA", "00")]
            MESSAGEPOSTDATA = 24, //subindex 20
            /// <summary>
            /// This is the only default longer than two hex digits. Byte.Parse reads "00000000" as
            /// 0, but any value above FF here overflows and makes SegmentsCorrectlyConfigured
            /// return the exception message.
            /// </summary>
            [ConfigurationValue("MESSAGEPREMUX", "00000000")]
            MESSAGEPREMUX = 25, //subindex 20
        };
        #endregion

        #region Properties
        /// <summary>
        /// Configurations segment and value
        /// </summary>
        public Dictionary<SegmentEnum, string> Configurations { get; set; } = new Dictionary<SegmentEnum, string>();
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurations">Dictionary of configuration parameters</param>
        public ConfigurationParameter(Dictionary<SegmentEnum, string> configurations) : this()
        {
            // The caller's dictionary is stored by reference, not copied, so later changes on
            // either side are shared. Missing keys are not filled in and nothing is validated.
            Configurations = configurations;
        }

        #endregion


        #region Public methods
        /// <summary>
        /// Method to return all the default vlaues of a configuration parameter
        /// </summary>
        /// <returns>Return all default values</returns>
        public static Dictionary<SegmentEnum, string> SegmentDefaultValues()
        {
            // GetFields on an enum type also returns its instance field value__. It has no
            // ConfigurationValue attribute, so the check below skips it.
            var values = typeof(SegmentEnum).GetFields();

            Dictionary<SegmentEnum, string> results = new Dictionary<SegmentEnum, string>();
            foreach (var value in values)
            {
                try
                {
                    var attributes = (ConfigurationValue[])value.GetCustomAttributes(typeof(ConfigurationValue), false);

                    if (attributes == null || attributes.Length == 0)
                        continue;

                    // Maps a field back to its member by parsing the attribute's Description, so a
                    // Description that differs from the member name drops that segment. For
                    // example, "SETUP0" parses to SegmentEnum.SETUP0 and stores "40".
                    if (Enum.TryParse(typeof(SegmentEnum), attributes[0].Description, out var val))
                    {
                        results.Add((SegmentEnum)val, attributes[0].Value);
                    }
                }
                catch (Exception)
                {
                    // A failure on one field, such as Add throwing on a duplicate key, skips only
                    // that field. The rest are still collected.
                    continue;
                }
            }

            return results;
        }

        /// <summary>
        /// Method to convert the configuratio parameter in a string for serial line
        /// </summary>
        /// <returns>Command string</returns>
        public string BuildConfigurationCommand()
        {
            string configureExdSegments = "GFFW";

            // The SETUP segments are left out of the loop's normal appends because they are
            // emitted as one group at TRIGGERMODE.
            List<SegmentEnum> skip = new List<SegmentEnum>() { SegmentEnum.SETUP0, SegmentEnum.SETUP1, SegmentEnum.SETUP2, SegmentEnum.SETUP3, SegmentEnum.SETUP4 };

            // Enum.GetValues returns the members sorted by their numeric value. With the defaults
            // the command starts "GFFW" + "3C" + "55" + "40" + "00"×4 + "11" + "55" + "22" + "00"
            // + "0D" + "0D" + "00" + "00" + "00000000", then slot 1 "01060000" and slot 2
            // "01060001".
            foreach (var item in (SegmentEnum[])Enum.GetValues(typeof(SegmentEnum)))
            {
                // A segment missing from the dictionary is left out silently, so the command gets
                // shorter and the later values shift position.
                if (Configurations.ContainsKey(item) && !skip.Contains(item))
                    configureExdSegments += Configurations[item];

                // This fires whether or not TRIGGERMODE itself is in the dictionary. All five
                // SETUP keys must be present, or the indexer throws KeyNotFoundException out of
                // this method.
                if (item == SegmentEnum.TRIGGERMODE)
                {
                    configureExdSegments += Configurations[SegmentEnum.SETUP0];
                    configureExdSegments += Configurations[SegmentEnum.SETUP1];
                    configureExdSegments += Configurations[SegmentEnum.SETUP2];
                    configureExdSegments += Configurations[SegmentEnum.SETUP3];
                    configureExdSegments += Configurations[SegmentEnum.SETUP4];
                }
            }

            return configureExdSegments;
        }


        /// <summary>
        /// Method to check if the configuration is correctly configured in the right values
        /// </summary>
        /// <returns>Return string with the error message</returns>
        public string SegmentsCorrectlyConfigured()
        {
            try
            {
                // The flag is cleared by any failing segment, and the loop goes on, so every bad
                // segment is reported and not only the first.
                bool inRange = true;
                string exceptionmessage = "Configuration parameter not set on:";

                foreach (var item in Configurations.Keys)
                {
                    // Values are parsed as hex bytes: "3C" gives 60. Text that is not hex throws
                    // FormatException, a value above FF such as "100" throws OverflowException,
                    // and null throws as well. Each of these is caught below, and its message is
                    // returned in place of the list.
                    bool itemInRange = ParameterInRange(item, Byte.Parse(Configurations[item], System.Globalization.NumberStyles.HexNumber));
                    inRange &= itemInRange;
                    // Appends " Name:value" with the value in decimal. For example, if LEDRED held
                    // "FF" and its validator rejected it, the result would be "Configuration
                    // parameter not set on: LEDRED:255".
                    if (itemInRange == false)
                        exceptionmessage += $" {item.GetType().GetMember(item.ToString()).First().GetCustomAttribute<ConfigurationValue>().Description}:{Byte.Parse(Configurations[item], System.Globalization.NumberStyles.HexNumber)}";
                }

                if (inRange == false)
                    return exceptionmessage;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            // An empty string means every segment passed. An empty dictionary also gives an empty
            // string.
            return string.Empty;
        }


        /// <summary>
        /// Returns true only for 1 to 31 hex digits with no prefix or sign. For example, "3C" is
        /// true, while "0x3C", null, whitespace and a 32-character hex string are false.
        /// </summary>
        public static bool IsNumeric(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return false;

            return input.Length < 32 && Regex.IsMatch(input, "^[0-9a-fA-F]+$");
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Method to check if anr value of a specific parameter is correct
        /// </summary>
        /// <param name="segment">Configuration segment</param>
        /// <param name="value">Parameter to check</param>
        /// <returns>Return true or false</returns>
        private bool ParameterInRange(SegmentEnum segment, byte value)
        {
            // Sends each segment to its own ConfigurationRange check. The sixteen slots share one
            // check per field kind, so a change to that check affects all sixteen.
            switch (segment)
            {
                case SegmentEnum.SETUP0:
                    return ConfigurationRange.ValidateSetup0(value);
                case SegmentEnum.SETUP1:
                    return ConfigurationRange.ValidateSetup1(value);
                case SegmentEnum.SETUP2:
                    return ConfigurationRange.ValidateSetup2(value);
                case SegmentEnum.SETUP3:
                    return ConfigurationRange.ValidateSetup3(value);
                case SegmentEnum.SETUP4:
                    return ConfigurationRange.ValidateSetup4(value);
                case SegmentEnum.TRASPONDER1TYPE:
                case SegmentEnum.TRASPONDER2TYPE:
                case SegmentEnum.TRASPONDER3TYPE:
                case SegmentEnum.TRASPONDER4TYPE:
                case SegmentEnum.TRASPONDER5TYPE:
                case SegmentEnum.TRASPONDER6TYPE:
                case SegmentEnum.TRASPONDER7TYPE:
                case SegmentEnum.TRASPONDER8TYPE:
                case SegmentEnum.TRASPONDER9TYPE:
                case SegmentEnum.TRASPONDER10TYPE:
                case SegmentEnum.TRASPONDER11TYPE:
                case SegmentEnum.TRASPONDER12TYPE:
                case SegmentEnum.TRASPONDER13TYPE:
                case SegmentEnum.TRASPONDER14TYPE:
                case SegmentEnum.TRASPONDER15TYPE:
                case SegmentEnum.TRASPONDER16TYPE:
                    return ConfigurationRange.ValidateTrasponderType(value);
                case SegmentEnum.TRASPONDER1POS:
                case SegmentEnum.TRASPONDER2POS:
                case SegmentEnum.TRASPONDER3POS:
                case SegmentEnum.TRASPONDER4POS:
                case SegmentEnum.TRASPONDER5POS:
                case SegmentEnum.TRASPONDER6POS:
                case SegmentEnum.TRASPONDER7POS:
                case SegmentEnum.TRASPONDER8POS:
                case SegmentEnum.TRASPONDER9POS:
                case SegmentEnum.TRASPONDER10POS:
                case SegmentEnum.TRASPONDER11POS:
                case SegmentEnum.TRASPONDER12POS:
                case SegmentEnum.TRASPONDER13POS:
                case SegmentEnum.TRASPONDER14POS:
                case SegmentEnum.TRASPONDER15POS:
                case SegmentEnum.TRASPONDER16POS:
                    return ConfigurationRange.ValidateTrasponderPos(value);
                case SegmentEnum.TRASPONDER1MSG:
                case SegmentEnum.TRASPONDER2MSG:
                case SegmentEnum.TRASPONDER3MSG:
                case SegmentEnum.TRASPONDER4MSG:
                case SegmentEnum.TRASPONDER5MSG:
                case SegmentEnum.TRASPONDER6MSG:
                case SegmentEnum.TRASPONDER7MSG:
                case SegmentEnum.TRASPONDER8MSG:
                case SegmentEnum.TRASPONDER9MSG:
                case SegmentEnum.TRASPONDER10MSG:
                case SegmentEnum.TRASPONDER11MSG:
                case SegmentEnum.TRASPONDER12MSG:
                case SegmentEnum.TRASPONDER13MSG:
                case SegmentEnum.TRASPONDER14MSG:
                case SegmentEnum.TRASPONDER15MSG:
                case SegmentEnum.TRASPONDER16MSG:
                    return ConfigurationRange.ValidateTrasponderMsg(value);
                case SegmentEnum.TRASPONDER1BEEP:
                case SegmentEnum.TRASPONDER2BEEP:
                case SegmentEnum.TRASPONDER3BEEP:
                case SegmentEnum.TRASPONDER4BEEP:
                case SegmentEnum.TRASPONDER5BEEP:
                case SegmentEnum.TRASPONDER6BEEP:
                case SegmentEnum.TRASPONDER7BEEP:
                case SegmentEnum.TRASPONDER8BEEP:
                case SegmentEnum.TRASPONDER9BEEP:
                case SegmentEnum.TRASPONDER10BEEP:
                case SegmentEnum.TRASPONDER11BEEP:
                case SegmentEnum.TRASPONDER12BEEP:
                case SegmentEnum.TRASPONDER13BEEP:
                case SegmentEnum.TRASPONDER14BEEP:
                case SegmentEnum.TRASPONDER15BEEP:
                case SegmentEnum.TRASPONDER16BEEP:
                    return ConfigurationRange.ValidateTrasponderBeep(value);
                case SegmentEnum.OPERATIONMODE:
                    return ConfigurationRange.ValidateOperationMode(value);
                case SegmentEnum.TRIGGERMODE:
                    return ConfigurationRange.ValidateTriggerMode(value);
                case SegmentEnum.LEDRED:
                    return ConfigurationRange.ValidateLedRed(value);
                case SegmentEnum.LEDYELLOW:
                    return ConfigurationRange.ValidateLedYellow(value);
                case SegmentEnum.LEDGREEN:
                    return ConfigurationRange.ValidateLedGreen(value);
                case SegmentEnum.CLOSE:
                    return ConfigurationRange.ValidateClose(value);
                case SegmentEnum.MESSAGEPREFIX:
                    return ConfigurationRange.ValidateMessagePrefix(value);
                case SegmentEnum.MESSAGEPRESUFFIX:
                    return ConfigurationRange.ValidateMessagePreSuffix(value);
                case SegmentEnum.MESSAGEPREDATA:
                    return ConfigurationRange.ValidateMessagePreData(value);
                case SegmentEnum.MESSAGEPOSTDATA:
                    return ConfigurationRange.ValidateMessagePostData(value);
                case SegmentEnum.MESSAGEPREMUX:
                    return ConfigurationRange.ValidateMessagePreMux(value);
                // Every named member has a case above, so only an integer cast to SegmentEnum that
                // no member names reaches this line, and it passes unchecked.
                default:
                    return true;
            }
        }
        #endregion
    }
}
