/*
 * Groups the trigger, output and AFI filter settings of a device and rebuilds them from a register
 * array. The array constructor reads the same positions and bits that
 * ConfigurationParameter.GetRegistersDevice writes, so a round trip keeps these values. The
 * parameterless constructor gives all flags false and all numbers zero.
 */
using System;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public class DeviceControlParameter
    {
        public TriggerParameter TriggerParameters { get; set; }

        public OutputParameter OutputParameters { get; set; }

        public AFIFilterParameter AFIFilterParameters { get; set; }


        public DeviceControlParameter()
        {
            TriggerParameters = new TriggerParameter();
            OutputParameters = new OutputParameter();
            AFIFilterParameters = new AFIFilterParameter();
        }

        /// <summary>
        /// The array must have at least ten entries, because indexes up to 0x09 are read. A shorter
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public DeviceControlParameter(byte[] deviceRegisters)
        {
            var trigger = new TriggerParameter();

            trigger.Enabled = (deviceRegisters[0x01] & 0b0001_0000) == 0b0001_0000;
            trigger.TriggerMode = (TriggerModeEnum)(deviceRegisters[0x05] & 0b0000_0011);
            // Rebuilds a 16-bit time, with index 0x06 as the high byte and index 0x07 as the low
            // byte, on a little-endian host. For example, 0x01 and 0x2C give 0x012C, which is 300
            // ms.
            trigger.TriggerTimeMs = BitConverter.ToInt32(new byte[] { deviceRegisters[0x07], deviceRegisters[0x06], 0x00, 0x00 }, 0x00);

            TriggerParameters = trigger;

            var output = new OutputParameter();

            output.Enabled = (deviceRegisters[0x02] & 0b0001_0000) == 0b0001_0000;
            // Bits 3 to 5 are kept in place and not shifted, so each OutputModeEnum value is
            // matched against the masked byte as it stands.
            output.OutputMode = (OutputModeEnum)(deviceRegisters[0x05] & 0b0011_1000);
            output.PulseTimeMs = BitConverter.ToInt32(new byte[] { deviceRegisters[0x09], deviceRegisters[0x08], 0x00, 0x00 }, 0x00);

            OutputParameters = output;

            // The AFI code is the whole byte at index 0x00. Its enable flag is bit 3 of index
            // 0x02, which sits next to the output flag at bit 4.
            AFIFilterParameters = new AFIFilterParameter
            {
                Code = deviceRegisters[0x00],
                Enabled = (deviceRegisters[0x02] & 0b0000_1000) == 0b0000_1000
            };
        }
    }

    public class AFIFilterParameter
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// Value between 0 and 255.
        /// </summary>
        public int Code { get; set; }
    }

    public class OutputParameter
    {
        public bool Enabled { get; set; }

        public OutputModeEnum OutputMode { get; set; }

        /// <summary>
        /// Value between 0 and 65535 ms.
        /// </summary>
        public int PulseTimeMs { get; set; }
    }

    public class TriggerParameter
    {
        public bool Enabled { get; set; }

        public TriggerModeEnum TriggerMode { get; set; }

        /// <summary>
        /// Value between 0 e 65535 ms.
        /// </summary>
        public int TriggerTimeMs { get; set; }
    }
}
