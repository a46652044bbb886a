/*
 * Code-behind for the OperationModeView control; it only loads the content defined in its markup.
 */
using System.Windows.Controls;


namespace ZaltaRex.Windows
{
    /// <summary>
    /// Interaktionslogik für OperationModeView.xaml
    /// </summary>
    public partial class OperationModeView : UserControl
    {
        public OperationModeView()
        {
            InitializeComponent();
        }
    }
}
