/*
 * Holds the allowed ranges for the synthesizer loop, with one out-of-range flag per checked value
 * and all frequencies in MHz. The constructor zeroes every field and then loads the default ranges
 * through the property setters. CheckLimits takes an SPLLSettings instance, compares six of its
 * values with the matching Min and Max pairs and sets each flag, so a view bound to a flag can
 * mark the offending field. Flags change only when CheckLimits or an outside caller assigns them.
 */
using CALVILIX.Util;

namespace CALVILIX.Models
{
    public class SPLLLimitValues : ViewModelBase
    {
        private double _max_SynMclkIn;
        private double _min_SynMclkIn;
        private double _max_CompFreq;
        private double _min_CompFreq;
        private double _max_VCOFreq;
        private double _min_VCOFreq;
        private int _max_RDiv;
        private int _min_RDiv;
        private int _max_IDiv;
        private int _min_IDiv;
        private double _max_FDiv;
        private double _min_FDiv;

        private bool _synMclkIn_OutLimit;
        private bool _compFreq_OutLimit;
        private bool _vCOFreq_OutLimit;
        private bool _lOOutFreq_OutLimit;
        private bool _rDiv_OutLimit;
        private bool _iDiv_OutLimit;
        private bool _fDiv_OutLimit;

        /// <summary>
        /// The zeros are written straight to the fields and never shown, because Initialize
        /// replaces every limit with its default before the constructor returns. The flags keep the
        /// false set here.
        /// </summary>
        public SPLLLimitValues()
        {
            _max_SynMclkIn = 0;
            _min_SynMclkIn = 0;
            _max_CompFreq = 0;
            _min_CompFreq = 0;
            _max_VCOFreq = 0;
            _min_VCOFreq = 0;
            _max_RDiv = 0;
            _min_RDiv = 0;
            _max_IDiv = 0;
            _min_IDiv = 0;
            _max_FDiv = 0;
            _min_FDiv = 0;

            _synMclkIn_OutLimit = false;
            _compFreq_OutLimit = false;
            _vCOFreq_OutLimit = false;
            _lOOutFreq_OutLimit = false;
            _rDiv_OutLimit = false;
            _iDiv_OutLimit = false;
            _fDiv_OutLimit = false;
            Initialize();
        }

        public double Max_SynMclkIn
        {
            get { return _max_SynMclkIn; }
            set
            {
                // An unchanged value returns early, so repeating LoadLimits raises no
                // notification.
                if (this._max_SynMclkIn == value) return;
                _max_SynMclkIn = value;
                RaisePropertyChanged("Max_SynMclkIn");
            }
        }

        public double Min_SynMclkIn
        {
            get { return _min_SynMclkIn; }
            set
            {
                if (this._min_SynMclkIn == value) return;
                _min_SynMclkIn = value;
                RaisePropertyChanged("Min_SynMclkIn");
            }
        }

        public double Max_CompFreq
        {
            get { return _max_CompFreq; }
            set
            {
                if (this._max_CompFreq == value) return;
                _max_CompFreq = value;
                RaisePropertyChanged("Max_CompFreq");
            }
        }

        public double Min_CompFreq
        {
            get { return _min_CompFreq; }
            set
            {
                if (this._min_CompFreq == value) return;
                _min_CompFreq = value;
                RaisePropertyChanged("Min_CompFreq");
            }
        }

        public double Max_VCOFreq
        {
            get { return _max_VCOFreq; }
            set
            {
                if (this._max_VCOFreq == value) return;
                _max_VCOFreq = value;
                RaisePropertyChanged("Max_VCOFreq");
            }
        }

        public double Min_VCOFreq
        {
            get { return _min_VCOFreq; }
            set
            {
                if (this._min_VCOFreq == value) return;
                _min_VCOFreq = value;
                RaisePropertyChanged("Min_VCOFreq");
            }
        }

        public int Max_RDiv
        {
            get { return _max_RDiv; }
            set
            {
                if (this._max_RDiv == value) return;
                _max_RDiv = value;
                RaisePropertyChanged("Max_RDiv");
            }
        }

        public int Min_RDiv
        {
            get { return _min_RDiv; }
            set
            {
                if (this._min_RDiv == value) return;
                _min_RDiv = value;
                RaisePropertyChanged("Min_RDiv");
            }
        }

        public int Max_IDiv
        {
            get { return _max_IDiv; }
            set
            {
                if (this._max_IDiv == value) return;
                _max_IDiv = value;
                RaisePropertyChanged("Max_IDiv");
            }
        }

        public int Min_IDiv
        {
            get { return _min_IDiv; }
            set
            {
                if (this._min_IDiv == value) return;
                _min_IDiv = value;
                RaisePropertyChanged("Min_IDiv");
            }
        }

        /// <summary>
        /// FDiv limits are doubles, unlike the integer RDiv and IDiv limits, because FDiv is
        /// checked against the fractional window -0.5..0.5.
        /// </summary>
        public double Max_FDiv
        {
            get { return _max_FDiv; }
            set
            {
                if (this._max_FDiv == value) return;
                _max_FDiv = value;
                RaisePropertyChanged("Max_FDiv");
            }
        }

        public double Min_FDiv
        {
            get { return _min_FDiv; }
            set
            {
                if (this._min_FDiv == value) return;
                _min_FDiv = value;
                RaisePropertyChanged("Min_FDiv");
            }
        }

        public bool SynMclkIn_OutLimit
        {
            get { return _synMclkIn_OutLimit; }
            set
            {
                if (this._synMclkIn_OutLimit == value) return;
                _synMclkIn_OutLimit = value;
                RaisePropertyChanged("SynMclkIn_OutLimit");
            }
        }

        public bool CompFreq_OutLimit
        {
            get { return _compFreq_OutLimit; }
            set
            {
                if (this._compFreq_OutLimit == value) return;
                _compFreq_OutLimit = value;
                RaisePropertyChanged("CompFreq_OutLimit");
            }
        }

        public bool LOOutFreq_OutLimit
        {
            get { return _lOOutFreq_OutLimit; }
            set
            {
                if (this._lOOutFreq_OutLimit == value) return;
                _lOOutFreq_OutLimit = value;
                RaisePropertyChanged("LOOutFreq_OutLimit");
            }
        }

        public bool VCOFreq_OutLimit
        {
            get { return _vCOFreq_OutLimit; }
            set
            {
                if (this._vCOFreq_OutLimit == value) return;
                _vCOFreq_OutLimit = value;
                RaisePropertyChanged("VCOFreq_OutLimit");
            }
        }

        public bool RDiv_OutLimit
        {
            get { return _rDiv_OutLimit; }
            set
            {
                if (this._rDiv_OutLimit == value) return;
                _rDiv_OutLimit = value;
                RaisePropertyChanged("RDiv_OutLimit");
            }
        }

        public bool IDiv_OutLimit
        {
            get { return _iDiv_OutLimit; }
            set
            {
                if (this._iDiv_OutLimit == value) return;
                _iDiv_OutLimit = value;
                RaisePropertyChanged("IDiv_OutLimit");
            }
        }

        public bool FDiv_OutLimit
        {
            get { return _fDiv_OutLimit; }
            set
            {
                if (this._fDiv_OutLimit == value) return;
                _fDiv_OutLimit = value;
                RaisePropertyChanged("FDiv_OutLimit");
            }
        }


         /// <summary>
        /// Initialise limite avec configuration internes,
        /// soit par défaut
        /// </summary>
        private void Initialize()
        {
            LoadLimits();
        }

        /// <summary>
        /// Chargement des limites selon le type demandé
        /// -Configuration par défaut
        /// </summary>
        /// <param name="conf"></param>
        public void LoadLimits(int conf = 0)
        {
            // Every value of conf, 0 or not, loads the same default limits.
            switch (conf)
            {
                case 0:
                    LoadLimitDefault();
                    break;
                default:
                    LoadLimitDefault();
                    break;
            }
        }

        /// <summary>
        /// Limites par défaut
        /// </summary>
        private void LoadLimitDefault()
        {
            // Input and comparison frequency share the 10..120 MHz window. With RDiv 1, any
            // allowed input gives an allowed comparison frequency. If CompFreq held 15 / 2 = 7.5
            // MHz, CheckLimits would flag it even though the 15 MHz input passes.
            Max_SynMclkIn = 120; //MHz
            Min_SynMclkIn = 10;  //MHz
            Max_CompFreq = 120;  //MHz
            Min_CompFreq = 10;   //MHz
            Max_VCOFreq = 4099;  //MHz
            Min_VCOFreq = 2700;  //MHz
            Max_RDiv = 1024;
            Min_RDiv = 1;
            Max_IDiv = 2047;
            Min_IDiv = 8;
            Max_FDiv = 0.500;
            Min_FDiv = -0.500;

        }

        /// <summary>
        /// Each test is inclusive at both ends and sets its flag true only when the value is
        /// outside. Tracing the SPLLSettings defaults: SynMclkIn 120 and CompFreq 120 sit exactly
        /// on the upper bound and pass. VCOFreq 3480 lies in 2700..4099, RDiv 1 equals the minimum,
        /// and IDiv 29 and FDiv 0.035004 are inside, so every flag ends false. A NaN value fails
        /// both comparisons and sets its flag true.
        /// </summary>
        public void CheckLimits(SPLLSettings settings)
        {
            if (settings.SynMclkIn <= this.Max_SynMclkIn && settings.SynMclkIn >= this.Min_SynMclkIn)
                this.SynMclkIn_OutLimit = false;
            else
                this.SynMclkIn_OutLimit = true;

            if (settings.CompFreq <= this.Max_CompFreq && settings.CompFreq >= this.Min_CompFreq)
                this.CompFreq_OutLimit = false;
            else
                this.CompFreq_OutLimit = true;

            // The stored VCOFreq is checked on its own, independent of the IDiv check. With
            // CompFreq 120, an integer IDiv must lie between 23 and 34 to pass: 120 * 23 = 2760
            // and 120 * 34 = 4080 are inside, while 120 * 22 = 2640 and 120 * 35 = 4200 are not.
            if (settings.VCOFreq <= this.Max_VCOFreq && settings.VCOFreq >= this.Min_VCOFreq)
                this.VCOFreq_OutLimit = false;
            else
                this.VCOFreq_OutLimit = true;

            if (settings.RDiv <= this.Max_RDiv && settings.RDiv >= this.Min_RDiv)
                this.RDiv_OutLimit = false;
            else
                this.RDiv_OutLimit = true;

            if (settings.IDiv <= this.Max_IDiv && settings.IDiv >= this.Min_IDiv)
                this.IDiv_OutLimit = false;
            else
                this.IDiv_OutLimit = true;

            if (settings.FDiv <= this.Max_FDiv && settings.FDiv >= this.Min_FDiv)
                this.FDiv_OutLimit = false;
            else
                this.FDiv_OutLimit = true;
        }
    }
}
