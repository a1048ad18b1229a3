/*
 * The main window: creates the board stand-in and the ES9400Sheet, makes the sheet the DataContext
 * that every page inherits, hands it to the pages that register read-back callbacks, and offers
 * the sheet's commands that belong to no page in its menu. The sine wave under the tabs runs while
 * the SPLL runs.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;
using CALVILIX.Controls;
using ES0003U.Business;

namespace CALVILIX
{
    public partial class MainWindow : Window
    {
        private const string RegisterFileFilter = "Register files (*.txt)|*.txt|All files (*.*)|*.*";

        private readonly ES9400Sheet _es9400Sheet;

        public MainWindow()
        {
            InitializeComponent();

            _es9400Sheet = new ES9400Sheet(this, new PE0003Board());
            DataContext = _es9400Sheet;

            _masterPage.Es9400Sheet = _es9400Sheet;
            _masterPage.RegisterReadOperations();
            _rpllPage.Es9400Sheet = _es9400Sheet;
            _rpllPage.RegisterReadOperations();
            _spllPage.Es9400Sheet = _es9400Sheet;
            _spllPage.RegisterReadOperations();
            _pllTesterPage.Es9400Sheet = _es9400Sheet;
            _pllTesterPage.RegisterReadOperations();

            // Shows every register's current value on the pages just registered.
            _es9400Sheet.UpdateControls();

            _es9400Sheet.SPLLModel.PropertyChanged += SPLLModel_PropertyChanged;
        }

        private void SPLLModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsRunning") return;

            if (_es9400Sheet.SPLLModel.IsRunning) _sineWave.Run();
            else _sineWave.Stop();
        }

        private void OpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = RegisterFileFilter };
            if (dialog.ShowDialog(this) == true)
            {
                _es9400Sheet.OpenFileOperation(dialog.FileName);
            }
        }

        private void SaveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = RegisterFileFilter };
            if (dialog.ShowDialog(this) == true)
            {
                _es9400Sheet.SaveFileOperation(dialog.FileName);
            }
        }

        /// <summary>
        /// Ends both status polls.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            _es9400Sheet.Dispose();
        }
    }
}
