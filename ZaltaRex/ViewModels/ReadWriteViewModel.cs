/*
 * Reads a transponder's memory blocks into an editable grid and writes selected edited blocks
 * back, using the shared MainViewModel for the inventory list, the business layer and the write
 * progress flag. ReadInventory fills the inventory list and picks the first entry. ReadBytes
 * clears both grids and requests a read of that entry, and the public UpdateDataGridRows turns the
 * returned blocks into hex text rows on the UI thread. CopyData clones the read rows into the
 * write grid and enables writing, and WriteBytes turns the checked write rows back into Block
 * objects through GetByteArray. Toggling IsHexChecked rewrites the cell text of both grids between
 * hex and ASCII in place.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using KIxmerixBusinessCommunicationLayer;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using ZaltaRex.Classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ZaltaRex.ViewModels
{
    public partial class ReadWriteViewModel : ObservableObject
    {
        [ObservableProperty]
        private LocalizedStrings _strings;

        /// <summary>
        /// Shared main view model; this class reads its InventoryParamsList, calls its Business and
        /// sets its IsWriteProgBarVisible.
        /// </summary>
        [ObservableProperty]
        private MainViewModel _mainVm;

        [ObservableProperty]
        private ObservableCollection<DataItem> _readDataItems;

        /// <summary>
        /// Replaced with a new instance by ReadBytes and CopyData rather than only cleared, so the
        /// generated setter raises a change notification for bindings.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DataItem> _writeDataItems;

        /// <summary>
        /// Set true once a read has been requested; it is only reset here in the constructor.
        /// </summary>
        [ObservableProperty]
        private bool _isRead;

        /// <summary>
        /// False after ReadBytes and true after CopyData, so writing is enabled only once read rows
        /// have been copied into the write grid.
        /// </summary>
        [ObservableProperty]
        private bool _canWrite;

        /// <summary>
        /// When true, the selected entry's SNR goes to the business read call; when false, null is
        /// passed instead.
        /// </summary>
        [ObservableProperty]
        private bool _readSNR;

        [ObservableProperty]
        private bool _writeSNR;

        /// <summary>
        /// Starts at 30 and is replaced by the block count when UpdateDataGridRows receives data.
        /// </summary>
        [ObservableProperty]
        private int _numRows = 30;

        /// <summary>
        /// Taken from the first received block's length and used by WriteBytes to decide how many
        /// cells become bytes.
        /// </summary>
        [ObservableProperty]
        private BlockSizeEnum _blockSize = BlockSizeEnum.EightBytes;

        [ObservableProperty]
        private InventoryParameter _selectedInventoryParam;

        [ObservableProperty]
        private bool _isWriteProgBarVisible;

        /// <summary>
        /// WriteBytes resets this to 0 and sets MaxBlocks to the number of blocks it will write.
        /// </summary>
        [ObservableProperty]
        private int _progress;

        [ObservableProperty]
        private int _maxBlocks;

        /// <summary>
        /// Starts true because UpdateDataGridRows produces hex text.
        /// </summary>
        [ObservableProperty]
        private bool _isHexChecked = true;

        public ReadWriteViewModel(MainViewModel mainVm)
        {
            Strings = App.LocalizedStrings;
            MainVm = mainVm;

            IsRead = false;

            IsWriteProgBarVisible = false;

            ReadDataItems = new ObservableCollection<DataItem>();
            ReadDataItems.Clear();

            WriteDataItems = new ObservableCollection<DataItem>();
            WriteDataItems.Clear();

            // With an empty list the selection stays null, and ReadBytes then returns without
            // reading.
            if (MainVm.InventoryParamsList.Count > 0)
            {
                SelectedInventoryParam = MainVm.InventoryParamsList.FirstOrDefault();
            }
        }

        /// <summary>
        /// The toolkit's generated setters raise this only when a value actually changes, so both
        /// grids are converted once per real toggle of IsHexChecked.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName == "IsHexChecked")
            {
                ChangeItemsVisualization(ReadDataItems);
                ChangeItemsVisualization(WriteDataItems);
            }
        }

        /// <summary>
        /// Converts each cell's text in place according to the new IsHexChecked value, so cells
        /// must hold the other format beforehand.
        /// </summary>
        private void ChangeItemsVisualization(ObservableCollection<DataItem> dataItems)
        {
            if (IsHexChecked)
            {
                foreach (var item in dataItems)
                {
                    // The check state is captured before the cell assignments and written back
                    // afterwards, so a row's selection for writing is the same after conversion as
                    // before.
                    bool check = item.IsChecked;
                    item.Byte1 = Utils.ConvertToHex(item.Byte1);
                    item.Byte2 = Utils.ConvertToHex(item.Byte2);
                    item.Byte3 = Utils.ConvertToHex(item.Byte3);
                    item.Byte4 = Utils.ConvertToHex(item.Byte4);
                    // Bytes 5 to 8 are never assigned for four-byte rows, so an exception from any
                    // of these conversions is swallowed and the row keeps whatever it already
                    // holds there.
                    try
                    {
                        item.Byte5 = Utils.ConvertToHex(item.Byte5);
                        item.Byte6 = Utils.ConvertToHex(item.Byte6);
                        item.Byte7 = Utils.ConvertToHex(item.Byte7);
                        item.Byte8 = Utils.ConvertToHex(item.Byte8);
                    }
                    catch
                    {

                    }
                    if (check)
                    {
                        item.IsChecked = true;
                    }
                    else
                    {
                        item.IsChecked = false;
                    }
                }
            }
            else
            {
                foreach (var item in dataItems)
                {
                    bool check = item.IsChecked;
                    item.Byte1 = Utils.ConvertToAscii(item.Byte1);
                    item.Byte2 = Utils.ConvertToAscii(item.Byte2);
                    item.Byte3 = Utils.ConvertToAscii(item.Byte3);
                    item.Byte4 = Utils.ConvertToAscii(item.Byte4);
                    try
                    {
                        item.Byte5 = Utils.ConvertToAscii(item.Byte5);
                        item.Byte6 = Utils.ConvertToAscii(item.Byte6);
                        item.Byte7 = Utils.ConvertToAscii(item.Byte7);
                        item.Byte8 = Utils.ConvertToAscii(item.Byte8);
                    }
                    catch
                    {

                    }
                    if (check)
                    {
                        item.IsChecked = true;
                    }
                    else
                    {
                        item.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Both grids are reset and writing is disabled before the selection check, so old data is
        /// discarded even when nothing is read.
        /// </summary>
        [RelayCommand]
        private void ReadBytes()
        {
            ReadDataItems.Clear();
            WriteDataItems = new ObservableCollection<DataItem>();
            CanWrite = false;

            if (SelectedInventoryParam == null) return;
            if (ReadSNR)
            {
                MainVm.Business.ReadTrasponder(SelectedInventoryParam.TrasponderType, SelectedInventoryParam.SNR);
            } else
            {
                MainVm.Business.ReadTrasponder(SelectedInventoryParam.TrasponderType, null);
            }
            // Set right after the request is issued, whatever that request produced.
            IsRead = true;
        }

        /// <summary>
        /// A first block of 4 bytes selects FourBytes, and any other length selects EightBytes; an
        /// empty list makes blocks[0] throw, and every block is assumed to be as long as the first.
        /// </summary>
        public void UpdateDataGridRows(List<Block> blocks)
        {
            if (blocks[0].Bytes.Length == 4)
            { BlockSize = BlockSizeEnum.FourBytes; }
            else
            { BlockSize = BlockSizeEnum.EightBytes; }

            NumRows = blocks.Count();

            // ObservableCollection changes bound to the UI have to run on the dispatcher thread,
            // and Invoke waits until they finish.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // If hex was off, setting this converts the existing write rows, and the old read
                // rows before they are cleared, back to hex, so the new rows are added already in
                // hex and aren't converted again.
                IsHexChecked = true;
                ReadDataItems.Clear();
                if (BlockSize == BlockSizeEnum.FourBytes)
                {

                    foreach (var b in blocks)
                    {
                        // For bytes {0x0A, 0x1B, 0x2C, 0x3D}, BitConverter gives "0A-1B-2C-3D",
                        // and replacing dashes then splitting yields ["0A","1B","2C","3D"].
                        var hexValues = BitConverter.ToString(b.Bytes).Replace("-", " ").Split(' ');

                      ReadDataItems.Add(new DataItem
                      {
                          BlockNumber = $"{b.Number}",
                          Byte1 = hexValues[0],
                          Byte2 = hexValues[1],
                          Byte3 = hexValues[2],
                          Byte4 = hexValues[3]
                      });
                    }
                }
                else
                {
                    // This branch reads eight entries, so each block here must hold at least eight
                    // bytes or indexing throws.
                    foreach (var b in blocks)
                    {
                        var hexValues = BitConverter.ToString(b.Bytes).Replace("-", " ").Split(' ');

                       ReadDataItems.Add(new DataItem
                       {
                           BlockNumber = $"{b.Number}",
                           Byte1 = hexValues[0],
                           Byte2 = hexValues[1],
                           Byte3 = hexValues[2],
                           Byte4 = hexValues[3],
                           Byte5 = hexValues[4],
                           Byte6 = hexValues[5],
                           Byte7 = hexValues[6],
                           Byte8 = hexValues[7]
                       });
                    }
                }
            });            
        }

        /// <summary>
        /// Only rows the user has ticked are written, and any failure from parsing, a null
        /// selection or the write call ends in the same message box, with nothing after the failure
        /// running.
        /// </summary>
        [RelayCommand]
        private void WriteBytes()
        {
            try
            {
                List<DataItem> itemsToWrite = new List<DataItem>();
                foreach (var item in WriteDataItems)
                {
                    if (item.IsChecked)
                    {
                        itemsToWrite.Add(item);
                    }
                }

                List<Block> blocksToWrite = new List<Block>();
                foreach (var item in itemsToWrite)
                {
                    // BlockNumber is parsed with int.Parse, so a non-numeric block number throws
                    // and lands in the catch.
                    blocksToWrite.Add(new Block() { Bytes = GetByteArray(item, BlockSize), Number = int.Parse(item.BlockNumber) });
                }
                Progress = 0;
                MaxBlocks = blocksToWrite.Count();
                if (WriteSNR)
                {
                    // The chained assignment turns on the progress bar both here and on the main
                    // view model before the write starts; an empty selection still calls
                    // WriteBlocks with an empty list.
                    IsWriteProgBarVisible = MainVm.IsWriteProgBarVisible = true;
                    MainVm.Business.WriteBlocks(blocksToWrite, SelectedInventoryParam.TrasponderType, SelectedInventoryParam.SNR);
                }
                else
                {
                    IsWriteProgBarVisible = MainVm.IsWriteProgBarVisible = true;
                    MainVm.Business.WriteBlocks(blocksToWrite, SelectedInventoryParam.TrasponderType, null);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Conversion Error", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns 4 or 8 bytes according to blockSize, reading the cells in the format given by
        /// the current IsHexChecked value; ASCII cells are first converted to hex text and then
        /// parsed.
        /// </summary>
        public byte[] GetByteArray(DataItem modifiedItem, BlockSizeEnum blockSize)
        {
            List<byte> byteList = new List<byte>();

            if (IsHexChecked)
            {
                if (blockSize == BlockSizeEnum.FourBytes)
                {
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte1));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte2));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte3));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte4));
                }
                else
                {
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte1));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte2));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte3));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte4));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte5));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte6));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte7));
                    byteList.Add(Utils.ConvertHexToByte(modifiedItem.Byte8));
                }
            }
            else
            {
                if (blockSize == BlockSizeEnum.FourBytes)
                {
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte1)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte2)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte3)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte4)));
                }
                else
                {
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte1)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte2)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte3)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte4)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte5)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte6)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte7)));
                    byteList.Add(Utils.ConvertHexToByte(Utils.ConvertToHex(modifiedItem.Byte8)));
                }
            }

            return byteList.ToArray();
        }

        /// <summary>
        /// Clones the rows so edits in the write grid leave the read rows untouched, and unticks
        /// every clone so only rows the user then selects are written.
        /// </summary>
        [RelayCommand]
        private void CopyData()
        {
            // The previous collection is emptied before being replaced, so anything still holding
            // it also sees it empty.
            WriteDataItems.Clear();
            WriteDataItems = new ObservableCollection<DataItem>(ReadDataItems.Select(item => item.Clone()));
            foreach (var item in WriteDataItems)
            {
                item.IsChecked = false;
            }

            // Enabled even when there were no read rows to copy.
            CanWrite = true;
        }

        /// <summary>
        /// The list is cleared before the inventory request, and the first entry is selected only
        /// if the list has entries when ReadInventory returns; otherwise SelectedInventoryParam
        /// keeps its earlier value.
        /// </summary>
        [RelayCommand]
        private void ReadInventory()
        {
            MainVm.InventoryParamsList.Clear();
            MainVm.Business.ReadInventory();
            if (MainVm.InventoryParamsList.Count > 0)
            {
                SelectedInventoryParam = MainVm.InventoryParamsList.FirstOrDefault();
            }
        }
    }
}
