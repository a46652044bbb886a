/*
 * A modal yes/no dialog: the caller supplies the message and both button captions, shows it with
 * ShowDialog and reads Result afterwards.
 */
using System.Windows;

namespace ZaltaRex.Windows
{
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Stays false unless the yes button was clicked, so closing the dialog any other way
        /// counts as no.
        /// </summary>
        public bool Result { get; private set; }

        public CustomMessageBox(string message, string yesText, string noText)
        {
            InitializeComponent();
            MessageText.Text = message;
            YesButton.Content = yesText;
            NoButton.Content = noText;
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Result = false;
            Close();
        }
    }
}
