/*
 * Code-behind for the ConfigurationView control; it only loads the content defined in its markup.
 */
using System.Windows.Controls;

namespace ZaltaRex.Windows
{
    /// <summary>
    /// Interaktionslogik für ConfigurationView.xaml
    /// </summary>
    public partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
