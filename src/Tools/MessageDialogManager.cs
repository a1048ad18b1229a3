/*
 * Shows a message modally. It binds the model to a new BasicDialog owned by the shared
 * WindowOwner, then returns ShowDialog's result once the dialog closes.
 */
using CALVILIX.UserControls.DialogControl;
using System.Windows;

namespace CALVILIX.Tools
{
    public class MessageDialogManager
    {
        public static Window WindowOwner { get; set; }

        public static bool? Show(MessageDialogModel model)
        {
            var dialog = new BasicDialog();
            dialog.DataContext = model;
            dialog.Owner = WindowOwner;

            return dialog.ShowDialog();
        }
    }
}
