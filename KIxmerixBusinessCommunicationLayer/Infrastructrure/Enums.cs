using KIxmerixBusinessCommunicationLayer.Helper;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{

    /// <summary>
    /// Enum used to manage the operation modes
    /// </summary>
    public enum OperationModeEnum
    {
        [ConfigurationValue("OPERATIONMODE_WRITE", "0")]
        Write = 0x0,
        [ConfigurationValue("OPERATIONMODE_READ", "1")]
        Read = 0x1,
        [ConfigurationValue("OPERATIONMODE_MULTIPLE_READ", "2")]
        MultipleRead = 0x2,
    };

    /// <summary>
    /// Enum used to manage the trigger modes
    /// </summary>
    public enum TriggerModeEnum
    {
        [ConfigurationValue("TRIGGERMODE_READ_WHILE_HIGH_LEVEL_ON_TRIGGER", "0")]
        ReadWhileHighLeveOnTrigger = 0x00,
        [ConfigurationValue("TRIGGERMODE_READ_FOR_TIME_AFTER_POSITIVE_SLOPE", "1")]
        ReadForTimeAfterPositiveSlope = 0x01,
        [ConfigurationValue("TRIGGERMODE_READ_FOR_TIME_AFTER_POSITIVE_SLOPE_TIME_COUNT_AFTER_NEGATIVE", "2")]
        ReadForTimeAfterPositiveSlopeTimeCountAfterNegative = 0x02,
        [ConfigurationValue("TRIGGERMODE_READ_IN_MULTITRASPONDER_MODE", "3")]
        ReadInMultitrasponderMode = 0x03
    };

    /// <summary>
    /// Enum used to manage the amount of data read from the tag
    /// </summary>
    public enum AmountOfDataEnum
    {
        [ConfigurationValue("FURTHER_DATA_AFTER_REQUEST", "0")]
        FurtherDataAfterRequest = 0x00,
        /// <summary>
        /// The second attribute string is the value in hex without the prefix: 0x40 carries "40".
        /// </summary>
        [ConfigurationValue("FURTHER_DATA_AUTOMATICALLY", "40")]
        FurtherDataAutomatically = 0x40
    };

    /// <summary>
    /// Enum used to manage the output modes
    /// </summary>
    public enum OutputModeEnum
    {
        [ConfigurationValue("OUTPUT_MODE_LOW_LEVEL_GOOD_READ", "0")]
        LowLevelGoodRead = 0x00,
        [ConfigurationValue("OUTPUT_MODE_LOW_LEVEL_NO_READ", "8")]
        LowLevelNoRead = 0x08,
        [ConfigurationValue("OUTPUT_MODE_HIGH_LEVEL_GOOD_READ", "20")]
        HighLevelGoodRead = 0x20,
        /// <summary>
        /// 0x28 is 0x20 | 0x08. High and Low differ by the 0x20 bit, GoodRead and NoRead by the
        /// 0x08 bit.
        /// </summary>
        [ConfigurationValue("OUTPUT_MODE_HIGH_LEVEL_NO_READ", "28")]
        HighLevelNoRead = 0x28
    };


    /// <summary>
    /// Enum used to manage the read modes
    /// </summary>
    public enum ReadModeEnum
    {
        [ConfigurationValue("READ_MODE_PERMANENT_READ", "0")]
        PermanentRead = 0x0,
        [ConfigurationValue("READ_MODE_SINGLE_SHOT", "20")]
        SingleShot = 0x20,

    }

    /// <summary>
    /// Enum used to manage the size of the blocks 
    /// </summary>
    public enum BlockSizeEnum
    {
        /// <summary>
        /// Here the attribute string is the size in bytes, not the enum value: SixteenBytes is 0x40
        /// but carries "16".
        /// </summary>
        [ConfigurationValue("4 bytes", "4")]
        FourBytes = 0x00,
        [ConfigurationValue("8 bytes", "8")]
        EightBytes = 0x20,
        [ConfigurationValue("16 bytes", "16")]
        SixteenBytes = 0x40
    }

    /// <summary>
    /// Enum used to manager the blocks 
    /// </summary>
    public enum WhatToReadEnum
    {
        [ConfigurationValue("NONE", "0")]
        Block = 0x0000,
        /// <summary>
        /// 0x4000 carries "64", so the string cannot be derived from the enum value here either.
        /// </summary>
        [ConfigurationValue("SNR", "64")]
        SerialNumber = 0x4000,
    }

    /// <summary>
    /// Enum used to manage the trasponder type
    /// </summary>
    public enum TrasponderTypeEnum
    {
        /// <summary>
        /// Numbering skips 3; casting 3 to this enum gives a value with no named member.
        /// </summary>
        [ConfigurationValue("NXP ICode 1", "1")]
        NXPICode1 = 1,
        [ConfigurationValue("ST M LRI 512", "2")]
        STMLRI512 = 2,
        [ConfigurationValue("NXP ICode SLI", "4")]
        NXPICodeSli = 4,
        [ConfigurationValue("Infineon", "5")]
        Infineon = 5,
        /// <summary>
        /// EM4135 has no ConfigurationValue, so lookups that go through the attribute will not find
        /// it.
        /// </summary>
        EM4135 = 6,
        [ConfigurationValue("Tag-It HFI", "7")]
        TagItHFI = 7,
        [ConfigurationValue("NXP ICode SLIX", "8")]
        NXPICodeSlix = 8,
        [ConfigurationValue("NXP ICode SLIX 2", "9")]
        NXPICodeSlix2 = 9,
        [ConfigurationValue("Fujitsu MB89R118C", "10")]
        FujitsuMB89R118C = 10,
        [ConfigurationValue("NXP MIFARE Classic", "11")]
        NXPMIFAREClassic = 11,
        [ConfigurationValue("NXP Ntag", "12")]
        NXPNtag = 12
    }
    /// <summary>
    /// Enum used to manage the acknowledgement and error codes
    /// </summary>
    public enum AcknowledgementErrorCodes
    {
        Q0 = 0,
        Q1 = 1,
        Q2 = 2,
        Q4 = 4,
        Q5 = 5,
        /// <summary>
        /// E codes are 100 plus their suffix read as decimal: E10 is 110 and E20 is 120, which
        /// keeps them clear of the Q codes 0 to 5.
        /// </summary>
        E01 = 101,
        E02 = 102,
        E04 = 104,
        E08 = 108,
        E10 = 110,
        E20 = 120
    }


}
