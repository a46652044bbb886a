/*
 * Shows the configuration view model in a draggable window and asks before closing. A close that
 * does not come from the confirm or cancel button opens a CustomMessageBox with the localized
 * changes message, and declining it cancels the close.
 */
using System.Windows;
using System.Windows.Input;

namespace ZaltaRex.Windows
{
    /// <summary>
    /// Interaktionslogik für ConfigureWindow.xaml
    /// </summary>
    public partial class ConfigureWindow : Window
    {
        private ZaltaRex.ViewModels.ConfigureViewModel _vm;
        private LocalizedStrings _localizedStrings;
        private bool _isConfirmed = false;

        public ConfigureWindow(ZaltaRex.ViewModels.ConfigureViewModel vm)
        {
            // DataContext is set before InitializeComponent so bindings resolve against the view
            // model as the markup loads.
            DataContext = vm;
            _vm = vm;
            _localizedStrings = vm.Strings;
            InitializeComponent();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            
            // CustomMessageBox.Result starts as false, so dismissing the box without a button also
            // cancels this close.
            if (!_isConfirmed)
            {
                var messageBox = new CustomMessageBox(_localizedStrings.ChangesMessage, _localizedStrings.Ok, _localizedStrings.Cancel);
                messageBox.ShowDialog();

                if (!messageBox.Result) // Falls Abbrechen oder ESC gedrückt wird
                {
                    e.Cancel = true;
                    return;
                }
            }
            base.OnClosing(e);
        }
        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            // Close triggers OnClosing synchronously while the flag is true, so no prompt appears;
            // the reset makes later closes prompt again.
            _isConfirmed = true;
            Close();
            _isConfirmed = false;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _isConfirmed = true;
            Close();
            _isConfirmed = false;
        }
    }
}
