/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;


namespace ZaltaRex.OperationModeViews
{
    /// <summary>
    /// Interaction logic for ReadOperationMode.xaml
    /// </summary>
    public partial class ReadOperationMode : UserControl
    {
        public ReadOperationMode()
        {
            // Loads the XAML content; named elements exist only after this.
            InitializeComponent();
        }

    }
}
