/*
 * Keeps eight spur-avoidance register values as hexadecimal text that a bound view can show and
 * copy. SetValue is the usual way in: it turns each numeric field of a SpurRegValue into text and
 * assigns it through the matching property. Each setter stores the text and raises a change
 * notification only when the text actually differs. Clone gives a separate object with the same
 * eight strings, so a snapshot can be kept while the original goes on changing.
 */
using CALVILIX.Util;
using CALVILIX.Tools;
using System;

namespace CALVILIX.Models
{
    public class SpurAvoidanceValue : ViewModelBase, ICloneable
    {
        private string _reg_REF_MCLK_FREQ;
        private string _reg_REF_PLL_MDIV;
        private string _reg_SYN_MCLK_FREQ;
        private string _reg_SYN_SDIV;
        private string _reg_SPLL_IDIV;
        private string _reg_SPLL_FDIV1;
        private string _reg_SPLL_FDIV0;
        private string _reg_OUTPUT_DIV;

        /// <summary>
        /// All eight fields start as empty strings rather than null, so bindings and the setters'
        /// equality checks have a defined value before SetValue is first called.
        /// </summary>
        public SpurAvoidanceValue()
        {
            _reg_REF_MCLK_FREQ = "";
            _reg_REF_PLL_MDIV = "";
            _reg_SYN_MCLK_FREQ = "";
            _reg_SYN_SDIV = "";
            _reg_SPLL_IDIV = "";
            _reg_SPLL_FDIV1 = "";
            _reg_SPLL_FDIV0 = "";
            _reg_OUTPUT_DIV = "";
        }
        public string Reg_REF_MCLK_FREQ
        {
            get { return _reg_REF_MCLK_FREQ; }
            set
            {
                // Assigning the same text again raises no notification. String == is ordinal and
                // case-sensitive, so "$0a" and "$0A" count as different.
                if (_reg_REF_MCLK_FREQ == value)
                    return;
                _reg_REF_MCLK_FREQ = value;
                RaisePropertyChanged("Reg_REF_MCLK_FREQ");
            }
        }
        public string Reg_REF_PLL_MDIV
        {
            get { return _reg_REF_PLL_MDIV; }
            set
            {
                if (_reg_REF_PLL_MDIV == value)
                    return;
                _reg_REF_PLL_MDIV = value;
                RaisePropertyChanged("Reg_REF_PLL_MDIV");
            }
        }
        public string Reg_SYN_MCLK_FREQ
        {
            get { return _reg_SYN_MCLK_FREQ; }
            set
            {
                if (_reg_SYN_MCLK_FREQ == value)
                    return;
                _reg_SYN_MCLK_FREQ = value;
                RaisePropertyChanged("Reg_SYN_MCLK_FREQ");
            }
        }
        public string Reg_SYN_SDIV
        {
            get { return _reg_SYN_SDIV; }
            set
            {
                if (_reg_SYN_SDIV == value)
                    return;
                _reg_SYN_SDIV = value;
                RaisePropertyChanged("Reg_SYN_SDIV");
            }
        }
        public string Reg_SPLL_IDIV
        {
            get { return _reg_SPLL_IDIV; }
            set
            {
                if (_reg_SPLL_IDIV == value)
                    return;
                _reg_SPLL_IDIV = value;
                RaisePropertyChanged("Reg_SPLL_IDIV");
            }
        }
        public string Reg_SPLL_FDIV1
        {
            get { return _reg_SPLL_FDIV1; }
            set
            {
                if (_reg_SPLL_FDIV1 == value)
                    return;
                _reg_SPLL_FDIV1 = value;
                RaisePropertyChanged("Reg_SPLL_FDIV1");
            }
        }
        public string Reg_SPLL_FDIV0
        {
            get { return _reg_SPLL_FDIV0; }
            set
            {
                if (_reg_SPLL_FDIV0 == value)
                    return;
                _reg_SPLL_FDIV0 = value;
                RaisePropertyChanged("Reg_SPLL_FDIV0");
            }
        }
        public string Reg_OUTPUT_DIV
        {
            get { return _reg_OUTPUT_DIV; }
            set
            {
                if (_reg_OUTPUT_DIV == value)
                    return;
                _reg_OUTPUT_DIV = value;
                RaisePropertyChanged("Reg_OUTPUT_DIV");
            }
        }

        #region ICloneable
        public object Clone()
        {
            // The initializer goes through each public setter of the new object, so every
            // non-empty value takes the notification path there too. Strings are immutable, so
            // sharing them between the two objects cannot let a change to one appear in the other.
            SpurAvoidanceValue clonedObj = new SpurAvoidanceValue
            {
                Reg_OUTPUT_DIV = Reg_OUTPUT_DIV,
                Reg_REF_MCLK_FREQ = Reg_REF_MCLK_FREQ,
                Reg_REF_PLL_MDIV = Reg_REF_PLL_MDIV,
                Reg_SPLL_FDIV0 = Reg_SPLL_FDIV0,
                Reg_SPLL_FDIV1 = Reg_SPLL_FDIV1,
                Reg_SPLL_IDIV = Reg_SPLL_IDIV,
                Reg_SYN_MCLK_FREQ = Reg_SYN_MCLK_FREQ,
                Reg_SYN_SDIV = Reg_SYN_SDIV
            };
            return clonedObj;
        }
        #endregion

        public void SetValue(SpurRegValue value)
        {
            // Each value is written as a dollar sign followed by uppercase hex digits, zero-padded
            // to at least two, so 10 becomes "$0A". The ",2" alignment adds nothing, and larger
            // values are not cut, so 0x1FF becomes "$1FF".
            Reg_REF_MCLK_FREQ = string.Format("${0,2:X2}", value.Reg_REF_MCLK_FREQ);
            Reg_REF_PLL_MDIV = string.Format("${0,2:X2}", value.Reg_REF_PLL_MDIV);
            Reg_SYN_MCLK_FREQ = string.Format("${0,2:X2}", value.Reg_SYN_MCLK_FREQ);
            Reg_SYN_SDIV = string.Format("${0,2:X2}", value.Reg_SYN_SDIV);
            // IDIV and FDIV0 use four digits, so 300 becomes "$012C", while FDIV1 below uses two.
            Reg_SPLL_IDIV = string.Format("${0,4:X4}", value.Reg_SPLL_IDIV);
            Reg_OUTPUT_DIV = string.Format("${0,2:X2}", value.Reg_OUTPUT_DIV);
            Reg_SPLL_FDIV0 = string.Format("${0,4:X4}", value.Reg_SPLL_FDIV0);
            Reg_SPLL_FDIV1 = string.Format("${0,2:X2}", value.Reg_SPLL_FDIV1);
        }
    }
}
