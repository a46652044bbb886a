/*
 * Holds a reader configuration as bindable properties and moves it to and from a
 * ConfigurationParameter object, with the bytes to write edited as a table of block rows.
 * LoadParameters copies a parameter object into the properties and rebuilds the table with
 * CreateDataItemsTable. UpdateConfigurationParameters copies the properties back and packs the
 * rows into bytes through GetByteArray. OnPropertyChanged links them: a new
 * ConfigurationParameters reloads everything, a change of StartWriteAddress or BlocksToWrite
 * resizes the table keeping matching rows, and toggling IsHexChecked converts every cell. The
 * commands save or load the configuration as JSON, or pass it to _mainVm.Business for the device.
 */
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZaltaRex.Classes;
using static ZaltaRex.Classes.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

namespace ZaltaRex.ViewModels
{
    public partial class ConfigureRFMViewModel : ObservableObject
    {

        [ObservableProperty] private LocalizedStrings _strings;
        /// <summary>
        /// Fixed catalogue of transponder types built in the constructor; only the IsSelection flag
        /// of each entry changes afterwards, set by LoadParameters and UpdateTypesChecked and read
        /// back by UpdateConfigurationParameters to rebuild the selected type list.
        /// </summary>
        [ObservableProperty] private ObservableCollection<TransponderElement> _transponders;

        [ObservableProperty] private bool _isModeActive;
        [ObservableProperty] private bool _isSerialNumberTransmitted;
        [ObservableProperty] private OperationModeEnum _operationMode;
        [ObservableProperty] private BlockSizeEnum _blockSize;
        [ObservableProperty] private bool _isWriteForwardActive;
        /// <summary>
        /// Changing this or BlocksToWrite reruns UpdateDataItemsTable through OnPropertyChanged, so
        /// the table always has one row per block from StartWriteAddress up to StartWriteAddress +
        /// BlocksToWrite - 1.
        /// </summary>
        [ObservableProperty] private int _startWriteAddress;
        /// <summary>
        /// The read address and count are only copied to and from the parameter object; unlike the
        /// write values they do not affect the table.
        /// </summary>
        [ObservableProperty] private int _startReadAddress;
        [ObservableProperty] private int _blocksToWrite;
        [ObservableProperty] private int _blocksToRead;
        [ObservableProperty] private ReadModeEnum _readMode;
        [ObservableProperty] private WhatToReadEnum _whatToRead;
        [ObservableProperty] private AmountOfDataEnum _amountOfData;

        [ObservableProperty] private bool _isTriggerEnabled;
        [ObservableProperty] private TriggerModeEnum _triggerMode;

        [ObservableProperty] private bool _isOutputEnabled;
        [ObservableProperty] private int _triggerTime;
        [ObservableProperty] private int _pulseTime;
        [ObservableProperty] private OutputModeEnum _outputMode;

        [ObservableProperty] private bool _isFilterActive;
        [ObservableProperty] private int _filterCode;

        /// <summary>
        /// Rows of cell text for the write data: one row per block for four- and eight-byte blocks,
        /// two rows per block for sixteen-byte blocks when built by CreateDataItemsTable; cells
        /// hold hex or ASCII text depending on IsHexChecked.
        /// </summary>
        [ObservableProperty] private ObservableCollection<DataItem> _dataItems;

        [ObservableProperty] private DataTemplate _currentTemplate;

        /// <summary>
        /// True means the cells hold two-digit hex text. The generated setter raises a change only
        /// when the value differs, so setting it to true while it is false converts every existing
        /// cell back to hex before the code that set it goes on.
        /// </summary>
        [ObservableProperty] private bool _isHexChecked = true;

        /// <summary>
        /// The one parameter object that is loaded from and written out; assigning a new instance
        /// reloads the UI through OnPropertyChanged, while UpdateConfigurationParameters edits its
        /// members in place, which raises no change and so triggers no reload.
        /// </summary>
        [ObservableProperty] private ConfigurationParameter _configurationParameters;

        /// <summary>
        /// Supplies the Business object that the device read and write commands call.
        /// </summary>
        private MainViewModel _mainVm;



        public ConfigureRFMViewModel(MainViewModel mainVm) : base()
        {


            // Assignment order matters: DataItems and Transponders must exist before the
            // parameters are loaded, since LoadParameters selects catalogue entries and rebuilds
            // the rows.
            Strings = App.LocalizedStrings;
            _mainVm = mainVm;

            DataItems = new ObservableCollection<DataItem>();

            // The arguments of each entry are passed positionally per type, with the display name
            // produced by InfrastructureUtils.Stringify of the same enum value; nothing else in
            // this class adds or removes entries.
            Transponders = new ObservableCollection<TransponderElement>(new[] {
                new TransponderElement(TrasponderTypeEnum.NXPICode1,44,44,"44",0,5,11,11,"11",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.NXPICode1),false),
                new TransponderElement(TrasponderTypeEnum.STMLRI512,60,60,"60",0,0,16,16,"16",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.STMLRI512),false),
                new TransponderElement(TrasponderTypeEnum.NXPICodeSli,32,160, "32-112-160",0,0,8,40,"8-28-40",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.NXPICodeSli),false),
                new TransponderElement(TrasponderTypeEnum.Infineon,224,992,"224-992",0,0,56,248,"56-248",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.Infineon),false),
                new TransponderElement(TrasponderTypeEnum.EM4135,288,288,"288",0,13,36,36,"36",8,InfrastructureUtils.Stringify(TrasponderTypeEnum.EM4135),false),
                new TransponderElement(TrasponderTypeEnum.TagItHFI,32,256,"32-256",0,0,8,64,"8-64",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.TagItHFI),false),
                new TransponderElement(TrasponderTypeEnum.NXPICodeSlix,32,160,"32-112-160",0,0,8,40,"8-28-40",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.NXPICodeSlix),false),
                new TransponderElement(TrasponderTypeEnum.NXPICodeSlix2,320,320,"320",0,0,80,80,"80",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.NXPICodeSlix2),false),
                new TransponderElement(TrasponderTypeEnum.FujitsuMB89R118C,2000,2000,"2000",0,0,250,250,"250",8,InfrastructureUtils.Stringify(TrasponderTypeEnum.FujitsuMB89R118C),false),
                new TransponderElement(TrasponderTypeEnum.NXPMIFAREClassic,1024,4096,"1024-4096",0,0,64,256,"64-256",16,InfrastructureUtils.Stringify(TrasponderTypeEnum.NXPMIFAREClassic),false),
                new TransponderElement(TrasponderTypeEnum.NXPNtag,48,888,"48-114-128-504-888",0,4,12,222,"12-32-36-126-222",4,InfrastructureUtils.Stringify(TrasponderTypeEnum.NXPNtag),false)
            });

            // The field is already true from its initializer, so this raises no change and
            // converts no cells.
            IsHexChecked = true;
            // Assigning the property already runs LoadParameters through OnPropertyChanged; the
            // next line loads the same object again. Loading calls Application.Current.Dispatcher,
            // so a running WPF application is needed at this point.
            ConfigurationParameters = new ConfigurationParameter(ConfigurationParameter.DefaultValues());
            LoadParameters(ConfigurationParameters);


        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The base call comes first so bound views see the new value before the reactions
            // below run; all reactions run synchronously inside the setter that raised them, so
            // assignments in LoadParameters cascade into table rebuilds.
            base.OnPropertyChanged(e);

            #region Device Control

            if (e.PropertyName == "IsTriggerEnabled") { SetIsWriteIsEnabled(); }

            #endregion


            #region Operation Mode Settings

            if (e.PropertyName == "IsSerialNumberTransmitted") { SetIsWriteIsEnabled(); }

            #endregion

            #region Device Control Settings

            // Only a new instance reaches here; the in-place edits made by
            // UpdateConfigurationParameters do not.
            if (e.PropertyName == "ConfigurationParameters") { LoadParameters(ConfigurationParameters); }

            #endregion

            #region Write Addresses/Data

            if (e.PropertyName == "IsHexChecked") { ChangeItemsVisualization(); }
            // LoadParameters sets both properties one after the other, so the table is resized
            // twice during a load and then rebuilt by CreateDataItemsTable.
            if (e.PropertyName == "StartWriteAddress"
                || e.PropertyName == "BlocksToWrite"
                )
            { UpdateDataItemsTable(); }
            #endregion

        }

        #region Data/Items Management

        /// <summary>
        /// Method which return the entire byte array to send to the device based on all the DataItems
        /// </summary>
        /// <returns></returns>
        public List<byte> GetByteArray()
        {
            // Concatenates the cells of every row in order: four-byte blocks give 4 bytes per row,
            // any other size 8 per row, so three rows of FourBytes give 12 bytes and a
            // sixteen-byte block, stored as two rows, gives 16. An empty table gives an empty
            // list.
            List<byte> bytes = new List<byte>();

            // In hex mode each cell is parsed directly; in ASCII mode it first goes through
            // Utils.ConvertToHex, the same conversion ChangeItemsVisualization uses to switch back
            // to hex. Any exception from a cell conversion propagates to the caller; the write
            // commands catch FormatException.
            if (IsHexChecked)
            {
                if (BlockSize == BlockSizeEnum.FourBytes)
                {
                    // Only Byte1 to Byte4 are read here, so the null cells that
                    // CreateDataItemsTable leaves in four-byte rows are never parsed.
                    foreach (var item in DataItems)
                    {
                        bytes.Add(Utils.ConvertHexToByte(item.Byte1)); bytes.Add(Utils.ConvertHexToByte(item.Byte2));
                        bytes.Add(Utils.ConvertHexToByte(item.Byte3)); bytes.Add(Utils.ConvertHexToByte(item.Byte4));
                    }
                }
                else
                {
                    foreach (var item in DataItems)
                    {
                        bytes.Add(Utils.ConvertHexToByte(item.Byte1)); bytes.Add(Utils.ConvertHexToByte(item.Byte2));
                        bytes.Add(Utils.ConvertHexToByte(item.Byte3)); bytes.Add(Utils.ConvertHexToByte(item.Byte4));
                        bytes.Add(Utils.ConvertHexToByte(item.Byte5)); bytes.Add(Utils.ConvertHexToByte(item.Byte6));
                        bytes.Add(Utils.ConvertHexToByte(item.Byte7)); bytes.Add(Utils.ConvertHexToByte(item.Byte8));
                    }
                }
            }
            else
            {
                if (BlockSize == BlockSizeEnum.FourBytes)
                {
                    foreach (var item in DataItems)
                    {
                        bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte1))); bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte2)));
                        bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte3))); bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte4)));
                    }
                }
                else
                {
                    foreach (var item in DataItems)
                    {
                        bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte1))); bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte2)));
                        bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte3))); bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte4)));
                        bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte5))); bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte6)));
                        bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte7))); bytes.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(item.Byte8)));
                    }
                }
            }

            return bytes;
        }

        #endregion

        #region Configure RFM ViewModel methods

        /// <summary>
        /// Method that sets the correct type elements selected, after an load of parameters
        /// <br>
        /// </br>
        /// </summary>
        /// <param name="parameters"></param>
        public void UpdateTypesChecked(ConfigurationParameter parameters)
        {
            // Sets each catalogue entry to selected exactly when its type is in the list and
            // clears all others, so it also deselects entries that LoadParameters left selected;
            // listed types missing from the catalogue are ignored.
            var typeChecked = parameters.TransponderParameters.TrasponderTypes;

            foreach (var type in Transponders) { type.IsSelection = typeChecked.Contains(type.Type); }
        }

        /// <summary>
        /// Method that loads all the UI with the desired parameters
        /// </summary>
        /// <param name="deviceParameters">Parameter passed to load UI with</param>
        private void LoadParameters(ConfigurationParameter deviceParameters)
        {
            // Any exception stops the load partway: properties assigned before it keep their new
            // values, the rest keep their old ones, and nothing is reported.
            try
            {

                var transParams = deviceParameters.TransponderParameters;
                var operationModeParams = deviceParameters.OperationModeParameters;
                var deviceControlParams = deviceParameters.DeviceControlParameters;

                // A non-empty list only marks matching entries and leaves other entries as they
                // were; ReadConfigFromFile follows this with UpdateTypesChecked to make the
                // selection exact. An empty list clears every entry.
                if (transParams.TrasponderTypes.Count > 0)
                {
                    foreach (var transponderType in transParams.TrasponderTypes)
                    {
                        foreach (var transponder in Transponders)
                        {
                            if (transponder.Type == transponderType)
                            {
                                transponder.IsSelection = true;
                                // Each type appears once in the catalogue, so the search stops at
                                // the first match.
                                break;
                            }

                        }
                    }
                }
                else
                {
                    foreach (var transponder in Transponders) { transponder.IsSelection = false; }
                }

                #region Transponder Settings
                IsModeActive = transParams.MultiTransponderMode.ModeActive;
                IsSerialNumberTransmitted = transParams.MultiTransponderMode.SerialNumberTrasmitted;
                #endregion


                #region Operation Mode Settings
                OperationMode = operationModeParams.OperationMode;
                BlockSize = operationModeParams.BlockSize;
                IsWriteForwardActive = operationModeParams.WriteForwardActivated;
                AmountOfData = operationModeParams.AmountOfData;
                // These setters resize the bound DataItems collection through OnPropertyChanged,
                // so they run on the UI thread; Invoke blocks until they finish, so the values are
                // in place for CreateDataItemsTable below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    StartWriteAddress = operationModeParams.WriteParameters.StartAddress;
                    BlocksToWrite = operationModeParams.WriteParameters.BlocksToWrite;
                    StartReadAddress = operationModeParams.ReadParameters.StartAddress;
                    BlocksToRead = operationModeParams.ReadParameters.BlocksToRead;
                });
                WhatToRead = operationModeParams.ReadParameters.WhatToRead;
                ReadMode = operationModeParams.ReadParameters.ReadMode;
                #endregion

                #region Device Control Settings
                IsTriggerEnabled = deviceControlParams.TriggerParameters.Enabled;
                TriggerMode = deviceControlParams.TriggerParameters.TriggerMode;
                TriggerTime = deviceControlParams.TriggerParameters.TriggerTimeMs;

                IsOutputEnabled = deviceControlParams.OutputParameters.Enabled;
                OutputMode = deviceControlParams.OutputParameters.OutputMode;
                PulseTime = deviceControlParams.OutputParameters.PulseTimeMs;

                IsFilterActive = deviceControlParams.AFIFilterParameters.Enabled;
                FilterCode = deviceControlParams.AFIFilterParameters.Code;
                #endregion

                // Rebuilds the rows from the stored bytes, replacing the "00" rows
                // UpdateDataItemsTable created, and uses the BlockSize assigned above to pick the
                // row layout.
                CreateDataItemsTable(BlocksToWrite, StartWriteAddress, operationModeParams.WriteParameters.Value.ToArray(), BlockSize);

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Method that rebuilds the DataItems collection from a sequence of bytes
        /// </summary>
        /// <param name="blocksNumber">Number of Blocks to fill in Table (in relation with array param)</param>
        /// <param name="startBlock">Address of first Block</param>
        /// <param name="array">Array contaning a sequence of bytes which fills all Blocks</param>
        /// <param name="blockSize">Size of the block, which is applied on which byte to fill for each Block</param>
        private void CreateDataItemsTable(int blocksNumber, int startBlock, byte[] array, BlockSizeEnum blockSize)
        {
            // If the array is shorter than the blocks need, indexing fails partway and the catch
            // ends the rebuild with only the rows added so far.
            try
            {
                // Cells are filled with hex text; if the mode was ASCII, the change first converts
                // the old rows, which are then cleared.
                IsHexChecked = true;
                // BitConverter gives upper-case pairs joined by dashes, so {0x0A, 0xFF} becomes
                // "0A-FF", then "0A FF", then ["0A", "FF"], one string per byte. An empty array
                // gives a single empty string.
                string hexString = BitConverter.ToString(array).Replace("-", " ");
                string[] hexValues = hexString.Split(' ');

                int index = 0;

                // An existing collection is cleared in place on the UI thread; a null or empty one
                // is replaced, and the property change lets bindings pick up the new instance.
                if (DataItems != null && DataItems.Any())
                {
                    Application.Current.Dispatcher.Invoke(DataItems.Clear);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => { DataItems = new ObservableCollection<DataItem>(); });
                }

                // The three size checks are independent; a BlockSize matching none of them leaves
                // the table empty.
                if (blockSize == BlockSizeEnum.FourBytes)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        for (int y = 0; y < blocksNumber; y++)
                        {
                            // BlockNumber is the decimal address, so startBlock 10 with y = 2
                            // gives "12" and reads bytes 8 to 11. Byte5 to Byte8 stay null, which
                            // ChangeItemsVisualization skips and GetByteArray does not read for
                            // four-byte blocks.
                            DataItems.Add(new DataItem() { BlockNumber = $"{startBlock + y}", Byte1 = hexValues[index], Byte2 = hexValues[index + 1], Byte3 = hexValues[index + 2], Byte4 = hexValues[index + 3], Byte5 = null, Byte6 = null, Byte7 = null, Byte8 = null });
                            index += 4;
                        }
                    });
                }



                if (blockSize == BlockSizeEnum.EightBytes)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        for (int y = 0; y < blocksNumber; y++)
                        {
                            // Eight bytes per row: row y reads bytes 8y to 8y + 7.
                            DataItems.Add(new DataItem() { BlockNumber = $"{startBlock + y}", Byte1 = hexValues[index], Byte2 = hexValues[index + 1], Byte3 = hexValues[index + 2], Byte4 = hexValues[index + 3], Byte5 = hexValues[index + 4], Byte6 = hexValues[index + 5], Byte7 = hexValues[index + 6], Byte8 = hexValues[index + 7] });
                            index += 8;
                        }
                    });

                }

                if (blockSize == BlockSizeEnum.SixteenBytes)
                {

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // A row holds eight bytes: two rows for each block
                        for (int y = 0; y < blocksNumber * 2; y++)
                        {
                            // Integer division gives both rows of a block the same number:
                            // startBlock 5 with two blocks gives rows "5", "5", "6", "6", using 16
                            // bytes per block.
                            DataItems.Add(new DataItem() { BlockNumber = $"{startBlock + y / 2}", Byte1 = hexValues[index], Byte2 = hexValues[index + 1], Byte3 = hexValues[index + 2], Byte4 = hexValues[index + 3], Byte5 = hexValues[index + 4], Byte6 = hexValues[index + 5], Byte7 = hexValues[index + 6], Byte8 = hexValues[index + 7] });
                            index += 8;
                        }
                    });
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Method that automatically regenerates the DataItems collection based on the following params:
        /// <br>BlocksToWrite --> Size of new collection </br>
        /// <br>StartWriteAddress --> Address of first DataItem (Block Address) </br>
        /// </summary>
        private void UpdateDataItemsTable()
        {
            // The new address range runs from StartWriteAddress for BlocksToWrite blocks: start 4
            // with count 3 gives {4, 5, 6}. A count of zero or less gives an empty range, and the
            // table ends up empty.
            List<int> addresses = new List<int>();
            for (int i = StartWriteAddress; i < StartWriteAddress + BlocksToWrite; i++)
            {
                addresses.Add(i);
            }

            HashSet<int> addressSet = new HashSet<int>(addresses);

            // Rows whose number falls in the new range are kept as the same objects; a null
            // BlockNumber counts as block 0, and a non-numeric one makes int.Parse throw out of
            // the property setter, since nothing here catches it.
            var previousItems = DataItems.Where(di => addressSet.Contains(int.Parse(di.BlockNumber ?? "0"))).ToList();

            // The kept rows are the same objects as in DataItems, so if the mode was ASCII this
            // converts them back to hex before they are re-added.
            IsHexChecked = true;

            // Runs on whichever thread set the property; LoadParameters wraps its assignments in
            // Dispatcher.Invoke for that reason.
            DataItems.Clear();

            for (int i = 0; i < BlocksToWrite; i++)
            {
                int blockNum = StartWriteAddress + i;
                // Only the first row with a given number is kept, so a sixteen-byte block loses
                // its second row. Start 4, count 3, old rows 5 to 7 gives a new "00" row 4, kept
                // rows 5 and 6, and row 7 dropped.
                var existingItem = previousItems.FirstOrDefault(item => int.Parse(item.BlockNumber ?? "0") == blockNum);
                if (existingItem != null) { DataItems.Add(existingItem); } else
                {
                    // New rows always get eight "00" cells whatever the BlockSize; with four-byte
                    // blocks GetByteArray reads only the first four.
                    DataItems.Add(new DataItem() { BlockNumber = blockNum.ToString(), Byte1 = "00", Byte2 = "00", Byte3 = "00", Byte4 = "00", Byte5 = "00", Byte6 = "00", Byte7 = "00", Byte8 = "00" });
                }
            }

        }

        /// <summary>
        /// Simple method to change Hex or Ascii by reading check box on/off value
        /// </summary>
        private void ChangeItemsVisualization()
        {
            // Converts every cell in place on each toggle; null cells stay null so unused columns
            // remain empty.
            if (IsHexChecked)
            {
                foreach (DataItem item in DataItems)
                {
                    try
                    {
                        item.Byte1 = item.Byte1 == null ? null : Utils.ConvertToHex(item.Byte1);
                        item.Byte2 = item.Byte2 == null ? null : Utils.ConvertToHex(item.Byte2);
                        item.Byte3 = item.Byte3 == null ? null : Utils.ConvertToHex(item.Byte3);
                        item.Byte4 = item.Byte4 == null ? null : Utils.ConvertToHex(item.Byte4);
                        item.Byte5 = item.Byte5 == null ? null : Utils.ConvertToHex(item.Byte5);
                        item.Byte6 = item.Byte6 == null ? null : Utils.ConvertToHex(item.Byte6);
                        item.Byte7 = item.Byte7 == null ? null : Utils.ConvertToHex(item.Byte7);
                        item.Byte8 = item.Byte8 == null ? null : Utils.ConvertToHex(item.Byte8);
                    }
                    catch (Exception ex)
                    {
                        item.Byte1 = null;
                        item.Byte2 = null;
                        item.Byte3 = null;
                        item.Byte4 = null;
                        item.Byte5 = null;
                        item.Byte6 = null;
                        item.Byte7 = null;
                        item.Byte8 = null;
                        Console.WriteLine(ex.Message);
                    }

                }
            }
            else
            {
                foreach (DataItem item in DataItems)
                {
                    try
                    {
                        item.Byte1 = item.Byte1 == null ? null : Utils.ConvertToAscii(item.Byte1);
                        item.Byte2 = item.Byte2 == null ? null : Utils.ConvertToAscii(item.Byte2);
                        item.Byte3 = item.Byte3 == null ? null : Utils.ConvertToAscii(item.Byte3);
                        item.Byte4 = item.Byte4 == null ? null : Utils.ConvertToAscii(item.Byte4);
                        item.Byte5 = item.Byte5 == null ? null : Utils.ConvertToAscii(item.Byte5);
                        item.Byte6 = item.Byte6 == null ? null : Utils.ConvertToAscii(item.Byte6);
                        item.Byte7 = item.Byte7 == null ? null : Utils.ConvertToAscii(item.Byte7);
                        item.Byte8 = item.Byte8 == null ? null : Utils.ConvertToAscii(item.Byte8);
                    }
                    catch (Exception ex)
                    {
                        item.Byte1 = null;
                        item.Byte2 = null;
                        item.Byte3 = null;
                        item.Byte4 = null;
                        item.Byte5 = null;
                        item.Byte6 = null;
                        item.Byte7 = null;
                        item.Byte8 = null;
                        Console.WriteLine(ex.Message);
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// Method that updates the configurationParameter field to have the desired parameters just before the write
        /// </summary>
        private void UpdateConfigurationParameters()
        {
            // The existing object is edited in place, so no PropertyChanged is raised and the UI
            // is not reloaded from it. Selected types are collected in catalogue order.
            var typesList = new List<TrasponderTypeEnum>();
            foreach (var type in Transponders) { if (type.IsSelection) { typesList.Add(type.Type); } }
            ConfigurationParameters.TransponderParameters.TrasponderTypes = typesList;
            ConfigurationParameters.TransponderParameters.MultiTransponderMode.ModeActive = IsModeActive;
            ConfigurationParameters.TransponderParameters.MultiTransponderMode.SerialNumberTrasmitted = IsSerialNumberTransmitted;
            ConfigurationParameters.OperationModeParameters.OperationMode = OperationMode;
            ConfigurationParameters.OperationModeParameters.BlockSize = BlockSize;
            ConfigurationParameters.OperationModeParameters.WriteForwardActivated = IsWriteForwardActive;
            ConfigurationParameters.OperationModeParameters.AmountOfData = AmountOfData;
            ConfigurationParameters.OperationModeParameters.ReadParameters.StartAddress = StartReadAddress;
            ConfigurationParameters.OperationModeParameters.ReadParameters.BlocksToRead = BlocksToRead;
            ConfigurationParameters.OperationModeParameters.ReadParameters.WhatToRead = WhatToRead;
            ConfigurationParameters.OperationModeParameters.ReadParameters.ReadMode = ReadMode;
            ConfigurationParameters.OperationModeParameters.WriteParameters.StartAddress = StartWriteAddress;
            ConfigurationParameters.OperationModeParameters.WriteParameters.BlocksToWrite = BlocksToWrite;
            // If a cell fails to parse, the exception leaves the object with the fields above
            // already updated and those below unchanged.
            ConfigurationParameters.OperationModeParameters.WriteParameters.Value = GetByteArray();
            ConfigurationParameters.DeviceControlParameters.TriggerParameters.Enabled = IsTriggerEnabled;
            ConfigurationParameters.DeviceControlParameters.TriggerParameters.TriggerMode = TriggerMode;
            ConfigurationParameters.DeviceControlParameters.TriggerParameters.TriggerTimeMs = TriggerTime;
            ConfigurationParameters.DeviceControlParameters.OutputParameters.Enabled = IsOutputEnabled;
            ConfigurationParameters.DeviceControlParameters.OutputParameters.OutputMode = OutputMode;
            ConfigurationParameters.DeviceControlParameters.OutputParameters.PulseTimeMs = PulseTime;
            ConfigurationParameters.DeviceControlParameters.AFIFilterParameters.Enabled = IsFilterActive;
            ConfigurationParameters.DeviceControlParameters.AFIFilterParameters.Code = FilterCode;
        }


        #region Commands

        /// <summary>
        /// The toolkit generates a WriteConfigToFileCommand property from this method for binding.
        /// </summary>
        [RelayCommand]
        private void WriteConfigToFile()
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*",
                DefaultExt = ".json",
                AddExtension = true
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as no choice.
            if (saveFileDialog.ShowDialog() == true)
            {
                string path = saveFileDialog.FileName;
                try
                {
                    // Copies the current UI values into the object first, so the file matches what
                    // is on screen; only FormatException is shown to the user, other exceptions
                    // propagate.
                    UpdateConfigurationParameters();
                    JsonHandler.SaveDeviceParameters(path, ConfigurationParameters);
                }
                catch (FormatException)
                {
                    MessageBox.Show("Conversion Error", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

        }

        [RelayCommand]
        private void ReadConfigFromFile()
        {

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {

                // Exceptions from loading are not caught here.
                var loadedParameters = JsonHandler.LoadDeviceParameters(openFileDialog.FileName);

                // The UI is loaded from the file, but ConfigurationParameters keeps its old
                // instance; the next save or write copies the UI values into that instance.
                LoadParameters(loadedParameters);
                // Runs after LoadParameters so the selection matches the file exactly, clearing
                // types that the load left selected.
                UpdateTypesChecked(loadedParameters);
            }

        }

        [RelayCommand] private void ReadConfigFromDevice()
        {
            // Nothing in this class is assigned from the call.
            _mainVm.Business.ReadConfig();

        }

        [RelayCommand] private void WriteConfigToDevice()
        {
            try
            {
                // Same order as saving to file: the object is refreshed from the UI before it is
                // sent, and a conversion error is shown instead of sending.
                UpdateConfigurationParameters();
                _mainVm.Business.WriteConfig(ConfigurationParameters);
            }
            catch (FormatException)
            {
                MessageBox.Show("Conversion Error", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region IsEnabled State Setter

        private void SetIsWriteIsEnabled()
        {
            
        }
      
        #endregion
    }

}
