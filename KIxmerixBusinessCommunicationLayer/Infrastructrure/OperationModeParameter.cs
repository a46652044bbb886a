/*
 * Holds the read, write and operation mode settings and rebuilds them from a register array. Each
 * enum is cast from masked bits that stay in place and are not shifted. For example, BlockSize can
 * only be 0 or 0x20. The parameterless constructor creates empty read and write parameters and
 * leaves every enum at zero.
 */
using System;
using System.Collections.Generic;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public class OperationModeParameter
    {
        public OperationModeEnum OperationMode { get; set; }

        public BlockSizeEnum BlockSize { get; set; }

        public bool WriteForwardActivated { get; set; }

        public ReadParameter ReadParameters { get; set; }

        public WriteParameter WriteParameters { get; set; }

        public AmountOfDataEnum AmountOfData { get; set; }

        public OperationModeParameter()
        {
            WriteParameters = new WriteParameter();
            ReadParameters = new ReadParameter();
        }

        /// <summary>
        /// Index 0x0F is read whatever the length, so the array needs at least sixteen entries.
        /// </summary>
        public OperationModeParameter(byte[] deviceRegisters)
        {
            var writeParameter = new List<byte>();
            writeParameter.Clear();

            // Every byte from index 0x10 onward becomes the write value. A 255-byte array gives
            // 239 bytes here, trailing zeros included.
            if (deviceRegisters.Length > 0x0F)
            {
                writeParameter.AddRange(deviceRegisters[0x10..]);
            }

            OperationMode = (OperationModeEnum)(deviceRegisters[1] & 0b0000_0011);
            AmountOfData = (AmountOfDataEnum)(deviceRegisters[2] & 0b0100_0000);
            BlockSize = (BlockSizeEnum)(deviceRegisters[2] & 0b0010_0000);

            var readParameter = new ReadParameter();

            // The start address is zero when index 0x0A holds 0x40 or index 0x0B is zero.
            // Otherwise it is (index 0x0A << 8) | index 0x0B. For example, 0x00 and 0x05 give 5.
            readParameter.StartAddress = deviceRegisters[0x0A] != 0x40 && deviceRegisters[0x0B] != 0x00 ?
                BitConverter.ToInt32(new byte[] { deviceRegisters[0x0B], deviceRegisters[0x0A], 0x00, 0x00 }, 0x00) : 0x00;

            readParameter.BlocksToRead = deviceRegisters[0x0C];
            // Only bit 14 of the 16-bit value is kept, which is bit 6 of index 0x0A, so the result
            // is 0 or 0x4000.
            readParameter.WhatToRead = (WhatToReadEnum)(BitConverter.ToInt32(new byte[] { deviceRegisters[0x0B], deviceRegisters[0x0A], 0x00, 0x00 }, 0x00) & 0b0100_0000_0000_0000);
            readParameter.ReadMode = (ReadModeEnum)(deviceRegisters[0x01] & 0b0010_0000);
            
            ReadParameters = readParameter;

            // Index 0x0D is shifted left four bits and ORed with index 0x0E, then cut to one byte.
            // For example, 0x01 and 0x02 give 0x12, which is 18.
            WriteParameters = new WriteParameter { StartAddress = (byte)(deviceRegisters[0x0D] << 4 | deviceRegisters[0x0E]), BlocksToWrite = deviceRegisters[0x0F], Value = writeParameter };
            
            WriteForwardActivated = (deviceRegisters[1] & 0b0100_0000) == 0b0100_0000;
        }
    }

    public class WriteParameter
    {
        /// <summary>
        /// Value 0 to 127.
        /// </summary>
        public int StartAddress { get; set; }

        /// <summary>
        /// Value 1 to 16.
        /// </summary>
        public int BlocksToWrite { get; set; }

        public List<byte> Value { get; set; } = new List<byte>();
    }

    public class ReadParameter
    {
        /// <summary>
        /// Value 0 to 127.
        /// </summary>
        public int StartAddress { get; set; }

        /// <summary>
        /// Value 1 to 128.
        /// </summary>
        public int BlocksToRead { get; set; }

        public WhatToReadEnum WhatToRead { get; set; }

        public ReadModeEnum ReadMode { get; set; }
    }
}
