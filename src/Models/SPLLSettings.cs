/*
 * Holds the synthesizer loop's input, dividers, derived frequencies and mode flags, and loads a
 * default setup. Changes are reported to bound views and, for most values, to SPLLUpdatedEvent
 * listeners. The derived values (CompFreq, VCOFreq and the two LO output frequencies) are stored
 * fields. No setter here recomputes them when SynMclkIn or a divider changes, so they stay as last
 * assigned. LoadSettings shows the chain with its defaults: 120 MHz / RDiv 1 = 120 MHz, times IDiv
 * 29 = 3480 MHz, divided by OutputDiv 8 = 435 MHz. SPLLLimitValues.CheckLimits reads these values.
 */
using CALVILIX.Helpers;
using CALVILIX.Util;
using System;

namespace CALVILIX.Models
{
    public class SPLLSettings : ViewModelBase
    {

        /// <summary>
        /// Fields are written directly, so these starting values raise no notification.
        /// LoadSettings then goes through the setters, but it runs before any listener can attach,
        /// so its changes reach no SPLLUpdatedEvent handler. HasOptimisation1 and IsDecimalRounded
        /// start false here and become true in LoadSettings.
        /// </summary>
        public SPLLSettings()
        {
            _isRunning = false;
            _isAutomaticRecal = false;
            _isPollStatus = false;
            _isExternalVCO = false;
            _isFractionalMode = false;
            _hasOptimisation1 = false;
            _isDecimalRounded = false;
            _isLOOut1BufferEnable = true;
            _isLOOut2BufferEnable = false;
            _synMclkIn = 0;
            _rDiv = 0;
            _iDiv = 0;
            _fDiv = 0;
            _compFreq = 0;
            _vCOFreq = 0;
            _outputDiv = 0;
            _lo2OutputFreq = 0;
            _lo1OutputFreq = 0;
            _lockSVCOFreqWithRPLLChanges = false;
            LoadSettings();
        }

        #region variables
        private bool _isRunning;
        private bool _isAutomaticRecal;
        private bool _isPollStatus;
        private bool _isExternalVCO;
        private bool _isFractionalMode;
        private bool _hasOptimisation1;
        private bool _isDecimalRounded;
        private bool _isLOOut1BufferEnable;
        private bool _isLOOut2BufferEnable;
        private double _synMclkIn;
        private int _rDiv;
        private int _iDiv;
        private double _fDiv;
        private double _compFreq;
        private double _vCOFreq;
        private int _outputDiv;
        private double _lo2OutputFreq;
        private double _lo1OutputFreq;
        private bool _lockSVCOFreqWithRPLLChanges;
        #endregion



        #region Properties
        /// <summary>
        /// Property state when RPLL run management(Set/Get)
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                if (_isRunning == value) return;
                _isRunning = value;
                RaisePropertyChanged("IsRunning");
                // Besides the view notification, UpdateProperty forwards the change to
                // SPLLUpdatedEvent listeners.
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
        /// Property state to determine if VCO is external(Set/Get)
        /// </summary>
        public bool IsExternalVCO
        {
            get { return _isExternalVCO; }
            set
            {
                if (_isExternalVCO == value) return;
                _isExternalVCO = value;
                RaisePropertyChanged("IsExternalVCO");
                UpdateProperty("IsExternalVCO");
            }
        }

        /// <summary>
        /// Property state to determine if SPLL using degree equal 0.5(Set/Get)
        /// </summary>
        public bool IsFractionalMode
        {
            get { return _isFractionalMode; }
            set
            {
                if (_isFractionalMode == value) return;
                _isFractionalMode = value;
                RaisePropertyChanged("IsFractionalMode");
                UpdateProperty("IsFractionalMode");
            }
        }

        /// <summary>
        /// Property state to determine if SPLL using Optimize 
        /// </summary>
        public bool HasOptimisation1
        {
            get { return _hasOptimisation1; }
            set
            {
                if (_hasOptimisation1 == value) return;
                _hasOptimisation1 = value;
                RaisePropertyChanged("HasOptimisation1");
                UpdateProperty("HasOptimisation1");
            }
        }

        /// <summary>
        /// Property state to determine if SPLL using degree equal Rounded to nearest 6 decimal place
        /// </summary>
        public bool IsDecimalRounded
        {
            get { return _isDecimalRounded; }
            set
            {
                if (_isDecimalRounded == value) return;
                _isDecimalRounded = value;
                RaisePropertyChanged("IsDecimalRounded");
                UpdateProperty("IsDecimalRounded");
            }
        }

        /// <summary>
        /// Property state to determine if LO1 buffer is enable
        /// </summary>
        public bool IsLO1BufferEnable
        {
            get { return _isLOOut1BufferEnable; }
            set
            {
                // Unlike most setters here, this one and the LO2 setter do not call
                // UpdateProperty, so a buffer change reaches views but not SPLLUpdatedEvent
                // listeners.
                if (_isLOOut1BufferEnable == value) return;
                _isLOOut1BufferEnable = value;
                RaisePropertyChanged("IsLO1BufferEnable");
                // IsLOPathEnable is computed from both buffer flags and has no setter, so it must
                // be announced here or a bound view keeps the old result. For example, turning LO1
                // off while LO2 is off changes IsLOPathEnable from true to false.
                RaisePropertyChanged("IsLOPathEnable");
            }
        }

        /// <summary>
        /// Property state to determine if LO2 buffer is enable
        /// </summary>
        public bool IsLO2BufferEnable
        {
            get { return _isLOOut2BufferEnable; }
            set
            {
                if (_isLOOut2BufferEnable == value) return;
                _isLOOut2BufferEnable = value;
                RaisePropertyChanged("IsLO2BufferEnable");
                RaisePropertyChanged("IsLOPathEnable");
            }
        }

        /// <summary>
        /// Property state to determine if one LO Path buffer is enable
        /// </summary>
        public bool IsLOPathEnable
        {
            // True when at least one LO buffer is enabled. With the defaults, LO1 on and LO2 off,
            // it is true.
            get { return _isLOOut1BufferEnable || _isLOOut2BufferEnable; }
        }
        
        /// <summary>
        /// Property input reference frequency
        /// </summary>
        public double SynMclkIn
        {
            get { return _synMclkIn; }
            set
            {
                // Only the input is stored; CompFreq is not recalculated from it here.
                if (_synMclkIn == value) return;
                _synMclkIn = value;
                RaisePropertyChanged("SynMclkIn");
                UpdateProperty("SynMclkIn");
            }
        }

        /// <summary>
        /// Property digital refrence divider value
        /// </summary>
        public int RDiv
        {
            get { return _rDiv; }
            set
            {
                if (_rDiv == value) return;
                _rDiv = value;
                RaisePropertyChanged("RDiv");
                UpdateProperty("RDiv");
            }
        }

        /// <summary>
        /// Property feedback divider
        /// </summary>
        public int IDiv
        {
            get { return _iDiv; }
            set
            {
                if (_iDiv == value) return;
                _iDiv = value;
                RaisePropertyChanged("IDiv");
                UpdateProperty("IDiv");
            }
        }

        /// <summary>
        /// Property fractional divider
        /// </summary>
        public double FDiv
        {
            get { return _fDiv; }
            set
            {
                if (_fDiv == value) return;
                _fDiv = value;
                RaisePropertyChanged("FDiv");
                UpdateProperty("FDiv");
            }
        }


        /// <summary>
        /// Property comparator frequency = 
        /// F(REFCOMP) = F(IN_SPLL) / RDIV
        /// </summary>
        public double CompFreq
        {
            get { return _compFreq; }
            set
            {
                if (_compFreq == value) return;
                _compFreq = value;
                RaisePropertyChanged("CompFreq");
                UpdateProperty("CompFreq");
            }
        }

        /// <summary>
        /// Property VCO frequency = 
        /// F(VCOFREQ) = F(REFCOMP) * IDIV(+FDIV)
        /// </summary>
        public double VCOFreq
        {
            get { return _vCOFreq; }
            set
            {
                if (_vCOFreq == value) return;
                _vCOFreq = value;
                RaisePropertyChanged("VCOFreq");
                UpdateProperty("VCOFreq");
            }
        }

        /// <summary>
        /// Property output divider
        /// </summary>
        public int OutputDiv
        {
            get { return _outputDiv; }
            set
            {
                if (_outputDiv == value) return;
                _outputDiv = value;
                RaisePropertyChanged("OutputDiv");
                UpdateProperty("OutputDiv");
            }
        }

        /// <summary>
        /// Property LO2 Output frequency
        /// = VCOFreq / OutputDiv
        /// </summary>
        public double LO2OutputFreq
        {
            get { return _lo2OutputFreq; }
            set
            {
                if (_lo2OutputFreq == value) return;
                _lo2OutputFreq = value;
                RaisePropertyChanged("LO2OutputFreq");
                UpdateProperty("LO2OutputFreq");
            }
        }

        /// <summary>
        /// Property LO1 Output frequency
        /// = VCOFreq / OutputDiv
        /// </summary>
        public double LO1OutputFreq
        {
            get { return _lo1OutputFreq; }
            set
            {
                if (_lo1OutputFreq == value) return;
                _lo1OutputFreq = value;
                RaisePropertyChanged("LO1OutputFreq");
                UpdateProperty("LO1OutputFreq");
            }
        }

        /// <summary>
        /// Property Check that SPLL is automatically recalibrating. 
        /// </summary>
        public bool LockSVCOFreqWithRPLLChanges
        {
            get { return _lockSVCOFreqWithRPLLChanges; }
            set
            {
                // This setter does not call UpdateProperty. LoadSettings never sets this flag, so
                // Reset leaves it as it was.
                if (_lockSVCOFreqWithRPLLChanges == value) return;
                _lockSVCOFreqWithRPLLChanges = value;
                RaisePropertyChanged("LockSVCOFreqWithRPLLChanges");
            }
        }
        #endregion

        /// <summary>
        /// Unlike the RPLLSettings reset, values are not zeroed first, so each value changes at
        /// most once. IsAutomaticRecal and LockSVCOFreqWithRPLLChanges are not touched by
        /// LoadSettings and keep their current values.
        /// </summary>
        public void Reset()
        {
            LoadSettings();
        }

        #region Methods 
        public void LoadSettings()
        {
            IsRunning = false;
            IsPollStatus = false;
            HasOptimisation1 = true;
            IsDecimalRounded = true;
            IsLO1BufferEnable = true;
            IsLO2BufferEnable = false;
            IsExternalVCO = false;
            IsFractionalMode = false;
            SynMclkIn = 120; //MHz
            RDiv = 1;
            IDiv = 29;
            FDiv = 0.035004;
            // CompFreq is assigned 120 directly rather than computed. For these defaults it equals
            // SynMclkIn / RDiv = 120 / 1.
            CompFreq = 120; //MHz
            // VCOFreq is taken from CompFreq and IDiv only: 120 * 29 = 3480 MHz. FDiv 0.035004 is
            // not added here, and IsFractionalMode was set false above. The integer IDiv is
            // promoted to double for the product.
            VCOFreq = CompFreq * IDiv;
            OutputDiv = 8;
            // Both LO outputs use the same OutputDiv: 3480 / 8 = 435 MHz each. These lines must
            // stay after VCOFreq and OutputDiv are set, since they read those properties.
            LO2OutputFreq = VCOFreq / OutputDiv;
            LO1OutputFreq = VCOFreq / OutputDiv;
        }

        public void LoadExternalSettings()
        {
            throw new Exception("TO IMPLEMENT");
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised through UpdateProperty by the setters of IsRunning, the mode flags, SynMclkIn,
        /// the dividers and the frequencies, and only on an actual change. IsAutomaticRecal,
        /// IsPollStatus, the buffer flags and LockSVCOFreqWithRPLLChanges are not reported here.
        /// With no subscriber, the null-conditional call does nothing.
        /// </summary>
        public EventHandler<PropertyUpdatedEventArgs> SPLLUpdatedEvent;
        public void UpdateProperty(string propertyUpdated)
        {
            SPLLUpdatedEvent?.Invoke(this, new PropertyUpdatedEventArgs(propertyUpdated));
        }
        #endregion
    }
}
