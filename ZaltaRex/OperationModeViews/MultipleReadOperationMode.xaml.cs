/*
 * Code-behind for a WPF user control that has no logic beyond loading its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZaltaRex.OperationModeViews
{
    /// <summary>
    /// Interaction logic for MultipleReadOperationMode.xaml
    /// </summary>
    public partial class MultipleReadOperationMode : UserControl
    {
        public MultipleReadOperationMode()
        {
            // Loads the XAML content, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
