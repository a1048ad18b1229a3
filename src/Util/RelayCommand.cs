/*
 * An ICommand made from an action, as ES9400Sheet builds its command properties. It can always
 * execute, and Execute hands the command parameter to the action.
 */
using System;
using System.Windows.Input;

namespace CALVILIX.Util
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
