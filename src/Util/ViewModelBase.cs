/*
 * Base of every model and of ES9400Sheet: raises PropertyChanged for the property name that each
 * setter hands it, so bound views refresh.
 */
using System.ComponentModel;

namespace CALVILIX.Util
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; does nothing without a listener.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
