/*
 * Keeps MclkIn, MclkDiv, MclkOut, SDiv and an enable flag as bindable settings, and keeps limits
 * for three of them in a separate object that flags any value outside its range. On every real
 * change, OtherSettings raises PropertyChanged and then its own OthersUpdatedEvent with the
 * property name, so listeners can react one setting at a time. OtherLimitValues compares only when
 * CheckLimits is handed a settings object; it never subscribes to the settings itself.
 */
using CALVILIX.Helpers;
using CALVILIX.Util;
using System;

namespace CALVILIX.Models
{
    public class OtherLimitValues : ViewModelBase
    {
        private double _max_MclkIn;
        private double _min_MclkIn;
        private double _max_MclkOut;
        private double _min_MclkOut;
        private int _max_SDiv;
        private int _min_SDiv;
        private bool _mclkIn_OutLimit;
        private bool _mclkOut_OutLimit;
        private bool _sDiv_OutLimit;

        // Constructors
        public OtherLimitValues()
        {
            // The fields are set directly, so this part raises nothing. Initialize then goes
            // through the setters, and because each setter ignores an equal value, only limits
            // that differ from zero raise PropertyChanged; Min_MclkOut staying at 0 is silent.
            _max_MclkIn = 0;
            _min_MclkIn = 0;
            _max_MclkOut = 0;
            _min_MclkOut = 0;
            _max_SDiv = 0;
            _min_SDiv = 0;
            _mclkIn_OutLimit = false;
            _mclkOut_OutLimit = false;
            _sDiv_OutLimit = false;

            Initialize();
        }

        // Properties
        public double Max_MclkIn
        {
            get { return _max_MclkIn; }
            set
            {
                if (_max_MclkIn == value) return;
                _max_MclkIn = value;
                RaisePropertyChanged("Max_MclkIn");
            }
        }
        public double Min_MclkIn
        {
            get { return _min_MclkIn; }
            set
            {
                if (_min_MclkIn == value) return;
                _min_MclkIn = value;
                RaisePropertyChanged("Min_MclkIn");
            }
        }
        public double Max_MclkOut
        {
            get { return _max_MclkOut; }
            set
            {
                if (_max_MclkOut == value) return;
                _max_MclkOut = value;
                RaisePropertyChanged("Max_MclkOut");
            }
        }
        public double Min_MclkOut
        {
            get { return _min_MclkOut; }
            set
            {
                if (_min_MclkOut == value) return;
                _min_MclkOut = value;
                RaisePropertyChanged("Min_MclkOut");
            }
        }
        public int Max_SDiv
        {
            get { return _max_SDiv; }
            set
            {
                if (_max_SDiv == value) return;
                _max_SDiv = value;
                RaisePropertyChanged("Max_SDiv");
            }
        }
        public int Min_SDiv
        {
            get { return _min_SDiv; }
            set
            {
                if (_min_SDiv == value) return;
                _min_SDiv = value;
                RaisePropertyChanged("Min_SDiv");
            }
        }
        public bool MclkIn_OutLimit
        {
            get { return _mclkIn_OutLimit; }
            set
            {
                if (_mclkIn_OutLimit == value) return;
                _mclkIn_OutLimit = value;
                RaisePropertyChanged("MclkIn_OutLimit");
            }
        }
        public bool MclkOut_OutLimit
        {
            get { return _mclkOut_OutLimit; }
            set
            {
                if (_mclkOut_OutLimit == value) return;
                _mclkOut_OutLimit = value;
                RaisePropertyChanged("MclkOut_OutLimit");
            }
        }
        public bool SDiv_OutLimit
        {
            get { return _sDiv_OutLimit; }
            set
            {
                if (_sDiv_OutLimit == value) return;
                _sDiv_OutLimit = value;
                RaisePropertyChanged("SDiv_OutLimit");
            }
        }

        // Class methods
        private void Initialize()
        {
            MclkIn_OutLimit = false;
            MclkOut_OutLimit = false;
            SDiv_OutLimit = false;

            LoadLimits();
        }
        public void LoadLimits(int conf = 0)
        {
            // Every value of conf, 0 or any other, loads the default limits.
            switch (conf)
            {
                case 0:
                default:
                    LoadLimitDefault();
                    break;
            }
        }
        private void LoadLimitDefault()
        {
            // Defaults: MclkIn 10 to 40, MclkOut 0 to 120, SDiv 4 to 127.
            Max_MclkIn = 40;
            Min_MclkIn = 10;
            Max_MclkOut = 120;
            Min_MclkOut = 0;
            Max_SDiv = 127;
            Min_SDiv = 4;
        }
        public void CheckLimits(OtherSettings settings)
        {
            // Each check is inclusive at both ends and sets its flag back to false once the value
            // is in range again. With the defaults, MclkIn 38.4 passes, 40.5 sets MclkIn_OutLimit,
            // and SDiv 3 sets SDiv_OutLimit. MclkDiv and MclkOutEnable are not checked. A null
            // settings throws NullReferenceException on the first comparison.
            if (settings.MclkIn <= Max_MclkIn && settings.MclkIn >= Min_MclkIn) MclkIn_OutLimit = false;
            else MclkIn_OutLimit = true;
            if (settings.MclkOut <= Max_MclkOut && settings.MclkOut >= Min_MclkOut) MclkOut_OutLimit = false;
            else MclkOut_OutLimit = true;
            if (settings.SDiv <= Max_SDiv && settings.SDiv >= Min_SDiv) SDiv_OutLimit = false;
            else SDiv_OutLimit = true;
        }
    }

    public class OtherSettings : ViewModelBase
    {
        private double _mclkIn;
        private int _mclkDiv;
        private double _mclkOut;
        private int _sDiv;
        private bool _mclkOutEnable;

        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can also assign or
        /// call it directly. It is called after PropertyChanged, with the name of the changed
        /// property.
        /// </summary>
        public EventHandler<PropertyUpdatedEventArgs> OthersUpdatedEvent;

        // Constructors
        public OtherSettings()
        {
            // LoadSettings runs here, before anything can attach to OthersUpdatedEvent, so these
            // first assignments reach no handler. MclkOutEnable stays false because LoadSettings
            // never sets it.
            _mclkIn = 0;
            _mclkDiv = 0;
            _mclkOut = 0;
            _sDiv = 0;
            _mclkOutEnable = false;
            LoadSettings();
        }

        // Properties
        public double MclkIn
        {
            get { return _mclkIn; }
            set
            {
                if (_mclkIn == value) return;
                _mclkIn = value;
                RaisePropertyChanged("MclkIn");
                UpdateProperty("MclkIn");
            }
        }
        public int MclkDiv
        {
            get { return _mclkDiv; }
            set
            {
                if (_mclkDiv == value) return;
                _mclkDiv = value;
                RaisePropertyChanged("MclkDiv");
                UpdateProperty("MclkDiv");
            }
        }
        public double MclkOut
        {
            get { return _mclkOut; }
            set
            {
                if (_mclkOut == value) return;
                _mclkOut = value;
                RaisePropertyChanged("MclkOut");
                UpdateProperty("MclkOut");
            }
        }
        public int SDiv
        {
            get { return _sDiv; }
            set
            {
                if (_sDiv == value) return;
                _sDiv = value;
                RaisePropertyChanged("SDiv");
                UpdateProperty("SDiv");
            }
        }
        public bool MclkOutEnable
        {
            get { return _mclkOutEnable; }
            set
            {
                if (_mclkOutEnable == value) return;
                _mclkOutEnable = value;
                RaisePropertyChanged("MclkOutEnable");
                UpdateProperty("MclkOutEnable");
            }
        }

        // Class methods
        public void Reset()
        {
            // Only reapplies the defaults: MclkOutEnable is left as it is, and properties already
            // at their default raise nothing.
            LoadSettings();
        }
        public void LoadSettings()
        {
            // Each assignment fires its own events in this order, so a handler sees MclkIn at 38.4
            // while MclkOut still holds its old value. MclkOut is set directly here, not worked
            // out from MclkIn and MclkDiv.
            MclkIn = 38.4;
            MclkDiv = 1;
            SDiv = 8;
            MclkOut = 38.4;
        }
        public void UpdateProperty(string propertyUpdated)
        {
            // Does nothing when no handler is attached.
            if (OthersUpdatedEvent != null)
            {
                OthersUpdatedEvent(this, new PropertyUpdatedEventArgs(propertyUpdated));
            }
        }
    }
}
