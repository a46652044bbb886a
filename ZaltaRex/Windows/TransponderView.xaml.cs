/*
 * Code-behind for the TransponderView control; it only loads the content defined in its markup.
 */
using System.Windows.Controls;

namespace ZaltaRex.Windows
{
    /// <summary>
    /// Interaktionslogik für TransponderView.xaml
    /// </summary>
    public partial class TransponderView : UserControl
    {
        public TransponderView()
        {
            InitializeComponent();
        }
    }
}
