/*
 * Holds a frequency with inclusive lower and upper bounds for binding, set at first to 0 and 4080,
 * and exposes two computed flags that say whether the frequency lies inside them. Every setter
 * skips equal values. A real change to the frequency or to either bound also announces both flags,
 * because their getters read all three values.
 */
using CALVILIX.Util;

namespace CALVILIX.Models
{
    public class FreqCalculationModel : ViewModelBase
    {
        private double _freq;
        private double _min_freq;
        private double _max_freq;
        private bool _keepDivideRatio;

        // Constructor
        public FreqCalculationModel()
        {
            Min_Freq = 0;
            Max_Freq = 4080;

            Freq = 0;
            _keepDivideRatio = false;
        }

        // Properties
        public double Freq
        {
            get { return _freq; }
            set
            {
                if (_freq == value) return;
                _freq = value;
                RaisePropertyChanged("Freq");
                RaisePropertyChanged("IsFreqOutRange");
                RaisePropertyChanged("IsFreqInRange");
            }
        }
        public double Max_Freq
        {
            get { return _max_freq; }
            set
            {
                if (_max_freq == value) return;
                _max_freq = value;
                RaisePropertyChanged("Max_Freq");
                RaisePropertyChanged("IsFreqOutRange");
                RaisePropertyChanged("IsFreqInRange");
            }
        }
        public double Min_Freq
        {
            get { return _min_freq; }
            set
            {
                if (_min_freq == value) return;
                _min_freq = value;
                RaisePropertyChanged("Min_Freq");
                RaisePropertyChanged("IsFreqOutRange");
                RaisePropertyChanged("IsFreqInRange");
            }
        }
        /// <summary>
        /// Stored and announced only; nothing in this class reads it.
        /// </summary>
        public bool KeepDivideRatio
        {
            get { return _keepDivideRatio; }
            set
            {
                if (_keepDivideRatio == value) return;
                _keepDivideRatio = value;
                RaisePropertyChanged("KeepDivideRatio");
            }
        }
        /// <summary>
        /// Both bounds are inclusive. With the defaults, 4080 is in range and 4080.5 is out. A NaN
        /// frequency fails both comparisons and so counts as out of range. If Min_Freq is above
        /// Max_Freq, no value is in range.
        /// </summary>
        public bool IsFreqOutRange
        {
            get { return !(Freq <= Max_Freq && Freq >= Min_Freq); }
        }
        public bool IsFreqInRange
        {
            get { return (Freq <= Max_Freq && Freq >= Min_Freq); }
        }
    }
}
