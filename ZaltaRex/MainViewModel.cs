/*
 * Runs the main window: Connection builds an IBusiness from the serial settings saved by
 * ConfigureViewModel, subscribes to its events through Listen and opens it, and the button
 * commands then call the business methods. Every event handler goes through OnUi, so the message
 * log, the inventory list, the firmware progress and the two child view models change only on the
 * UI thread, even when the firmware update raises events from a background task.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using KIxmerixBusinessCommunicationLayer.Abstract;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using VeldeVex.Concrete.Serial;
using VeldeVex.Concrete.Serial.COMNet;
using Microsoft.Win32;
using Newtonsoft.Json;
using ZaltaRex.Classes;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.IO;
using CommunityToolkit.Mvvm.Input;
using ZaltaRex.ViewModels;
using ZaltaRex.Windows;

namespace ZaltaRex
{
    /// <summary>
    /// Argument of ConnectionCommand: CanConnection enables Connect only while disconnected, and
    /// Disconnect and Reconnect only while connected.
    /// </summary>
    public enum ConnectionStatusEnum
    {
        Connect,
        Disconnect,
        Reconnect
    }

    /// <summary>
    /// View model of the main window: the connection to the reader, its commands, the message log and the other view models
    /// </summary>
    public partial class MainViewModel : ObservableObject
    {
        [ObservableProperty]
        private LocalizedStrings _strings;

        /// <summary>
        /// Null until the first Connection that gets a valid creator; each Connect or Reconnect
        /// replaces it with a new one.
        /// </summary>
        [ObservableProperty]
        private IBusiness _business;

        /// <summary>
        /// A change re-evaluates CanConnection, so the enabled state of the connection buttons
        /// swaps.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ConnectionCommand))]
        private bool _isConnected;

        [ObservableProperty]
        private ObservableCollection<InventoryParameter> _inventoryParamsList = new();

        [ObservableProperty]
        private bool _isWriteProgBarVisible;

        [ObservableProperty]
        private ObservableCollection<string> _messages = new();

        [ObservableProperty]
        private string _command = string.Empty;

        [ObservableProperty]
        private int _firmwareProgress;

        [ObservableProperty]
        private int _firmwareBlocks = 1;

        public ReadWriteViewModel ReadWriteVm { get; }

        public ConfigureRFMViewModel ConfigureRFMVm { get; }

        public MainViewModel()
        {
            Strings = App.LocalizedStrings;
            ReadWriteVm = new ReadWriteViewModel(this);
            ConfigureRFMVm = new ConfigureRFMViewModel(this);
        }

        /// <summary>
        /// Connect, disconnect or reconnect the reader with the saved serial settings
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanConnection))]
        private void Connection(ConnectionStatusEnum status)
        {
            // The old line is closed and the state cleared first, so a failed Reconnect or a
            // refused port leaves the view disconnected, not on the old line.
            Business?.Close();
            IsConnected = false;
            if (status == ConnectionStatusEnum.Disconnect)
                return;

            // The file written by ConfigureViewModel.Save is read on every call, so changed
            // settings apply at the next Connect or Reconnect.
            SerialParameters serial = JsonHandler.LoadSerialParameters(ConfigureViewModel.SerialParametersFile);
            ParametersSerialConnection comParameters = new ParametersSerialConnection
            {
                PortName = serial.PortNumber,
                BaudRate = serial.Baudrate,
                DataBits = serial.DataBits,
                StopBits = serial.StopBits,
                Parity = serial.Parity,
                TimeoutResponse = serial.Timeout
            };
            // When isValid is false, for example for an empty port name, there is no creator and
            // nothing is opened.
            var (creator, isValid) = BusinessFactory.GetBusinessCreator(serial.PortNumber, comParameters);
            if (!isValid)
            {
                ShowError("PortError");
                return;
            }

            Business = creator;
            // Handlers are attached before Open, so an error raised while opening the line already
            // reaches ShowError.
            Listen(Business);
            IsConnected = Business.Open(serial.PortNumber, comParameters);
        }

        private bool CanConnection(ConnectionStatusEnum status)
        {
            // Not connected: Connect gives true != false, which is enabled, while Disconnect and
            // Reconnect give false != false, which is disabled; connected, the results swap.
            return (status == ConnectionStatusEnum.Connect) != IsConnected;
        }

        [RelayCommand]
        private void OpenConfigure()
        {
            new ConfigureWindow(new ConfigureViewModel()).ShowDialog();
        }

        [RelayCommand]
        private void OpenConfigureRFM()
        {
            new ConfigureRFMWindow(ConfigureRFMVm).ShowDialog();
        }

        [RelayCommand]
        private void ReadSerialNumber()
        {
            Business.ReadSerialNumber();
        }

        [RelayCommand]
        private void TriggerOn()
        {
            Business.TriggerON();
        }

        [RelayCommand]
        private void TriggerOff()
        {
            Business.TriggerOFF();
        }

        [RelayCommand]
        private void ReadInventory()
        {
            // Emptied first because InventoryReceived adds one entry per transponder, so the list
            // then holds only this reading.
            InventoryParamsList.Clear();
            Business.ReadInventory();
        }

        [RelayCommand]
        private void SendCommand()
        {
            Business.WriteCommand(Command);
        }

        /// <summary>
        /// Send the firmware file chosen by the user, in the background: the progress comes from BlockFirmwareUpdateReceived
        /// </summary>
        [RelayCommand]
        private void UpdateFirmware()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Firmware (*.bin;*.hex)|*.bin;*.hex|All files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                // For a 150-byte file the count below is (150 + 63) / 64 = 3, the same number of
                // 64-byte chunks the layer sends; an empty file gives 0.
                byte[] firmware = File.ReadAllBytes(openFileDialog.FileName);
                // The reader takes the firmware in blocks of 64 bytes
                FirmwareBlocks = (firmware.Length + 63) / 64;
                FirmwareProgress = 0;
                // A local copy, so the background task keeps using this instance even if
                // Connection replaces Business meanwhile.
                IBusiness business = Business;
                Task.Run(() => business.UpdateFirmware(firmware));
            }
        }

        [RelayCommand]
        private void Clear()
        {
            Messages.Clear();
        }

        /// <summary>
        /// Handle every event of the reader layer on the UI thread
        /// </summary>
        private void Listen(IBusiness business)
        {
            business.MessageSended += (sender, e) => OnUi(() => Messages.Add("> " + Text(e)));
            business.MessageReceived += (sender, e) => OnUi(() => Messages.Add("< " + Text(e)));
            business.ConfigurationReceived += (sender, e) => OnUi(() => ConfigurationReceived(JsonConvert.DeserializeObject<ConfigurationParameter>(Text(e))));
            business.InventoryReceived += (sender, e) => OnUi(() => InventoryParamsList.Add(JsonConvert.DeserializeObject<InventoryParameter>(Text(e))));
            business.ReadTrasponderReceived += (sender, e) => OnUi(() => ReadTrasponderReceived(JsonConvert.DeserializeObject<List<Block>>(Text(e))));
            business.WriteBlockReceived += (sender, e) => OnUi(() => WriteBlockReceived(Text(e)));
            // The message is the 1-based number of the block just acknowledged, so the progress
            // reaches FirmwareBlocks with the last block.
            business.BlockFirmwareUpdateReceived += (sender, e) => OnUi(() => FirmwareProgress = int.Parse(Text(e)));
            business.ErrorReceived += (sender, e) => OnUi(() => ShowError(Text(e)));
        }

        private void ConfigurationReceived(ConfigurationParameter parameters)
        {
            ConfigureRFMVm.ConfigurationParameters = parameters;
            ConfigureRFMVm.UpdateTypesChecked(parameters);
        }

        private void ReadTrasponderReceived(List<Block> blocks)
        {
            // An empty list means no transponder answered, and the grid keeps its rows.
            if (blocks.Count > 0)
            {
                ReadWriteVm.UpdateDataGridRows(blocks);
            }
        }

        private void WriteBlockReceived(string answer)
        {
            Messages.Add("< " + answer);
            // One answer per written block: when the count reaches MaxBlocks, both write progress
            // bars are hidden.
            ReadWriteVm.Progress++;
            if (ReadWriteVm.Progress >= ReadWriteVm.MaxBlocks)
            {
                IsWriteProgBarVisible = ReadWriteVm.IsWriteProgBarVisible = false;
            }
        }

        /// <summary>
        /// Show an error by its text in the user's language
        /// </summary>
        /// <param name="key">Error key, as LocalizedStrings reads it</param>
        private void ShowError(string key)
        {
            // Falls back to the key itself, so device answers such as E01, or exception names
            // without a resource entry, are shown as they are.
            string text = Resources.Strings.ResourceManager.GetString(key) ?? key;
            Messages.Add(text);
            MessageBox.Show(text, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private static string Text(EventArgs e)
        {
            return ((COMReceiveMessageHandlerArgs)e).Message;
        }

        private static void OnUi(Action action)
        {
            // Dispatcher.Invoke blocks a background caller until the UI thread has run the action;
            // called on the UI thread, it runs the action at once.
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
