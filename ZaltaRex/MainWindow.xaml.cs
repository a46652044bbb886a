/*
 * Code-behind for the main window. It sets a new MainViewModel as the data context, handles the
 * close and minimize buttons, and switches the culture to the selected language item's Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZaltaRex
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainViewModel();
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();

            // Vollständiges Herunterfahren der Anwendung
            Application.Current.Shutdown();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItem = LanguageComboBox.SelectedItem as ComboBoxItem;
            // There is no selection, or the item is not a ComboBoxItem.
            if (selectedItem != null)
            {
                // Every language item needs a Tag, since calling ToString on a null Tag throws.
                App.LocalizedStrings.SetCulture(selectedItem.Tag.ToString());
            }
        }

    }

}
