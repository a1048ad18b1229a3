/*
 * Holds the allowed ranges for the reference loop and flags which current values fall outside
 * them. At construction the inductor choices are built first and the default limits are loaded
 * after them. The selected inductor index picks the RPLLFreq window, so changing
 * SelectedExternalL1Inductor rewrites Max_RPLLFreq, Min_RPLLFreq and the description text.
 * CheckLimits compares an RPLLSettings instance against the current limits and sets the three
 * OutLimit flags, and each flag change raises a property notification for bound views. The two
 * inductor lists are parallel: one index gives both an inductor value and its frequency window.
 */
using CALVILIX.Util;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CALVILIX.Models
{
    public class RPLLLimitValues : ViewModelBase
    {
        private double _max_RPLLFreq;
        private double _min_RPLLFreq;
        private int _max_MDiv;
        private int _min_MDiv;
        private double _max_RefLoOutFreq;
        private double _min_RefLoOutFreq;

        private bool _rPLLFreq_OutLimit;
        private bool _mDiv_OutLimit;
        private bool _refLoOutFreq_OutLimit;
        private ObservableCollection<string> _externalL1InductorList;
        private ObservableCollection<string> _externalL1InductorFrequencyRange;
        private int _selectedExternalL1Inductor;
        private string _externalL1InductorDescription;

        /// <summary>
        /// Order matters here: InitializeInductor must run before Initialize. The default load
        /// calls ChangeRVCORangeByL1, which indexes _externalL1InductorFrequencyRange and would
        /// throw NullReferenceException if that list were still null.
        /// </summary>
        public RPLLLimitValues()
        {
            _max_RPLLFreq = 0;
            _min_RPLLFreq = 0;
            _max_MDiv = 0;
            _min_MDiv = 0;
            _max_RefLoOutFreq = 0;
            _min_RefLoOutFreq = 0;

            _rPLLFreq_OutLimit = false;
            _mDiv_OutLimit = false;
            _refLoOutFreq_OutLimit = false;
            InitializeInductor();
            Initialize();


        }


        public double Max_RPLLFreq
        {
            get { return _max_RPLLFreq; }
            set
            {
                // An unchanged value returns early, so reloading the same limits raises no
                // notification.
                if (this._max_RPLLFreq == value) return;
                _max_RPLLFreq = value;
                RaisePropertyChanged("Max_RPLLFreq");
            }
        }

        public double Min_RPLLFreq
        {
            get { return _min_RPLLFreq; }
            set
            {
                if (this._min_RPLLFreq == value) return;
                _min_RPLLFreq = value;
                RaisePropertyChanged("Min_RPLLFreq");
            }
        }

        public int Max_MDiv
        {
            get { return _max_MDiv; }
            set
            {
                if (this._max_MDiv == value) return;
                _max_MDiv = value;
                RaisePropertyChanged("Max_MDiv");
            }
        }

        public int Min_MDiv
        {
            get { return _min_MDiv; }
            set
            {
                if (this._min_MDiv == value) return;
                _min_MDiv = value;
                RaisePropertyChanged("Min_MDiv");
            }
        }

        public double Max_RefLoOutFreq
        {
            get { return _max_RefLoOutFreq; }
            set
            {
                if (this._max_RefLoOutFreq == value) return;
                _max_RefLoOutFreq = value;
                RaisePropertyChanged("Max_RefLoOutFreq");
            }
        }

        public double Min_RefLoOutFreq
        {
            get { return _min_RefLoOutFreq; }
            set
            {
                if (this._min_RefLoOutFreq == value) return;
                _min_RefLoOutFreq = value;
                RaisePropertyChanged("Min_RefLoOutFreq");
            }
        }

        public bool RPLLFreq_OutLimit
        {
            get { return _rPLLFreq_OutLimit; }
            set
            {
                if (this._rPLLFreq_OutLimit == value) return;
                _rPLLFreq_OutLimit = value;
                RaisePropertyChanged("RPLLFreq_OutLimit");
            }
        }

        public bool MDiv_OutLimit
        {
            get { return _mDiv_OutLimit; }
            set
            {
                if (this._mDiv_OutLimit == value) return;
                _mDiv_OutLimit = value;
                RaisePropertyChanged("MDiv_OutLimit");
            }
        }

        public bool RefLoOutFreq_OutLimit
        {
            get { return _refLoOutFreq_OutLimit; }
            set
            {
                if (this._refLoOutFreq_OutLimit == value) return;
                _refLoOutFreq_OutLimit = value;
                RaisePropertyChanged("RefLoOutFreq_OutLimit");
            }
        }

        /// <summary>
        /// List of value associated with Inductor used to set RPLL RVCO
        /// </summary>
        public ObservableCollection<string> ExternalL1InductorList
        {
            get { return _externalL1InductorList; }
            set
            {
                if (this._externalL1InductorList == value) return;
                _externalL1InductorList = value;
                RaisePropertyChanged("ExternalL1InductorList");
            }
        }
        /// <summary>
        /// List of value associated with Inductor frequency range values 
        /// </summary>
        public ObservableCollection<string> ExternalL1InductorFrequencyRange
        {
            get { return _externalL1InductorFrequencyRange; }
            set
            {
                if (this._externalL1InductorFrequencyRange == value) return;
                _externalL1InductorFrequencyRange = value;
                RaisePropertyChanged("ExternalL1InductorFrequencyRange");
            }
        }

        /// <summary>
        /// Index into both ExternalL1InductorList and ExternalL1InductorFrequencyRange, expected 0
        /// to 3. The setter applies the matching RPLLFreq window before announcing its own change,
        /// so a view reacting to the new selection already sees the new limits. Assigning the
        /// current index again does nothing, not even reapplying the window.
        /// </summary>
        public int SelectedExternalL1Inductor
        {
            get { return _selectedExternalL1Inductor; }
            set
            {
                if (this._selectedExternalL1Inductor == value) return;
                _selectedExternalL1Inductor = value;
                ChangeRVCORangeByL1(value);
                RaisePropertyChanged("SelectedExternalL1Inductor");
            }
        }

        public string ExternalL1InductorDescription
        {
            get { return _externalL1InductorDescription; }
            set
            {
                if (this._externalL1InductorDescription == value) return;
                _externalL1InductorDescription = value;
                RaisePropertyChanged("ExternalL1InductorDescription");
            }
        }

        #region Methods

        /// <summary>
        /// Both lists are assigned before SelectedExternalL1Inductor because its setter indexes the
        /// frequency list.
        /// </summary>
        private void InitializeInductor()
        {
            _externalL1InductorList = new ObservableCollection<string>() {
                "15nH", "4.7nH", "3.9nH", "3.3nH" };
            _externalL1InductorFrequencyRange = new ObservableCollection<string>() {
                "570 - 700MHz", "880 - 1075MHz", "940 - 1150MHz", "960 - 1190MHz" };
            // The field still holds its default 0, so setting 1 passes the equality check and
            // applies the second window: Max_RPLLFreq 1075, Min_RPLLFreq 880, with the description
            // taken from entry 1 of the range list.
            SelectedExternalL1Inductor = 1;
            _externalL1InductorDescription = _externalL1InductorFrequencyRange[1];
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
        /// -Controle Interne
        /// </summary>
        /// <param name="conf"></param>
        public void LoadLimits(int conf = 0)
        {
            // Every value of conf, including 0, loads the same default limits.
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
            // For indices 0 to 3 this 1250 / 600 window is replaced three lines later by
            // ChangeRVCORangeByL1. Bound views therefore briefly receive these values before the
            // inductor window, for example 1075 / 880 for index 1.
            Max_RPLLFreq = 1250;
            Min_RPLLFreq = 600;

            Max_MDiv = 127;
            Min_MDiv = 4;

            // Reads the field rather than the property, so the window of the current selection is
            // reapplied without going through the setter's equality check.
            ChangeRVCORangeByL1(_selectedExternalL1Inductor);

            // RefLoOutFreq is checked on its own window, independent of the inductor. With
            // RPLLFreq 1190 and a divider of 2 it would be 595 MHz, inside 0..1250.
            Max_RefLoOutFreq = 1250;
            Min_RefLoOutFreq = 0;
        }

        /// <summary>
        /// Maps an inductor index to its RPLLFreq window and copies the matching range text into
        /// ExternalL1InductorDescription. val must be a valid index of
        /// _externalL1InductorFrequencyRange. For any other value no case matches, the previous
        /// limits stay, and the list indexer on the last line throws ArgumentOutOfRangeException.
        /// </summary>
        private void ChangeRVCORangeByL1(int val)
        {
            switch (val)
            {
                //15n
                case 0:
                    Max_RPLLFreq = 700;
                    Min_RPLLFreq = 570;
                    break;

                //4.7n
                case 1:
                    Max_RPLLFreq = 1075;
                    Min_RPLLFreq = 880;
                    break;

                //3.9n
                case 2:
                    Max_RPLLFreq = 1150;
                    Min_RPLLFreq = 940;
                    break;

                //3.3n
                case 3:
                    Max_RPLLFreq = 1190;
                    Min_RPLLFreq = 960;
                    break;
            }
            ExternalL1InductorDescription = _externalL1InductorFrequencyRange[val];
        }

        /// <summary>
        /// Each test is inclusive at both ends, and a flag is set true only when its value lies
        /// outside. With default settings and inductor index 1, every value is inside its range:
        /// RPLLFreq 960 lies in 880..1075, MDiv 25 in 4..127 and RefLoOutFreq 160 in 0..1250, so
        /// all three flags end false. A NaN value fails both comparisons and sets its flag true.
        /// </summary>
        public void CheckLimits(RPLLSettings settings)
        {
            if (settings.RPLLFreq <= this.Max_RPLLFreq && settings.RPLLFreq >= this.Min_RPLLFreq)
                this.RPLLFreq_OutLimit = false;
            else
                this.RPLLFreq_OutLimit = true;

            if (settings.MDiv <= this.Max_MDiv && settings.MDiv >= this.Min_MDiv)
                this.MDiv_OutLimit = false;
            else
                this.MDiv_OutLimit = true;

            //Output frequency from FOUT_REF_LO Divider F(FOUT_REF_LO) = F(RPLL) / Div(FOUT_REF_LO)
            if (settings.RefLoOutFreq <= this.Max_RefLoOutFreq && settings.RefLoOutFreq >= this.Min_RefLoOutFreq)
                this.RefLoOutFreq_OutLimit = false;
            else
                this.RefLoOutFreq_OutLimit = true;
        }
        #endregion
    }
}
