/*
 * Modal OK/Cancel window. OK sets DialogResult to true and Cancel sets it to false, then each
 * closes the window, so the caller's ShowDialog returns that value.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVILIX.UserControls.Dialogs
{
    /// <summary>
    /// SetLOFrequencyDialog.xaml에 대한 相互 작용 논리
    /// </summary>
    public partial class SetLOFrequencyDialog : System.Windows.Window
    {
        public SetLOFrequencyDialog()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set on a window opened with ShowDialog; on any other window
            // it throws.
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
