/*
 * Starts MainWindow. An exception that escapes a handler is shown in a message dialog and marked
 * handled, so the program stays open.
 */
using System.Windows;
using System.Windows.Threading;
using CALVILIX.Tools;

namespace CALVILIX
{
    public partial class App : Application
    {
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageDialogModel md = new MessageDialogModel
            {
                Title = "CALVILIX Info",
                Text = e.Exception.Message,
                IconType = MessageDialogIconEnum.Error,
                ButtonType = MessageDialogButtonEnum.OK
            };
            MessageDialogManager.Show(md);
            e.Handled = true;
        }
    }
}
