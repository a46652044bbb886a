/*
 * Holds the bindable texts for the RFM configuration screen: a serial number value, four tab
 * titles and the OK and Cancel button captions. Each [ObservableProperty] field is exposed as a
 * public property that raises change notifications for bindings, and the shared localized strings
 * are taken from App.LocalizedStrings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace ZaltaRex.ViewModels
{
    public partial class ConfigureRFMViewModel : ObservableObject
    {
        private readonly LocalizedStrings _localizedStrings;

        [ObservableProperty]
        private string sendSerialNumber;

        [ObservableProperty]
        private string configurationTabTitle;

        [ObservableProperty]
        private string readWriteTabTitle;

        [ObservableProperty]
        private string deviceControlTabTitle;

        [ObservableProperty]
        private string transponderTabTitle;

        [ObservableProperty]
        private string okButton;

        [ObservableProperty]
        private string cancelButton;
        

        public ConfigureRFMViewModel()
        {
            _localizedStrings = App.LocalizedStrings;
        }
    }
}
