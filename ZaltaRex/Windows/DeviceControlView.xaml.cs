/*
 * Code-behind for the DeviceControlView control; it only loads the content defined in its markup.
 */
using System.Windows.Controls;

namespace ZaltaRex.Windows
{
    /// <summary>
    /// Interaktionslogik für DeviceControlView.xaml
    /// </summary>
    public partial class DeviceControlView : UserControl
    {
        public DeviceControlView()
        {
            InitializeComponent();
        }
    }
}
