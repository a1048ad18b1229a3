/*
 * Modal message window that shows whatever its DataContext binds. OK only closes it without
 * setting DialogResult, so ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVILIX.UserControls.DialogControl
{
    /// <summary>
    /// BasicDialog.xaml에 대한 相互 작용 논리
    /// </summary>
    public partial class BasicDialog : Window
    {

        public BasicDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
