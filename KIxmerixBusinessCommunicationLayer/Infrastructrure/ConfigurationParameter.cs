using System;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public partial class ConfigurationParameter
    {
        /// <summary>
        /// Set by both constructors, including through the this() chain of the Dictionary
        /// constructor, so they are non-null after construction unless a caller assigns null.
        /// </summary>
        public TransponderParameter TransponderParameters { get; set; }
        
        public OperationModeParameter OperationModeParameters { get; set; }

        public DeviceControlParameter DeviceControlParameters { get; set; }

        /// <summary>
        /// Used to return the default device values.
        /// These default values are used to reset the device to the factory configuration.
        /// </summary>
        /// <returns>An array containing the default values of all registers of the device, can have a maximum of 255 positions according to the protocol.</returns>
        public static byte[] DefaultValues()
        {
            // Same 255-byte length as GetRegistersDevice. Indices 0 to 15 follow the layout that
            // GetRegistersDevice writes, and the remaining 239 bytes stay zero.
            byte[] responseValue = new byte[255];

            for (int i = 0; i < responseValue.Length; i++)
            {
                responseValue[i] = 0;
            }

            responseValue[0] = 0b0000_0000;
            responseValue[1] = 0b0111_0001;
            responseValue[2] = 0b0101_0000;
            responseValue[3] = 0b0001_0010;
            responseValue[4] = 0b0000_0000;
            responseValue[5] = 0b0010_0000;
            responseValue[6] = 0b0000_0000;
            responseValue[7] = 0b0000_0000;
            responseValue[8] = 0b0000_0001;
            responseValue[9] = 0b0010_1100;
            responseValue[10] = 0b0000_0000;
            responseValue[11] = 0b0000_0000;
            responseValue[12] = 0b0000_0001;
            responseValue[13] = 0b0000_0000;
            responseValue[14] = 0b0000_0101;
            responseValue[15] = 0b0000_0001;

            return responseValue;
        }

        /// <summary>
        /// Also runs first for the Dictionary constructor, which is why that constructor has its
        /// parameter objects too.
        /// </summary>
        public ConfigurationParameter()
        {
            DeviceControlParameters = new DeviceControlParameter();
            OperationModeParameters = new OperationModeParameter();
            TransponderParameters = new TransponderParameter();
        }

        /// <summary>
        /// All three objects read from the same register array, each taking its own fields from it.
        /// </summary>
        public ConfigurationParameter(byte[] deviceRegisters)
        {
            DeviceControlParameters = new DeviceControlParameter(deviceRegisters);
            OperationModeParameters = new OperationModeParameter(deviceRegisters);
            TransponderParameters = new TransponderParameter(deviceRegisters);
        }

        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string MultiTrasponderMode_Error1 = "Error_MultiTrasponderMode_SerialNumberTrasmitted";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string MultiTrasponderMode_Error2 = "Error_MultiTrasponderMode_OperationMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string MultiTrasponderMode_Error3 = "Error_MultiTrasponderMode_WriteForwardActivated";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string MultiTrasponderMode_Error4 = "Error_MultiTrasponderMode_TriggerMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string MultiTrasponderMode_Error5 = "Error_MultiTrasponderMode_TriggerModeRead";

        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string WriteForwardMode_Error1 = "Error_WriteForwardMode_MultiTransponderActive";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string WriteForwardMode_Error2 = "Error_WriteForwardMode_OperationMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string WriteForwardMode_Error3 = "Error_WriteForwardMode_ReadMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string WriteForwardMode_Error4 = "Error_WriteForwardMode_TriggerEnabled";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string WriteForwardMode_Error5 = "Error_WriteForwardMode_TriggerMode";

        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string PermanentReadMode_Error1 = "Error_PermanentReadMode_MultiTransponderActive_And_SerialNumberTrasmitted";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string PermanentReadMode_Error2 = "Error_PermanentReadMode_MultiTransponderActive_And_NotReadInMultitrasponderMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string PermanentReadMode_Error3 = "Error_PermanentReadMode_MultiTransponderModeNotActive_And_ReadInMultitrasponderMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string PermanentReadMode_Error4 = "Error_PermanentReadMode_OperationMode";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string PermanentReadMode_Error5 = "Error_PermanentReadMode_WriteForwardActivated";
        /// <summary>
        /// Constant used to manage error errors.
        /// </summary>
        public const string PermanentReadMode_Error6 = "Error_PermanentReadMode_TriggerEnabled";

        /// <summary>
        /// Method used to obtain the value of the registers of the entire device.
        /// </summary>
        /// <returns>An array of bytes containing the values of each device register.</returns>
        public byte[] GetRegistersDevice()
        {
            // Bytes start at zero and are only ORed into or assigned, so each flag below can set
            // bits but never clears one.
            byte[] responseValue = new byte[255];

            // The enum values ORed in below (operation mode, read mode, block size, amount of
            // data, trigger mode, output mode) must already sit at their bit positions. A value
            // overlapping another field's bits corrupts that field, and bits above 7 are lost in
            // the byte cast.
            for (int i = 0; i < responseValue.Length; i++)
            {
                responseValue[i] = 0;
            }

            //Register 0x10 (AFI)
            //Bit 8-15 AFI Filter
            responseValue[0] = (byte)(responseValue[0] | DeviceControlParameters.AFIFilterParameters.Code);

            //Register 0x11 (Operation)
            //Bit 3 Operation Mode
            responseValue[1] = (byte)(responseValue[1] | (int)OperationModeParameters.OperationMode);

            //Bit 5 Trigger Enable
            if (DeviceControlParameters.TriggerParameters.Enabled)
            {
                responseValue[1] = (byte)(responseValue[1] | 0b0001_0000);
            }

            //Bit 6 Read Mode
            responseValue[1] = (byte)(responseValue[1] | (int)OperationModeParameters.ReadParameters.ReadMode);

            //Bit 7 Write Forward Activitated
            if (OperationModeParameters.WriteForwardActivated)
            {
                responseValue[1] = (byte)(responseValue[1] | 0b0100_0000);
            }

            //Register 0x12 (Option)
            //Bit 0&1 Multitransponder Mode
            if(TransponderParameters.MultiTransponderMode.SerialNumberTrasmitted)
            {
                responseValue[2] = (byte)(responseValue[2] | 0b0000_0001);
            }

            if (TransponderParameters.MultiTransponderMode.ModeActive)
            {
                responseValue[2] = (byte)(responseValue[2] | 0b0000_0010);
            }

            //Bit 3 AFI Active
            if (DeviceControlParameters.AFIFilterParameters.Enabled)
            {
                responseValue[2] = (byte)(responseValue[2] | 0b000_1000);
            }

            //Bit 4 Output Active
            if (DeviceControlParameters.OutputParameters.Enabled)
            {
                responseValue[2] = (byte)(responseValue[2] | 0b0001_0000);
            }

            //Bit 5 Block Size
            responseValue[2] = (byte)(responseValue[2] | (int)OperationModeParameters.BlockSize);

            //Bit 6 Amount of Data
            responseValue[2] = (byte)(responseValue[2] | (int)OperationModeParameters.AmountOfData);

            //Register 0x13 and 0x14
            //Bit 0 - 15
            foreach (TrasponderTypeEnum item in TransponderParameters.TrasponderTypes)
            {
                // Each entry is compared with every type, so repeated entries are harmless and a
                // type with no branch here sets no bit. Index 3 holds mask bits 0-7 and index 4
                // holds bits 8-15.
                if (item == TrasponderTypeEnum.NXPICode1)
                {
                    //Bit 1 NXP ICode1
                    responseValue[3] = (byte)(responseValue[3] | 0b0000_0010);
                }
                if (item == TrasponderTypeEnum.STMLRI512)
                {
                    //Bit 2 ST M24LRI512
                    responseValue[3] = (byte)(responseValue[3] | 0b0000_0100);
                }
                if (item == TrasponderTypeEnum.NXPICodeSli)
                {
                    //Bit 4 NXP ICode SLI
                    responseValue[3] = (byte)(responseValue[3] | 0b0001_0000);
                }
                if (item == TrasponderTypeEnum.Infineon)
                {
                    //Bit 5 Infineon my-d move
                    responseValue[3] = (byte)(responseValue[3] | 0b0010_0000);
                }
                if (item == TrasponderTypeEnum.EM4135)
                {
                    //Bit 6 EM 4135
                    responseValue[3] = (byte)(responseValue[3] | 0b0100_0000);
                }
                if (item == TrasponderTypeEnum.TagItHFI)
                {
                    //Bit 7 TAG_it_HFI
                    responseValue[3] = (byte)(responseValue[3] | 0b1000_0000);
                }
                if (item == TrasponderTypeEnum.NXPICodeSlix)
                {
                    //Bit 8 NXP Icode SLIX
                    responseValue[4] = (byte)(responseValue[4] | 0b0000_0001);
                }
                if (item == TrasponderTypeEnum.NXPICodeSlix2)
                {
                    //Bit 9 NXP Icode SLIX2
                    responseValue[4] = (byte)(responseValue[4] | 0b0000_0010);
                }
                if (item == TrasponderTypeEnum.FujitsuMB89R118C)
                {
                    //Bit 10 Fujitsu MB89R118C
                    responseValue[4] = (byte)(responseValue[4] | 0b0000_0100);
                }
                if (item == TrasponderTypeEnum.NXPMIFAREClassic)
                {
                    //Bit 11 NXP Mifare Classic
                    responseValue[4] = (byte)(responseValue[4] | 0b0000_1000);
                }
                if (item == TrasponderTypeEnum.NXPNtag)
                {
                    //Bit 12 NXP Ntag
                    responseValue[4] = (byte)(responseValue[4] | 0b0001_0000);
                }
            }

            //Register 0x15 (Trigger)
            //Bit 0 e 1 Trigger Mode
            responseValue[5] = (byte)(responseValue[5] | (int)DeviceControlParameters.TriggerParameters.TriggerMode);

            //Bit 3 - 5 Output mode
            responseValue[5] = (byte)(responseValue[5] | (int)DeviceControlParameters.OutputParameters.OutputMode);

            //Register 0x16 e 0x17 
            //Bit 8-15 Time of Trigger (Trigger)
            responseValue[6] = (byte)((DeviceControlParameters.TriggerParameters.TriggerTimeMs & 0xFF00) >> 8);
            //Bit 0-7 Time of Trigger (Trigger)
            responseValue[7] = (byte)(DeviceControlParameters.TriggerParameters.TriggerTimeMs & 0x00FF);

            //Register 0x18 e 0x19
            //Bit 8-15 Time of Trigger (Output)
            responseValue[8] = (byte)((DeviceControlParameters.OutputParameters.PulseTimeMs & 0xFF00) >> 8);
            //Bit 0-7 Time of Trigger (Output)
            responseValue[9] = (byte)(DeviceControlParameters.OutputParameters.PulseTimeMs & 0x00FF);

            //Register 0x1A
            if (OperationModeParameters.ReadParameters.WhatToRead == WhatToReadEnum.Block)
            {
                //Bits 8 e 9 Read Mode
                //Bits 2 - 7 Start Address
                responseValue[10] = (byte)((OperationModeParameters.ReadParameters.StartAddress & 0xFF00) >> 8);

                //Register 0x1B
                //Bit 0 a 3 Start Address
                responseValue[11] = (byte)(OperationModeParameters.ReadParameters.StartAddress & 0x00FF);

                //Register 0x1C
                //Bit 0 a 3 Blocks to Read
                responseValue[12] = (byte)OperationModeParameters.ReadParameters.BlocksToRead;
            }
            //Register 0x1C (Serial Number Configurations)
            if (OperationModeParameters.ReadParameters.WhatToRead == WhatToReadEnum.SerialNumber)
            {
                //Bit 6 Serial Number Module
                responseValue[10] = 0b0100_0000;

                //Bit 0-8 Serial Number Total Bit
                responseValue[11] = 0b0000_0000;

                //Bit 0-4 Serial Number Offset
                responseValue[12] = 0b0000_0000;
            }

            //Register 0x1C and 0x1D
            //Bit 4 - 7 Start Address for Write Operation
            responseValue[13] = (byte)((OperationModeParameters.WriteParameters.StartAddress & 0xFF00) >> 8);

            //Register 0x1D
            //Bit 0 - 3 Start Address for Write Operation
            responseValue[14] = (byte)(OperationModeParameters.WriteParameters.StartAddress & 0x00FF);

            //Register 0x1E
            //Bit 0 - 3 Blocks to Write
            responseValue[15] = (byte)OperationModeParameters.WriteParameters.BlocksToWrite;

            //Register 0x1F - 0x29
            //Bit 0 - 7 Write Value
            if (OperationModeParameters.WriteParameters.Value != null)
            {
                // Write data fills from index 16, right after the fixed register bytes. A shorter
                // Value leaves the rest zero.
                int i = 16;
                foreach (byte b in OperationModeParameters.WriteParameters.Value)
                {
                    responseValue[i] = b;
                    i++;
                    // The check runs after each write, so indices 16 to 0x57 (87) are filled. That
                    // allows at most 72 bytes of Value, and any extra bytes are ignored.
                    if (i > 0x57)
                    {
                        break;
                    }
                }
            }

            // Two-byte fields above are stored high byte first and masked to 16 bits, e.g. a time
            // of 1000 becomes 0x03, 0xE8. If WhatToRead is neither Block nor SerialNumber, indices
            // 10 to 12 stay zero.
            return responseValue;
        }

        /// <summary>
        /// Method used to check whether the device settings are correct without conflicting values.
        /// </summary>
        /// <returns>Returns a string containing a constant linked to the incorrectly configured parameters. If all settings are correct the result is a string.Empty.</returns>
        public string CorrectlyConfigured()
        {
            // Checks run in a fixed order and only the first failure is reported, so a
            // multi-transponder error hides any write-forward or permanent-read error.
            string response = MultiTrasponderModeCorrectlyConfigured();
            if(response != string.Empty)
                return response;

            response = WriteForwardModeCorrectlyConfigured();
            if(response != string.Empty)
                return response;

            response = PermanentReadModeCorrectlyConfigured();
            if(response != string.Empty)
                return response;

            // Empty only when all three mode checks pass.
            return string.Empty;
        }

        /// <summary>
        /// Method used to check that the multitrasponder settings are correctly set.
        /// When the multitransponder mode is active, the following parameters must have the following values.
        ///     1) Transmit Serial Number = Enabled
        ///     2) Operation Mode = Single Shot Read
        ///     3) Write Forward Activitated = Disable
        ///     4) Trigger Mode = Read in multitransponder Mode
        /// </summary>
        /// <returns>Returns a string containing a constant linked to the incorrectly configured parameters. If all settings are correct the result is a string.Empty.</returns>
        public string MultiTrasponderModeCorrectlyConfigured()
        {
            // Nothing is checked unless multi-transponder mode is active; otherwise the result is
            // always empty.
            if (TransponderParameters.MultiTransponderMode.ModeActive)
            {
                if (!TransponderParameters.MultiTransponderMode.SerialNumberTrasmitted)
                {
                    return MultiTrasponderMode_Error1;
                }
                // Requires exactly OperationModeEnum.Read, so any other mode fails.
                if (OperationModeParameters.OperationMode != OperationModeEnum.Read)
                {
                    return MultiTrasponderMode_Error2;
                }
                if (OperationModeParameters.WriteForwardActivated)
                {
                    return MultiTrasponderMode_Error3;
                }
                // Only ReadInMultitrasponderMode passes here.
                if (DeviceControlParameters.TriggerParameters.TriggerMode != TriggerModeEnum.ReadInMultitrasponderMode)
                {
                    return MultiTrasponderMode_Error4;
                }
                if (DeviceControlParameters.TriggerParameters.TriggerMode == TriggerModeEnum.ReadWhileHighLeveOnTrigger)
                {
                    return MultiTrasponderMode_Error5;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Method used to check that write forward mode settings are correctly set.
        /// When write forward mode is active, the following parameters must have the following values.
        ///     1) Multitrasponder mode active = Disabled
        ///     2) Operation Mode = Single Shot Read
        ///     3) ReadMode = Single Shot
        ///     4) Trigger = Enable
        ///     5) TriggerMode <> ReadInMultitrasponderMode     
        /// </summary>
        /// <returns>Returns a string containing a constant linked to the incorrectly configured parameters. If all settings are correct the result is a string.Empty.</returns>
        public string WriteForwardModeCorrectlyConfigured()
        {
            // Nothing is checked unless write forward is activated.
            if (OperationModeParameters.WriteForwardActivated)
            {
                if (TransponderParameters.MultiTransponderMode.ModeActive)
                {
                    return WriteForwardMode_Error1;
                }
                // Only MultipleRead is rejected here; any other OperationMode passes.
                if (OperationModeParameters.OperationMode == OperationModeEnum.MultipleRead)
                {
                    return WriteForwardMode_Error2;
                }
                // Requiring SingleShot means a configuration cannot pass both this check and the
                // permanent-read rules while write forward is on.
                if (OperationModeParameters.ReadParameters.ReadMode != ReadModeEnum.SingleShot)
                {
                    return WriteForwardMode_Error3;
                }
                if (!DeviceControlParameters.TriggerParameters.Enabled)
                {
                    return WriteForwardMode_Error4;
                }
                if (DeviceControlParameters.TriggerParameters.TriggerMode == TriggerModeEnum.ReadInMultitrasponderMode)
                {
                    return WriteForwardMode_Error5;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Method used to check that permanent read mode settings are correctly set.
        /// When permanent read mode is active, the following parameters must have the following values.
        ///     1) Multitrasponder mode active = True, then = Serial Number Trasmitted = True
        ///     2) Multitrasponder mode active = True, then = TriggerMode = ReadInMultitrasponderMode
        ///     3) Multitrasponder mode active = False, then = TriggerMode <> ReadInMultitrasponderMode  
        ///     4) Operation Mode = Single Shot Read
        ///     5) Write Forward Activitated = Disable   
        ///     6) Trigger Enabled = Disable
        /// </summary>
        /// <returns>Returns a string containing a constant linked to the incorrectly configured parameters. If all settings are correct the result is a string.Empty.</returns>
        public string PermanentReadModeCorrectlyConfigured()
        {
            // These rules apply only when ReadMode is PermanentRead.
            if (OperationModeParameters.ReadParameters.ReadMode == ReadModeEnum.PermanentRead)
            {
                if (TransponderParameters.MultiTransponderMode.ModeActive && !TransponderParameters.MultiTransponderMode.SerialNumberTrasmitted)
                {
                    return PermanentReadMode_Error1;
                }
                // Together with the next check, this ties TriggerMode ReadInMultitrasponderMode to
                // multi-transponder mode: it is required when the mode is active and forbidden
                // when it is not.
                if (TransponderParameters.MultiTransponderMode.ModeActive && DeviceControlParameters.TriggerParameters.TriggerMode != TriggerModeEnum.ReadInMultitrasponderMode)
                {
                    return PermanentReadMode_Error2;
                }
                if (!TransponderParameters.MultiTransponderMode.ModeActive && DeviceControlParameters.TriggerParameters.TriggerMode == TriggerModeEnum.ReadInMultitrasponderMode)
                {
                    return PermanentReadMode_Error3;
                }
                if (OperationModeParameters.OperationMode != OperationModeEnum.Read)
                {
                    return PermanentReadMode_Error4;
                }
                if (OperationModeParameters.WriteForwardActivated)
                {
                    return PermanentReadMode_Error5;
                }
                // Permanent read requires the trigger to be disabled, the opposite of write
                // forward, which requires it enabled.
                if (DeviceControlParameters.TriggerParameters.Enabled)
                {
                    return PermanentReadMode_Error6;
                }
            }
            return string.Empty;
        }
    }
}
