/*
 * Code-behind for the ConfigureRFMView control; it only loads the content defined in its markup.
 */
using System.Windows.Controls;

namespace ZaltaRex.Windows
{
    /// <summary>
    /// Interaktionslogik für ConfigureRFMView.xaml
    /// </summary>
    public partial class ConfigureRFMView : UserControl
    {
        public ConfigureRFMView()
        {
            InitializeComponent();
        }
    }
}
