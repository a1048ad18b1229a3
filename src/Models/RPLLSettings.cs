/*
 * Holds the reference loop's working values and on/off states and loads a default setup. Changes
 * are reported two ways: as a property notification for bound views and, for the running state,
 * dividers and frequencies, through RPLLUpdatedEvent for listeners. RefLoOutFreq is a stored
 * value, and nothing in this class recalculates it when RPLLFreq or LoOut_ODiv changes.
 * LoadSettings shows the relation: 960 / 6 = 160 MHz. RPLLLimitValues.CheckLimits reads RPLLFreq,
 * MDiv and RefLoOutFreq from this class.
 */
using CALVILIX.Helpers;
using CALVILIX.Util;
using System;

namespace CALVILIX.Models
{
    /// <summary>
    /// Class contained to RPLL (Reference)
    /// - Values
    /// - States
    /// </summary>
    public class RPLLSettings : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// LoadSettings runs before any listener can attach to RPLLUpdatedEvent, so the initial
        /// values reach no handler.
        /// </summary>
        public RPLLSettings()
        {
            LoadSettings();
        }

        /// <summary>
        /// Reset Initial values
        /// </summary>
        public void Reset()
        {
            // Values are first zeroed and then reloaded, so a listener sees each divider and
            // frequency that was not already 0 change twice: first to 0, then to its default.
            // LoadSettings does not set IsAutomaticRecal or IsRefLoOutEnable, so this method is
            // what returns them to false.
            this.IsRunning = false;
            this.IsAutomaticRecal = false;
            this.IsPollStatus = false;

            this.IsRVCOBufEnable = false;
            this.IsRefLoOutEnable = false;

            this.MDiv = 0;
            this.LoOut_ODiv = 0;
            this.RPLLFreq = 0;
            this.RefLoOutFreq = 0;
            LoadSettings();
        }
        #endregion

        #region Variables
        private bool _isRunning;
        private bool _isPollStatus;
        private bool _isAutomaticRecal;
        private bool _isRefLoOutEnable;
        private bool _isRVCOBufEnable;
        private int _mDiv;
        private int _loOut_ODiv;
        private double _rPLLFreq;
        private double _refLoOutFreq;
        #endregion

        #region Properties
        /// <summary>
        /// Property state when RPLL run management(Set/Get)
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            // Besides the view notification, this setter calls UpdateProperty, so RPLLUpdatedEvent
            // listeners also hear about the change.
            set
            {
                if (_isRunning == value) return;
                _isRunning = value;
                RaisePropertyChanged("IsRunning");
                UpdateProperty("IsRunning");
            }
        }

        /// <summary>
        /// Property state when RPLL status management something wrong happen
        /// </summary>
        public bool IsAutomaticRecal
        {
            get { return _isAutomaticRecal; }
            set
            {
                if (_isAutomaticRecal == value) return;
                _isAutomaticRecal = value;
                RaisePropertyChanged("IsAutomaticRecal");
            }
        }

        /// <summary>
        /// Property state when RPLL checking register PLDLockReg4 
        /// bit_15 is set mean RPLL lock ready fo work 
        /// bit_14 is set mean SPLL lock ready fo work 
        /// </summary>
        public bool IsPollStatus
        {
            get { return _isPollStatus; }
            set
            {
                if (_isPollStatus == value) return;
                _isPollStatus = value;
                RaisePropertyChanged("IsPollStatus");
            }
        }

        /// <summary>
        /// RVCO Select Buffer, "The FOUT_RVCO is optional output signal from the RVCO for test purpose (not recommended to be used)"
        /// </summary>
        public bool IsRVCOBufEnable
        {
            get { return _isRVCOBufEnable; }
            set
            {
                if (_isRVCOBufEnable == value) return;
                _isRVCOBufEnable = value;
                RaisePropertyChanged("IsRVCOBufEnable");
            }
        }
        /// <summary>
        /// FOUT_REF_LO Select Buffer, "FOUT_REF_LO signal is the output of the RVCO after the optional RVCO output enable buffer divided by an output divider."
        /// </summary>
        public bool IsRefLoOutEnable
        {
            get { return _isRefLoOutEnable; }
            set
            {
                if (_isRefLoOutEnable == value) return;
                _isRefLoOutEnable = value;
                RaisePropertyChanged("IsRefLoOutEnable");
            }
        }

        /// <summary>
        /// MDIV feedback Divider
        /// Output divider forthe RPLL path. This divides the RVCO output signal down to REFCOMP frequency REFCOMP = F(RPLL) / MDIV.
        /// Values 4 to 127
        /// </summary>
        public int MDiv
        {
            get { return _mDiv; }
            set
            {
                if (_mDiv == value) return;
                _mDiv = value;
                RaisePropertyChanged("MDiv");
                UpdateProperty("MDiv");
            }
        }

        /// <summary>
        /// FOUT_REF_LO Output Divider
        /// Output divider to generate FOUT_REF_LO frequency from RVCO FOUT_ERF_LO = F(RPLL) / Div(FOUT_REF_LO)
        /// Values 2, 3, 4, 6
        /// </summary>
        public int LoOut_ODiv
        {
            get { return _loOut_ODiv; }
            set
            {
                if (_loOut_ODiv == value) return;
                _loOut_ODiv = value;
                RaisePropertyChanged("LoOut_ODiv");
                UpdateProperty("LoOut_ODiv");
            }
        }

        /// <summary>
        /// Frequency RPLL feedback loop 
        /// Output stage of the RVCO in the RPLL path Frequency RPLL = MDIV * CompFreq
        /// Unity = MHz
        /// </summary>
        public double RPLLFreq
        {
            get { return _rPLLFreq; }
            set
            {
                if (_rPLLFreq == value) return;
                _rPLLFreq = value;
                RaisePropertyChanged("RPLLFreq");
                UpdateProperty("RPLLFreq");
            }
        }

        /// <summary>
        /// Output of RPLL after the feedback multiplier FOUT_REF_LO = F(RPLL) / Div(FOUT_REF_LO)
        /// </summary>
        public double RefLoOutFreq
        {
            get { return _refLoOutFreq; }
            set
            {
                if (_refLoOutFreq == value) return;
                _refLoOutFreq = value;
                RaisePropertyChanged("RefLoOutFreq");
                UpdateProperty("RefLoOutFreq");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// RefLoOutFreq is computed last, from the RPLLFreq and LoOut_ODiv just set, giving 960 / 6
        /// = 160 MHz. The double numerator keeps the division from truncating to an integer.
        /// </summary>
        public void LoadSettings()
        {
            IsRunning = false;
            IsPollStatus = false;
            IsRVCOBufEnable = false;
            MDiv = 25;
            LoOut_ODiv = 6;
            RPLLFreq = 960; //MHz
            RefLoOutFreq = RPLLFreq / LoOut_ODiv;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised through UpdateProperty by the IsRunning, MDiv, LoOut_ODiv, RPLLFreq and
        /// RefLoOutFreq setters, and only when the value actually changes. IsAutomaticRecal,
        /// IsPollStatus and the two buffer flags reach views through property notifications alone.
        /// </summary>
        public EventHandler<PropertyUpdatedEventArgs> RPLLUpdatedEvent;
        public void UpdateProperty(string propertyUpdated)
        {
            // With no subscriber, the null-conditional call does nothing. Each call builds a new
            // PropertyUpdatedEventArgs carrying the property name.
            RPLLUpdatedEvent?.Invoke(this, new PropertyUpdatedEventArgs(propertyUpdated));
        }
        #endregion
    }
}
