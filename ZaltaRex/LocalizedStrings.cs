/*
 * Holds the user-interface text as observable string properties and refills them from the compiled
 * string resources for the active UI culture. Each private field marked [ObservableProperty]
 * becomes a public property generated by the CommunityToolkit source generator, which raises
 * PropertyChanged when its value changes, so bound views pick up new text. Update reads every key
 * through the shared static ResourceManager and assigns it to the matching property. SetCulture
 * switches the current thread's cultures first and then calls Update, so the order is culture
 * first, then reload. Nothing in this class gives the properties a value until Update has run, so
 * before that they read as null.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Resources;

namespace ZaltaRex
{
    public partial class LocalizedStrings : ObservableObject
    {
        // Static resource manager for the string resources.
        // IMPORTANT => The path to the .resx file must be right!
        private static readonly ResourceManager ResourceManager = new ResourceManager("ZaltaRex.Resources.Strings", typeof(LocalizedStrings).Assembly);

        // Backing fields of the observable properties; the generated properties raise change notifications.
        #region variables

        [ObservableProperty]
        private string _softwareVersion;
        /// <summary>
        /// The generator derives each property name by dropping the leading underscore and
        /// capitalising the next letter, so _language becomes Language. Renaming a field therefore
        /// renames the public property that views bind to and that Update assigns.
        /// </summary>
        [ObservableProperty]
        private string _language;
        [ObservableProperty]
        private string _ixmerixConfigTool;
        [ObservableProperty]
        private string _configure;
        [ObservableProperty]
        private string _configureRFM;
        [ObservableProperty]
        private string _initialise;
        /// <summary>
        /// _rFReadWrite yields RFReadWrite, because only the first letter after the underscore is
        /// raised to upper case and the rest of the name is kept as written.
        /// </summary>
        [ObservableProperty]
        private string _rFReadWrite;
        [ObservableProperty]
        private string _readFromFile;
        [ObservableProperty]
        private string _writeToFile;
        [ObservableProperty]
        private string _readFromDevice;
        [ObservableProperty]
        private string _writeToDevice;
        [ObservableProperty]
        private string _configurationWindow;
        [ObservableProperty]
        private string _portNumber;
        /// <summary>
        /// The property is named BaudRate, but Update fills it from the resource key
        /// TransmissionSpeed. Property names and keys need not agree, and the mapping between them
        /// exists only in Update.
        /// </summary>
        [ObservableProperty]
        private string _baudRate;
        [ObservableProperty]
        private string _timeout;
        /// <summary>
        /// _ms yields the property Ms, which Update loads from the lowercase key ms.
        /// </summary>
        [ObservableProperty]
        private string _ms;
        [ObservableProperty]
        private string _dataBits;
        [ObservableProperty]
        private string _stop;
        [ObservableProperty]
        private string _stopBits;
        /// <summary>
        /// _Parity already has a capital after the underscore, so the generated property is still
        /// Parity, just as a lowercase-styled field would produce.
        /// </summary>
        [ObservableProperty]
        private string _Parity;
        [ObservableProperty]
        private string _bit;
        [ObservableProperty]
        private string _none;
        [ObservableProperty]
        private string _odd;
        [ObservableProperty]
        private string _even;
        [ObservableProperty]
        private string _ok;
        [ObservableProperty]
        private string _cancel;
        [ObservableProperty]
        private string _yes;
        [ObservableProperty]
        private string _no;
        /// <summary>
        /// Every field here holds a string read from the resource file, not a setting value such as
        /// a port number or a baud rate.
        /// </summary>
        [ObservableProperty]
        private string _changesMessage;

        /// <summary>
        /// Each field from here on needs a matching assignment in Update; without one its property
        /// stays null and any bound text shows empty.
        /// </summary>
        [ObservableProperty]
        private string _transponder;
        [ObservableProperty]
        private string _deviceControl;
        [ObservableProperty]
        private string _operationMode;
        [ObservableProperty]
        private string _typeNumber;
        [ObservableProperty]
        private string _bytesNumber;
        [ObservableProperty]
        private string _startBlock;
        [ObservableProperty]
        private string _startReadingBlock;
        [ObservableProperty]
        private string _startWritingBlock;
        [ObservableProperty]
        private string _blocksNumber;
        [ObservableProperty]
        private string _transponderType;
        [ObservableProperty]
        private string _multiTransMode;
        /// <summary>
        /// Active, NotActive and Inactive are three separate properties, each loaded from its own
        /// key of the same name.
        /// </summary>
        [ObservableProperty]
        private string _active;
        [ObservableProperty]
        private string _notActive;
        [ObservableProperty]
        private string _mode;
        [ObservableProperty]
        private string _serialNumber;
        [ObservableProperty]
        private string _transmission;
        [ObservableProperty]
        private string _noTransmission;
        [ObservableProperty]
        private string _write;
        [ObservableProperty]
        private string _read;
        [ObservableProperty]
        private string _multipleRead;
        [ObservableProperty]
        private string _blockSize;
        /// <summary>
        /// _fourByte and _eightByte become FourByte and EightByte; Update loads them from the keys
        /// 4Byte and 8Byte, which could not be C# identifiers because a name cannot start with a
        /// digit.
        /// </summary>
        [ObservableProperty]
        private string _fourByte;
        [ObservableProperty]
        private string _eightByte;
        [ObservableProperty]
        private string _writeForward;
        [ObservableProperty]
        private string _inactive; 
        [ObservableProperty]
        private string _startAddress;
        [ObservableProperty]
        private string _numBlocksToWrite; 
        [ObservableProperty]
        private string _numBlocksToRead;
        [ObservableProperty]
        private string _readMode;
        [ObservableProperty]
        private string _block;
        [ObservableProperty]
        private string _permanentRead;
        [ObservableProperty]
        private string _singleShot;
        [ObservableProperty]
        private string _amountData;
        [ObservableProperty]
        private string _automaticallySend;
        [ObservableProperty]
        private string _afterRequestSend;
        [ObservableProperty]
        private string _trigger;
        [ObservableProperty]
        private string _enabled;
        [ObservableProperty]
        private string _readWhileHighLevelOnTrigger;
        [ObservableProperty]
        private string _readForTimeAfterPositiveSlope;
        [ObservableProperty]
        private string _readForTimeAfterPositiveSlopeTimeCountAfterNegative;
        [ObservableProperty]
        private string _readInMultitrasponderMode;
        [ObservableProperty]
        private string _triggerTime;
        [ObservableProperty]
        private string _highLevelGoodRead;
        [ObservableProperty]
        private string _lowLevelGoodRead;
        [ObservableProperty]
        private string _lowLevelNoRead;
        [ObservableProperty]
        private string _highLevelNoRead;
        [ObservableProperty]
        private string _pulseTime;
        [ObservableProperty]
        private string _filter;
        [ObservableProperty]
        private string _code;
        [ObservableProperty]
        private string _output;

        /// <summary>
        /// Block1 to Block9 and Byte1 to Byte8 are separate properties rather than a collection, so
        /// each one has its own binding path and its own line in Update.
        /// </summary>
        [ObservableProperty]
        private string _block1;
        [ObservableProperty]
        private string _block2;
        [ObservableProperty]
        private string _block3;
        [ObservableProperty]
        private string _block4;
        [ObservableProperty]
        private string _block5;
        [ObservableProperty]
        private string _block6;
        [ObservableProperty]
        private string _block7;
        [ObservableProperty]
        private string _block8;
        [ObservableProperty]
        private string _block9;
        [ObservableProperty]
        private string _byte1;
        [ObservableProperty]
        private string _byte2;
        [ObservableProperty]
        private string _byte3;
        [ObservableProperty]
        private string _byte4;
        [ObservableProperty]
        private string _byte5;
        [ObservableProperty]
        private string _byte6;
        [ObservableProperty]
        private string _byte7;
        [ObservableProperty]
        private string _byte8;
        /// <summary>
        /// IsModified is declared here but assigned near the end of Update, after WriteSnr; the
        /// assignments in Update do not have to follow the order of the declarations.
        /// </summary>
        [ObservableProperty]
        private string _isModified;
        [ObservableProperty]
        private string _sendFirmware;
        [ObservableProperty]
        private string _triggerOn;
        [ObservableProperty]
        private string _triggerOff;
        [ObservableProperty]
        private string _readInventory;
        [ObservableProperty]
        private string _readSerialNr;
        [ObservableProperty]
        private string _sendCommand;
        [ObservableProperty]
        private string _close;
        [ObservableProperty]
        private string _copy;
        [ObservableProperty]
        private string _hex;
        [ObservableProperty]
        private string _character;
        /// <summary>
        /// Q0 to Q5 and E01 to E20 generate properties with exactly these names, and each is loaded
        /// from an identically named key.
        /// </summary>
        [ObservableProperty]
        private string _q0;
        [ObservableProperty]
        private string _q1;
        [ObservableProperty]
        private string _q2;
        [ObservableProperty]
        private string _q4;
        [ObservableProperty]
        private string _q5;
        [ObservableProperty]
        private string _e01;
        [ObservableProperty]
        private string _e02;
        [ObservableProperty]
        private string _e04;
        [ObservableProperty]
        private string _e08;
        [ObservableProperty]
        private string _e10;
        [ObservableProperty]
        private string _e20;
        /// <summary>
        /// _portInit becomes PortInit, which Update fills from the key PortInitialization.
        /// </summary>
        [ObservableProperty]
        private string _portInit;

        [ObservableProperty]
        private string _readSnr;
        [ObservableProperty]
        private string _writeSnr;

        /// <summary>
        /// Connect, Disconnect and Reconnect are the three properties that SetCulture notifies
        /// again after Update, on top of any notification their generated setters raise.
        /// </summary>
        [ObservableProperty]
        private string _connect;
        [ObservableProperty]
        private string _disconnect;
        [ObservableProperty]
        private string _reconnect;

        [ObservableProperty]
        private string _clear;
        [ObservableProperty]
        private string _saved;

        // Error strings
        [ObservableProperty]
        private string _multiTrasponderMode_Error1;
        /// <summary>
        /// The numbered error fields map to descriptive keys in Update; for example,
        /// MultiTrasponderMode_Error2 reads Error_MultiTrasponderMode_OperationMode. The number
        /// alone says nothing about the message, so check Update before reusing one.
        /// </summary>
        [ObservableProperty]
        private string _multiTrasponderMode_Error2;
        [ObservableProperty]
        private string _multiTrasponderMode_Error3;
        [ObservableProperty]
        private string _multiTrasponderMode_Error4;
        [ObservableProperty]
        private string _multiTrasponderMode_Error5;
        [ObservableProperty]
        private string _writeForwardMode_Error1;
        [ObservableProperty]
        private string _writeForwardMode_Error2;
        [ObservableProperty]
        private string _writeForwardMode_Error3;
        [ObservableProperty]
        private string _writeForwardMode_Error4;
        [ObservableProperty]
        private string _writeForwardMode_Error5;
        [ObservableProperty]
        private string _permanentReadMode_Error1;
        [ObservableProperty]
        private string _permanentReadMode_Error2;
        [ObservableProperty]
        private string _permanentReadMode_Error3;
        [ObservableProperty]
        private string _permanentReadMode_Error4;
        [ObservableProperty]
        private string _permanentReadMode_Error5;
        [ObservableProperty]
        private string _permanentReadMode_Error6;
        /// <summary>
        /// Exception_Error1 to Exception_Error7 are loaded from keys named after .NET exception
        /// types, running from UnauthorizedAccessException to the general Exception. Code that
        /// picks a message by exception type depends on this mapping.
        /// </summary>
        [ObservableProperty]
        private string _exception_Error1;
        [ObservableProperty]
        private string _exception_Error2;
        [ObservableProperty]
        private string _exception_Error3;
        [ObservableProperty]
        private string _exception_Error4;
        [ObservableProperty]
        private string _exception_Error5;
        [ObservableProperty]
        private string _exception_Error6;
        [ObservableProperty]
        private string _exception_Error7;
        [ObservableProperty]
        private string _portError;

        /// <summary>
        /// _update_Firmware generates the property Update_Firmware, which is a different member
        /// from the method Update, so the two names do not clash.
        /// </summary>
        [ObservableProperty]
        private string _update_Firmware;

        #endregion // end of variables

        /// <summary>
        /// Update reloads every property from the resource file. ResourceManager.GetString(name)
        /// looks the key up for the thread's CurrentUICulture and falls back through parent
        /// cultures to the neutral resources. If no culture has the key, it returns null, and that
        /// null is assigned without a check. The generated setters compare the old and new values
        /// and raise PropertyChanged only for text that actually changed, so a second call for the
        /// same culture notifies nothing. Any new field needs its own line here.
        /// </summary>
        public void Update()
        {
            // Lookups are case-sensitive by default, so a key that differs from its .resx entry in
            // spelling or case yields null rather than an error.
            SoftwareVersion = ResourceManager.GetString("SoftwareVersion");
            Language = ResourceManager.GetString("Language");
            IxmerixConfigTool = ResourceManager.GetString("IxmerixConfigTool");
            // Configure is filled from the key Configuration, not Configure; the property and the
            // key differ here and in several lines below.
            Configure = ResourceManager.GetString("Configuration");
            ConfigureRFM = ResourceManager.GetString("ConfigureRFM");
            Initialise = ResourceManager.GetString("Initialise");
            RFReadWrite = ResourceManager.GetString("RFReadWrite");
            ReadFromFile = ResourceManager.GetString("ReadFromFile");
            WriteToFile = ResourceManager.GetString("WriteToFile");
            ReadFromDevice = ResourceManager.GetString("ReadFromDevice");
            WriteToDevice = ResourceManager.GetString("WriteToDevice");
            // ConfigurationWindow reads the key ConfigureWindow.
            ConfigurationWindow = ResourceManager.GetString("ConfigureWindow");
            PortNumber = ResourceManager.GetString("PortNumber");
            BaudRate = ResourceManager.GetString("TransmissionSpeed");
            Timeout = ResourceManager.GetString("Timeout");
            Ms = ResourceManager.GetString("ms");
            // The key is Databits with a lowercase b, while the property is DataBits; the lookup
            // uses the key exactly as written.
            DataBits = ResourceManager.GetString("Databits");
            Stop = ResourceManager.GetString("Stop");
            StopBits = ResourceManager.GetString("StopBits");
            Parity = ResourceManager.GetString("Parity");
            Bit = ResourceManager.GetString("Bit");
            None = ResourceManager.GetString("None");
            Odd = ResourceManager.GetString("Odd");
            Even = ResourceManager.GetString("Even");
            Ok = ResourceManager.GetString("Ok");
            Cancel = ResourceManager.GetString("Cancel");
            Yes = ResourceManager.GetString("Yes");
            No = ResourceManager.GetString("No");
            ChangesMessage = ResourceManager.GetString("ChangesMessage");

            // From here on most keys equal their property names; the exceptions in this group are
            // FourByte and EightByte.
            Transponder = ResourceManager.GetString("Transponder");
            DeviceControl = ResourceManager.GetString("DeviceControl");
            OperationMode = ResourceManager.GetString("OperationMode");
            TypeNumber = ResourceManager.GetString("TypeNumber");
            BytesNumber = ResourceManager.GetString("BytesNumber");
            StartBlock = ResourceManager.GetString("StartBlock");
            StartReadingBlock = ResourceManager.GetString("StartReadingBlock");
            StartWritingBlock = ResourceManager.GetString("StartWritingBlock");
            BlocksNumber = ResourceManager.GetString("BlocksNumber");
            TransponderType = ResourceManager.GetString("TransponderType");
            MultiTransMode = ResourceManager.GetString("MultiTransMode");
            Active = ResourceManager.GetString("Active");
            NotActive = ResourceManager.GetString("NotActive");
            Mode = ResourceManager.GetString("Mode");
            SerialNumber = ResourceManager.GetString("SerialNumber");
            Transmission = ResourceManager.GetString("Transmission");
            NoTransmission = ResourceManager.GetString("NoTransmission");
            Write = ResourceManager.GetString("Write");
            Read = ResourceManager.GetString("Read");
            MultipleRead = ResourceManager.GetString("MultipleRead");
            BlockSize = ResourceManager.GetString("BlockSize");
            // The keys 4Byte and 8Byte feed FourByte and EightByte.
            FourByte = ResourceManager.GetString("4Byte");
            EightByte = ResourceManager.GetString("8Byte");
            WriteForward = ResourceManager.GetString("WriteForward");
            Inactive = ResourceManager.GetString("Inactive");
            StartAddress = ResourceManager.GetString("StartAddress");
            NumBlocksToWrite = ResourceManager.GetString("NumBlocksToWrite");
            NumBlocksToRead = ResourceManager.GetString("NumBlocksToRead");
            ReadMode = ResourceManager.GetString("ReadMode");
            Block = ResourceManager.GetString("Block");
            PermanentRead = ResourceManager.GetString("PermanentRead");
            SingleShot = ResourceManager.GetString("SingleShot");
            AmountData = ResourceManager.GetString("AmountData");
            AutomaticallySend = ResourceManager.GetString("AutomaticallySend");
            AfterRequestSend = ResourceManager.GetString("AfterRequestSend");
            Trigger = ResourceManager.GetString("Trigger");
            Enabled = ResourceManager.GetString("Enabled");
            ReadWhileHighLevelOnTrigger = ResourceManager.GetString("ReadWhileHighLevelOnTrigger");
            ReadForTimeAfterPositiveSlope = ResourceManager.GetString("ReadForTimeAfterPositiveSlope");
            ReadForTimeAfterPositiveSlopeTimeCountAfterNegative = ResourceManager.GetString("ReadForTimeAfterPositiveSlopeTimeCountAfterNegative");
            ReadInMultitrasponderMode = ResourceManager.GetString("ReadInMultitrasponderMode");
            TriggerTime = ResourceManager.GetString("TriggerTime");
            HighLevelGoodRead = ResourceManager.GetString("HighLevelGoodRead");
            LowLevelGoodRead = ResourceManager.GetString("LowLevelGoodRead");
            LowLevelNoRead = ResourceManager.GetString("LowLevelNoRead");
            HighLevelNoRead = ResourceManager.GetString("HighLevelNoRead");
            PulseTime = ResourceManager.GetString("PulseTime");
            Filter = ResourceManager.GetString("Filter");
            Code = ResourceManager.GetString("Code");
            Output = ResourceManager.GetString("Output");
            // The block and byte labels are fetched one by one with the keys Block1 to Block9 and
            // Byte1 to Byte8.
            Block1 = ResourceManager.GetString("Block1");
            Block2 = ResourceManager.GetString("Block2");
            Block3 = ResourceManager.GetString("Block3");
            Block4 = ResourceManager.GetString("Block4");
            Block5 = ResourceManager.GetString("Block5");
            Block6 = ResourceManager.GetString("Block6");
            Block7 = ResourceManager.GetString("Block7");
            Block8 = ResourceManager.GetString("Block8");
            Block9 = ResourceManager.GetString("Block9");
            Byte1 = ResourceManager.GetString("Byte1");
            Byte2 = ResourceManager.GetString("Byte2");
            Byte3 = ResourceManager.GetString("Byte3");
            Byte4 = ResourceManager.GetString("Byte4");
            Byte5 = ResourceManager.GetString("Byte5");
            Byte6 = ResourceManager.GetString("Byte6");
            Byte7 = ResourceManager.GetString("Byte7");
            Byte8 = ResourceManager.GetString("Byte8");
            SendFirmware = ResourceManager.GetString("SendFirmware");
            TriggerOn = ResourceManager.GetString("TriggerOn");
            TriggerOff = ResourceManager.GetString("TriggerOff");
            ReadInventory = ResourceManager.GetString("ReadInventory");
            ReadSerialNr = ResourceManager.GetString("ReadSerialNr");
            SendCommand = ResourceManager.GetString("SendCommand");
            Close = ResourceManager.GetString("Close");
            Copy = ResourceManager.GetString("Copy");
            Hex = ResourceManager.GetString("Hex");
            Character = ResourceManager.GetString("Character");
            Q0 = ResourceManager.GetString("Q0");
            Q1 = ResourceManager.GetString("Q1");
            Q2 = ResourceManager.GetString("Q2");
            Q4 = ResourceManager.GetString("Q4");
            Q5 = ResourceManager.GetString("Q5");
            E01 = ResourceManager.GetString("E01");
            E02 = ResourceManager.GetString("E02");
            E04 = ResourceManager.GetString("E04");
            E08 = ResourceManager.GetString("E08");
            E10 = ResourceManager.GetString("E10");
            E20 = ResourceManager.GetString("E20");
            // PortInit reads the longer key PortInitialization.
            PortInit = ResourceManager.GetString("PortInitialization");
            ReadSnr = ResourceManager.GetString("ReadSnr");
            WriteSnr = ResourceManager.GetString("WriteSnr");
            IsModified = ResourceManager.GetString("IsModified");

            // Connect, Disconnect and Reconnect are assigned here like the rest; SetCulture
            // notifies them again after this method returns.
            Connect = ResourceManager.GetString("Connect");
            Disconnect = ResourceManager.GetString("Disconnect");
            Reconnect = ResourceManager.GetString("Reconnect");

            Clear = ResourceManager.GetString("Clear");
            Saved = ResourceManager.GetString("Saved");

            // Each error property reads a key that starts with Error_ and names a condition; the
            // spelling Trasponder in these keys has to match the .resx entries exactly as written
            // here.
            MultiTrasponderMode_Error1 = ResourceManager.GetString("Error_MultiTrasponderMode_SerialNumberTrasmitted");
            MultiTrasponderMode_Error2 = ResourceManager.GetString("Error_MultiTrasponderMode_OperationMode");
            MultiTrasponderMode_Error3 = ResourceManager.GetString("Error_MultiTrasponderMode_WriteForwardActivated");
            MultiTrasponderMode_Error4 = ResourceManager.GetString("Error_MultiTrasponderMode_TriggerMode");
            MultiTrasponderMode_Error5 = ResourceManager.GetString("Error_MultiTrasponderMode_TriggerModeRead");
            WriteForwardMode_Error1 = ResourceManager.GetString("Error_WriteForwardMode_MultiTransponderActive");
            WriteForwardMode_Error2 = ResourceManager.GetString("Error_WriteForwardMode_OperationMode");
            WriteForwardMode_Error3 = ResourceManager.GetString("Error_WriteForwardMode_ReadMode");
            WriteForwardMode_Error4 = ResourceManager.GetString("Error_WriteForwardMode_TriggerEnabled");
            WriteForwardMode_Error5 = ResourceManager.GetString("Error_WriteForwardMode_TriggerMode");
            // These keys spell out the combination of settings behind each message, for example
            // MultiTransponderActive_And_SerialNumberTrasmitted for PermanentReadMode_Error1.
            PermanentReadMode_Error1 = ResourceManager.GetString("Error_PermanentReadMode_MultiTransponderActive_And_SerialNumberTrasmitted");
            PermanentReadMode_Error2 = ResourceManager.GetString("Error_PermanentReadMode_MultiTransponderActive_And_NotReadInMultitrasponderMode");
            PermanentReadMode_Error3 = ResourceManager.GetString("Error_PermanentReadMode_MultiTransponderModeNotActive_And_ReadInMultitrasponderMode");
            PermanentReadMode_Error4 = ResourceManager.GetString("Error_PermanentReadMode_OperationMode");
            PermanentReadMode_Error5 = ResourceManager.GetString("Error_PermanentReadMode_WriteForwardActivated");
            PermanentReadMode_Error6 = ResourceManager.GetString("Error_PermanentReadMode_TriggerEnabled");
            // Exception keys are the bare type names, and Exception_Error7 reads the generic
            // Exception key.
            Exception_Error1 = ResourceManager.GetString("UnauthorizedAccessException");
            Exception_Error2 = ResourceManager.GetString("IOException");
            Exception_Error3 = ResourceManager.GetString("ArgumentOutOfRangeException");
            Exception_Error4 = ResourceManager.GetString("ArgumentException");
            Exception_Error5 = ResourceManager.GetString("InvalidOperationException");
            Exception_Error6 = ResourceManager.GetString("TimeoutException");
            Exception_Error7 = ResourceManager.GetString("Exception");
            PortError = ResourceManager.GetString("PortError");

            // Update_Firmware reads UpdateFirmware, without the underscore.
            Update_Firmware = ResourceManager.GetString("UpdateFirmware");
        }

        // Event for culture changes.
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// SetCulture switches both culture settings of the calling thread to cultureCode, reloads
        /// all text and then raises change notifications for the connection labels again. new
        /// CultureInfo throws for a null or unknown culture name before anything is assigned, so in
        /// that case the properties keep their old text. Only the calling thread is switched, and
        /// Update runs on that same thread, so its lookups see the new UI culture.
        /// </summary>
        public void SetCulture(string cultureCode)
        {
            // Set current culture, reload the strings and notify the connection labels.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureCode);
            // CurrentCulture governs number and date formatting on this thread, while
            // CurrentUICulture, set just before, is the one ResourceManager uses. Update must come
            // after both assignments so that it reads the new language. With a code such as
            // "fr-FR", Update fetches the French entries if a satellite assembly for that culture
            // exists, and otherwise the neutral ones.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cultureCode);
            Update();
            // The generated setters skip notification when the new text equals the old one, so
            // these explicit calls make views bound to Connect, Disconnect and Reconnect refresh
            // after every SetCulture call, even when that text is unchanged.
            OnPropertyChanged(nameof(Connect));
            OnPropertyChanged(nameof(Disconnect));
            OnPropertyChanged(nameof(Reconnect));
        }

    }
}
