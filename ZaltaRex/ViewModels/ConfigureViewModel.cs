/*
 * Loads the serial settings from SerialParametersFile into bindable properties when the window is
 * built, and Save writes them all back. MainViewModel reads the same file on each Connect or
 * Reconnect.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.IO;
using System.IO.Ports;
using ZaltaRex.Classes;

namespace ZaltaRex.ViewModels
{
    /// <summary>
    /// View model of the serial settings window: the settings are kept in a JSON file beside the program
    /// </summary>
    public partial class ConfigureViewModel : ObservableObject
    {
        /// <summary>
        /// Under the program's base directory, so the file does not depend on the working
        /// directory.
        /// </summary>
        public static readonly string SerialParametersFile = Path.Combine(AppContext.BaseDirectory, "SerialParameters.json");

        [ObservableProperty]
        private LocalizedStrings _strings;

        [ObservableProperty]
        private string _portNumber;

        [ObservableProperty]
        private int _baudrate;

        [ObservableProperty]
        private int _timeout;

        [ObservableProperty]
        private int _dataBits;

        [ObservableProperty]
        private StopBits _stopBits;

        [ObservableProperty]
        private Parity _parity;

        /// <summary>
        /// Queried again on each read, so the list shows the ports present when it is bound.
        /// </summary>
        public string[] PortNames => SerialPort.GetPortNames();

        public ConfigureViewModel()
        {
            Strings = App.LocalizedStrings;

            SerialParameters parameters = JsonHandler.LoadSerialParameters(SerialParametersFile);
            PortNumber = parameters.PortNumber;
            Baudrate = parameters.Baudrate;
            Timeout = parameters.Timeout;
            DataBits = parameters.DataBits;
            StopBits = parameters.StopBits;
            Parity = parameters.Parity;
        }

        [RelayCommand]
        private void Save()
        {
            // An open line keeps its old settings; the new ones apply only at the next Connect or
            // Reconnect.
            JsonHandler.SaveSerialParams(SerialParametersFile, new SerialParameters
            {
                PortNumber = PortNumber,
                Baudrate = Baudrate,
                Timeout = Timeout,
                DataBits = DataBits,
                StopBits = StopBits,
                Parity = Parity
            });
        }
    }
}
