/*
 * Holds a message dialog's text, title, size, icon and button choice as properties that raise
 * change notifications, so a bound BasicDialog view follows any change. Each setter first compares
 * the new value with the stored one and returns without notifying when they are equal.
 */
using CALVILIX.Util;

namespace CALVILIX.Tools
{
    public class MessageDialogModel : ViewModelBase
    {
        private string _text;
        private string _title;
        private double _height;
        private double _width;
        private bool _hasIcon;
        private MessageDialogIconEnum _iconType;
        private MessageDialogButtonEnum _buttonType;

        /// <summary>
        /// Starts with empty text and title, a size of 200 wide by 120 high, no icon and the OK
        /// button type, so callers only set what differs.
        /// </summary>
        public MessageDialogModel()
        {
            _text = "";
            _title = "";
            _height = 120;
            _width = 200;
            _hasIcon = false;
            _iconType = MessageDialogIconEnum.None;
            _buttonType = MessageDialogButtonEnum.OK;
        }

        public string Text
        {
            get { return _text; }

            set
            {
                // Assigning the same string again raises no PropertyChanged, so bound views are
                // not refreshed for nothing.
                if (_text == value) return;

                _text = value;
                // The name passed here must match the property name exactly, or bindings on Text
                // never see the update.
                RaisePropertyChanged("Text");
            }
        }

        public string Title
        {
            get { return _title; }

            set
            {
                if (_title == value) return;

                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public double Height
        {
            get { return _height; }

            set
            {
                // This is an exact double comparison, so a value that differs only in its last
                // bits still counts as a change and is notified.
                if (_height == value) return;

                _height = value;
                RaisePropertyChanged("Height");
            }
        }

        public double Width
        {
            get { return _width; }

            set
            {
                if (_width == value) return;

                _width = value;
                RaisePropertyChanged("Width");
            }
        }

        public bool HasIcon
        {
            get { return _hasIcon; }

            set
            {
                // HasIcon is stored apart from IconType; setting one leaves the other as it was.
                if (_hasIcon == value) return;

                _hasIcon = value;
                RaisePropertyChanged("HasIcon");
            }
        }

        public MessageDialogIconEnum IconType
        {
            get { return _iconType; }

            set
            {
                if (_iconType == value) return;

                _iconType = value;
                RaisePropertyChanged("IconType");
            }
        }

        public MessageDialogButtonEnum ButtonType
        {
            get { return _buttonType; }

            set
            {
                if (_buttonType == value) return;

                _buttonType = value;
                RaisePropertyChanged("ButtonType");
            }
        }
    }
}
