/*
 * Holds the enabled transponder types and the two multi-transponder flags, and rebuilds them from
 * a register array. The array constructor turns each set bit of indexes 3 and 4 into one type.
 * These are the same bits that ConfigurationParameter.GetRegistersDevice sets when it walks the
 * type list. The parameterless constructor gives an empty list and both flags false.
 */
using System.Collections.Generic;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public class TransponderParameter
    {
        public List<TrasponderTypeEnum> TrasponderTypes { get; set; }

        public TransponderParameter()
        {
            this.TrasponderTypes = new List<TrasponderTypeEnum>();
            this.MultiTransponderMode = new MultiTransponderMode();
        }

        public MultiTransponderMode MultiTransponderMode { get; set; }

        /// <summary>
        /// The array needs at least five entries. Types are added in bit order, first bits 1, 2, 4,
        /// 5, 6 and 7 of index 3, then bits 0 to 4 of index 4, so no type appears twice. Bits 0 and
        /// 3 of index 3 and bits 5 to 7 of index 4 are ignored. For example, index 3 = 0b0001_0010
        /// gives NXPICode1 and then NXPICodeSli.
        /// </summary>
        public TransponderParameter(byte[] deviceRegisters)
        {
            this.TrasponderTypes = new List<TrasponderTypeEnum>();
            TrasponderTypes.Clear();
            if ((deviceRegisters[3] & 0b0000_0010) == 0b0000_0010)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.NXPICode1);
            }
            if ((deviceRegisters[3] & 0b0000_0100) == 0b0000_0100)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.STMLRI512);
            }
            if ((deviceRegisters[3] & 0b0001_0000) == 0b0001_0000)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.NXPICodeSli);
            }
            if ((deviceRegisters[3] & 0b0010_0000) == 0b0010_0000)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.Infineon);
            }
            if ((deviceRegisters[3] & 0b0100_0000) == 0b0100_0000)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.EM4135);
            }
            if ((deviceRegisters[3] & 0b1000_0000) == 0b1000_0000)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.TagItHFI);
            }
            if ((deviceRegisters[4] & 0b0000_0001) == 0b0000_0001)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.NXPICodeSlix);
            }
            if ((deviceRegisters[4] & 0b0000_0010) == 0b0000_0010)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.NXPICodeSlix2);
            }
            if ((deviceRegisters[4] & 0b0000_0100) == 0b0000_0100)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.FujitsuMB89R118C);
            }
            if ((deviceRegisters[4] & 0b0000_1000) == 0b0000_1000)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.NXPMIFAREClassic);
            }
            if ((deviceRegisters[4] & 0b0001_0000) == 0b0001_0000)
            {
                TrasponderTypes.Add(TrasponderTypeEnum.NXPNtag);
            }

            // Bit 0 of index 2 sets SerialNumberTrasmitted and bit 1 sets ModeActive.
            this.MultiTransponderMode = new MultiTransponderMode
            {
                SerialNumberTrasmitted = (deviceRegisters[2] & 0b0000_0001) == 0b0000_0001,
                ModeActive = (deviceRegisters[2] & 0b0000_0010) == 0b0000_0010
            };
        }
    }

    /// <summary>
    /// MultiTrasponderModeCorrectlyConfigured rejects ModeActive when SerialNumberTrasmitted is
    /// false.
    /// </summary>
    public class MultiTransponderMode
    {
        public bool ModeActive { get; set; }
        public bool SerialNumberTrasmitted { get; set; }
    }
}
