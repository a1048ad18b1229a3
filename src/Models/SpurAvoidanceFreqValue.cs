/*
 * Display copy of a calculator result. SetValue turns each number from a SpurFreqValue into a
 * formatted string, adding an MHz suffix to the frequencies, and every property raises a change
 * notification so bound views refresh. Setters skip the notification when the new value equals the
 * old one. Clone copies all eleven values into a new, independent instance, so a caller can keep a
 * snapshot while this one goes on changing.
 */
using CALVILIX.Tools;
using CALVILIX.Util;
using System;

namespace CALVILIX.Models
{
    public class SpurAvoidanceFreqValue : ViewModelBase, ICloneable
    {
        private string _ref;
        private string _out;
        private string _m;
        private string _p;
        private string _oD;
        private string _rVCO;
        private string _sVCO;
        private string _comp;
        private string _n;
        private string _freq;
        private bool _is16Bits;

        /// <summary>
        /// All strings start empty rather than null, so bound text shows blank until SetValue runs.
        /// </summary>
        public SpurAvoidanceFreqValue()
        {
            _ref = "";
            _out = "";
            _m = "";
            _p = "";
            _oD = "";
            _rVCO = "";
            _sVCO = "";
            _comp = "";
            _n = "";
            _freq = "";

            _is16Bits = false;
        }

        public string Ref
        {
            get { return _ref; }

            set
            {
                // Strings compare by content, so formatting the same number again gives an equal
                // string and raises nothing.
                if (_ref == value) return;

                _ref = value;
                RaisePropertyChanged("Ref");
            }
        }

        public string Out
        {
            get { return _out; }

            set
            {
                if (_out == value) return;

                _out = value;
                RaisePropertyChanged("Out");
            }
        }

        public string M
        {
            get { return _m; }

            set
            {
                if (_m == value) return;

                _m = value;
                RaisePropertyChanged("M");
            }
        }

        public string P
        {
            get { return _p; }

            set
            {
                if (_p == value) return;

                _p = value;
                RaisePropertyChanged("P");
            }
        }

        public string OD
        {
            get { return _oD; }

            set
            {
                if (_oD == value) return;

                _oD = value;
                RaisePropertyChanged("OD");
            }
        }

        public string RVCO
        {
            get { return _rVCO; }

            set
            {
                if (_rVCO == value) return;

                _rVCO = value;
                RaisePropertyChanged("RVCO");
            }
        }

        public string SVCO
        {
            get { return _sVCO; }

            set
            {
                if (_sVCO == value) return;

                _sVCO = value;
                RaisePropertyChanged("SVCO");
            }
        }

        public string Comp
        {
            get { return _comp; }

            set
            {
                if (_comp == value) return;

                _comp = value;
                RaisePropertyChanged("Comp");
            }
        }

        public string N
        {
            get { return _n; }

            set
            {
                if (_n == value) return;

                _n = value;
                RaisePropertyChanged("N");
            }
        }

        public string Freq
        {
            get { return _freq; }

            set
            {
                if (_freq == value) return;

                _freq = value;
                RaisePropertyChanged("Freq");
            }
        }

        public bool Is16Bits
        {
            get { return _is16Bits; }

            set
            {
                if (_is16Bits == value) return;

                _is16Bits = value;
                RaisePropertyChanged("Is16Bits");
            }
        }

        /// <summary>
        /// Fills the new object through its property setters. Those raise PropertyChanged, but
        /// nothing can have subscribed to a brand-new instance yet.
        /// </summary>
        public object Clone()
        {
            var newObj = new SpurAvoidanceFreqValue
            {
                Ref = Ref,
                Out = Out,
                M = M,
                P = P,
                OD = OD,
                RVCO = RVCO,
                SVCO = SVCO,
                Comp = Comp,
                N = N,
                Freq = Freq,
                Is16Bits = Is16Bits
            };

            return newObj;
        }

        /// <summary>
        /// Formats with the current culture, so the decimal separator follows system settings.
        /// Frequencies are printed at full default precision, for example Comp 520/9 as
        /// 57.7777777777778 MHz.
        /// </summary>
        public void SetValue(SpurFreqValue value)
        {
            Ref = string.Format("{0} MHz", value.Ref);
            Out = string.Format("{0} MHz", value.Out);
            // M, P and OD are whole numbers, so the plain format prints them without decimals, for
            // example 26.
            M = string.Format("{0}", value.M);
            P = string.Format("{0}", value.P);
            OD = string.Format("{0}", value.OD);
            RVCO = string.Format("{0} MHz", value.RVCO);
            SVCO = string.Format("{0} MHz", value.SVCO);
            Comp = string.Format("{0} MHz", value.Comp);
            // N is shown with at most five decimals and no trailing zeros: 51.923076923 becomes
            // 51.92308 and 52.0 becomes 52.
            N = string.Format("{0:0.#####}", value.N);
            Freq = string.Format("{0} MHz", value.Freq);

            // Copied as is; it tells which layout SpurCalc used when splitting the fractional word
            // into registers.
            Is16Bits = value.Is16Bits;
        }
    }
}
