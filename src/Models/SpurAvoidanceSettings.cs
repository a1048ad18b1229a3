/*
 * Holds the inputs and results for a spur-avoidance search: target and input clock frequencies,
 * the 16- or 18-bit mode, lists of available step values for both loops with a selected index for
 * each, and two result objects. Every setter raises a property notification only when the value or
 * reference changes. Clone gives a new instance with the same values. The step lists are shared
 * with the source, while the two result objects are replaced by their own Clone results.
 */
using CALVILIX.Util;
using System;
using System.Collections.Generic;

namespace CALVILIX.Models
{
    public class SpurAvoidanceSettings : ViewModelBase, ICloneable
    {
        /// <summary>
        /// The defaults are a 450 MHz target, a 38.4 MHz input clock and 16-bit mode. Both selected
        /// indices start at 1 while both step lists start empty, and the result objects are created
        /// here so Clone always finds them non-null unless a caller assigns null.
        /// </summary>
        public SpurAvoidanceSettings()
        {
            _targetFreq = 450;
            _mclkIn = 38.4;
            _is16BitsMode = true;
            _refPLLStepList = new List<int>();
            _selectedRefPLLStep = 1;
            _sPLLStepList = new List<int>();
            _selectedSPLLStep = 1;
            _value = new SpurAvoidanceValue();
            _freqValue = new SpurAvoidanceFreqValue();
        }

        #region Variables
        private double _targetFreq;
        private double _mclkIn;
        private bool _is16BitsMode;
        private List<int> _refPLLStepList;
        private int _selectedRefPLLStep;
        private List<int> _sPLLStepList;
        private int _selectedSPLLStep;
        private SpurAvoidanceValue _value;
        private SpurAvoidanceFreqValue _freqValue;
        #endregion

        #region Properties
        /// <summary>
        /// Target Frequency in MHz
        /// </summary>
        public double TargetFreq
        {
            get { return _targetFreq; }
            set
            {
                if (_targetFreq == value) return;
                _targetFreq = value;
                RaisePropertyChanged("TargetFreq");
            }
        }

        /// <summary>
        /// Input Clock Frequency in MHz
        /// </summary>
        public double MclkIn
        {
            get { return _mclkIn; }
            set
            {
                if (_mclkIn == value) return;
                _mclkIn = value;
                RaisePropertyChanged("MclkIn");
            }
        }

        /// <summary>
        /// Define the mode 
        /// True - 16 Bits
        /// False - 18 Bits
        /// </summary>
        public bool Is16Bits
        {
            get { return _is16BitsMode; }
            set
            {
                if (_is16BitsMode == value) return;
                _is16BitsMode = value;
                RaisePropertyChanged("Is16Bits");
            }
        }

        /// <summary>
        /// List of Reference PLL available step (DAC Cycle)
        /// </summary>
        public List<int> RefPLLStepList
        {
            get { return _refPLLStepList; }
            set
            {
                // The check compares references, so assigning a different list with equal contents
                // still raises a notification. Changing items inside the current list raises none,
                // since List<int> sends no change notifications of its own.
                if (_refPLLStepList == value) return;
                _refPLLStepList = value;
                RaisePropertyChanged("RefPLLStepList");
            }
        }

        /// <summary>
        /// Selected Reference PLL Step index number
        /// </summary>
        public int SelectedRefPLLStep
        {
            get { return _selectedRefPLLStep; }
            set
            {
                if (_selectedRefPLLStep == value) return;
                _selectedRefPLLStep = value;
                RaisePropertyChanged("SelectedRefPLLStep");
            }
        }

        /// <summary>
        /// List of SPLL available step (DAC Cycle)
        /// </summary>
        public List<int> SPLLStepList
        {
            get { return _sPLLStepList; }
            set
            {
                if (_sPLLStepList == value) return;
                _sPLLStepList = value;
                RaisePropertyChanged("SPLLStepList");
            }
        }

        /// <summary>
        /// Selected SPLL step index number
        /// </summary>
        public int SelectedSPLLStep
        {
            get { return _selectedSPLLStep; }
            set
            {
                if (_selectedSPLLStep == value) return;
                _selectedSPLLStep = value;
                RaisePropertyChanged("SelectedSPLLStep");
            }
        }

        /// <summary>
        /// Values according to the requested frequency
        /// </summary>
        public SpurAvoidanceValue Value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Frequency according to the selected value
        /// </summary>
        public SpurAvoidanceFreqValue FreqValue
        {
            get { return _freqValue; }
            set
            {
                if (_freqValue == value) return;
                _freqValue = value;
                RaisePropertyChanged("FreqValue");
            }
        }

        #endregion

        /// <summary>
        /// The constructor runs first, so the defaults it creates, including new empty lists and
        /// new result objects, are immediately replaced by the initializer values. RefPLLStepList
        /// and SPLLStepList are copied by reference, so adding an item to a list in the clone also
        /// changes the source. Value and FreqValue must not be null, or their Clone calls throw
        /// NullReferenceException.
        /// </summary>
        public object Clone()
        {
            var model = new SpurAvoidanceSettings()
            {
                Is16Bits =this.Is16Bits,
                MclkIn=this.MclkIn,
                RefPLLStepList=this.RefPLLStepList,
                SelectedRefPLLStep=this.SelectedRefPLLStep,
                SelectedSPLLStep=this.SelectedSPLLStep,
                SPLLStepList=this.SPLLStepList,
                TargetFreq=this.TargetFreq,
                Value=(SpurAvoidanceValue)this.Value.Clone(),
                FreqValue=(SpurAvoidanceFreqValue)this.FreqValue.Clone()
            };
            return model;
        }
    }
}
