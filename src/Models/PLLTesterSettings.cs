/*
 * Offers two fixed lists of step sizes for tuning the PLLs, each with a selected step, as bindable
 * properties. Initialize fills the lists and sets the selections through the backing fields, so
 * construction raises no notifications. The starting selections, 5 and 80, are both entries of
 * their lists. Assigning a different list or step raises PropertyChanged; assigning the same list
 * instance or an equal step is ignored.
 */
using System.Collections.Generic;
using CALVILIX.Util;

namespace CALVILIX.Models
{
    public class PLLTesterSettings : ViewModelBase
    {
        private List<double> _refPLLStepList;
        private double _selectedRefPLLStep;
        private List<double> _sPLLStepList;
        private double _selectedSPLLStep;

        // Constructors
        public PLLTesterSettings()
        {
            Initialize();
        }

        // Properties
        public List<double> RefPLLStepList
        {
            get { return _refPLLStepList; }
            set
            {
                if (_refPLLStepList == value) return;
                _refPLLStepList = value;
                RaisePropertyChanged("RefPLLStepList");
            }
        }
        /// <summary>
        /// Nothing ties the selection to its list, so any value is accepted, even one that is not
        /// in RefPLLStepList.
        /// </summary>
        public double SelectedRefPLLStep
        {
            get { return _selectedRefPLLStep; }
            set
            {
                if (_selectedRefPLLStep == value) return;
                _selectedRefPLLStep = value;
                RaisePropertyChanged("SelectedRefPLLStep");
            }
        }
        public List<double> SPLLStepList
        {
            get { return _sPLLStepList; }
            set
            {
                if (_sPLLStepList == value) return;
                _sPLLStepList = value;
                RaisePropertyChanged("SPLLStepList");
            }
        }
        public double SelectedSPLLStep
        {
            get { return _selectedSPLLStep; }
            set
            {
                if (_selectedSPLLStep == value) return;
                _selectedSPLLStep = value;
                RaisePropertyChanged("SelectedSPLLStep");
            }
        }

        // Methods
        private void Initialize()
        {
            // The list properties return these same instances, so the Add calls below fill the
            // fields' lists. Being plain List<double>, they raise no notification when items are
            // added later.
            _refPLLStepList = new List<double>();
            _selectedRefPLLStep = 5;
            _sPLLStepList = new List<double>();
            _selectedSPLLStep = 80;

            RefPLLStepList.Add(1);
            RefPLLStepList.Add(5);
            RefPLLStepList.Add(10);
            RefPLLStepList.Add(12);

            // Eighteen steps in ascending order, from 0.001 to 100.
            SPLLStepList.Add(.001);
            SPLLStepList.Add(.005);
            SPLLStepList.Add(.01);
            SPLLStepList.Add(.05);
            SPLLStepList.Add(.1);
            SPLLStepList.Add(.25);
            SPLLStepList.Add(.5);
            SPLLStepList.Add(1);
            SPLLStepList.Add(2);
            SPLLStepList.Add(3);
            SPLLStepList.Add(4);
            SPLLStepList.Add(6);
            SPLLStepList.Add(8);
            SPLLStepList.Add(12);
            SPLLStepList.Add(20);
            SPLLStepList.Add(40);
            SPLLStepList.Add(80);
            SPLLStepList.Add(100);
        }
    }
}
