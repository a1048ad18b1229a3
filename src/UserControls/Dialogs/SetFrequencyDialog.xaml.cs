/*
 * Modal confirm window. Its two buttons record true or false in DialogResult and close the window,
 * so ShowDialog hands the choice back to the code that opened it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVILIX.UserControls.Dialogs
{
    /// <summary>
    /// SetFrequencyDialog.xaml에 대한 相互 작용 논리
    /// </summary>
    public partial class SetFrequencyDialog : System.Windows.Window
    {
        public SetFrequencyDialog()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult works only when the window was shown with ShowDialog; otherwise
            // WPF throws.
            DialogResult = false;
            Close();
        }
    }
}
