/*
 * Shows the reference and signal clock status flags and drives a frequency stepping test through
 * an ES9400Sheet. Eight read-back callbacks, registered only when the sheet field is set, check a
 * box from bit 0 of each flag in REF_ISR_RD and SYN_ISR_RD. The slider and step buttons do not use
 * that field; they take the sheet from DataContext instead. They adjust SPLLModel by a step held
 * in PLLTesterModel, run the matching frequency calculator and then request recalibration. Each
 * handler does nothing when DataContext is not an ES9400Sheet. The sliders drop any exception
 * thrown along the way, and the step buttons show it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CALVILIX.Controls;
using CALVILIX.Helpers;

namespace CALVILIX.UserControls
{
    /// <summary>
    /// Lógica de interacción para PagePLLTesterUserControl.xaml
    /// </summary>
    public partial class PagePLLTesterUserControl : UserControl
    {
        /// <summary>
        /// Used only by RegisterReadOperations. The handlers below read the sheet from DataContext,
        /// so assigning Es9400Sheet alone does not enable them, and setting DataContext alone does
        /// not register read-back.
        /// </summary>
        private ES9400Sheet _es9400Sheet;
        private bool ConditionTextBox = true;  // Variable utilizada para validar que un textbox esté disponible y seleccionado para ser editado
        private HelperComboBoxControls _helperComboBox;

        #region Constructor
        public PagePLLTesterUserControl()
        {
            InitializeComponent();
            InitializeControls();
        }
        #endregion

        #region Properties
        public ES9400Sheet Es9400Sheet
        {
            get { return _es9400Sheet; }
            set { _es9400Sheet = value; }
        }
        #endregion

        #region Private Methods
        private void InitializeControls()
        {
            _helperComboBox = new HelperComboBoxControls();

            RegisterReadOperations();
        }

        /// <summary>
        /// As on the reference page, the constructor's call always returns early because the field
        /// has not been set yet. Read-back starts only after Es9400Sheet is assigned and this
        /// method is called again. The flags come from two registers: three from REF_ISR_RD and
        /// five from SYN_ISR_RD.
        /// </summary>
        public void RegisterReadOperations()
        {
            if (_es9400Sheet == null) return;

            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "CAL", ref_isr_rd_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "RECAL", ref_isr_rd_recal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "MCLK_READY", ref_isr_rd_mclk_ready_check_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SYN_MCLK_READY", syn_isr_rd_syn_mclk_ready_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_CAL", syn_isr_rd_spll_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_OUTLOCK", syn_isr_rd_spll_outlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_INLOCK", syn_isr_rd_spll_inlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_RECAL", syn_isr_rd_spll_recal_check_WriteControl);
        }

        private void ref_isr_rd_cal_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _ref_isr_rd_cal_check.IsChecked = isChecked;
        }

        private void ref_isr_rd_recal_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _ref_isr_rd_recal_check.IsChecked = isChecked;
        }

        private void ref_isr_rd_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _ref_isr_rd_mclk_ready_check.IsChecked = isChecked;
        }

        /// <summary>
        /// Uses the same bit 0 test as the reference flags: a value of 1 checks the SYN_MCLK_READY
        /// box, and 0 clears it.
        /// </summary>
        private void syn_isr_rd_syn_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _syn_isr_rd_syn_mclk_ready_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_cal_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _syn_isr_rd_spll_cal_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_outlock_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _syn_isr_rd_spll_outlock_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_inlock_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _syn_isr_rd_spll_inlock_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_recal_check_WriteControl(int value)
        {
            bool isChecked = ((value & 0x1) == 0x1);
            _syn_isr_rd_spll_recal_check.IsChecked = isChecked;
        }

        // Refrence PLL Slider
        private void RefPLLSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (DataContext is ES9400Sheet)
            {
                var es9400Sheet = (ES9400Sheet) DataContext;

                try
                {
                    // The add button's work without the step: the slider has already moved
                    // SynMclkIn, so the M and S dividers are searched for it and both loops are
                    // recalibrated, reference first.
                    es9400Sheet.RunSynMclkInFreqCalculator(es9400Sheet.SPLLModel.SynMclkIn, true);
                    es9400Sheet.RecalRPLLOperation(null);
                    es9400Sheet.RecalSPLLOperation(null);
                }
                catch (Exception)
                {

                }
            }

        }

        // Signal PLL Slider
        private void SPLLSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Leaves VCOFreq unchanged and reruns the calculator with its current value, then
            // recalibrates the signal loop and reads its status. This is the only handler here
            // that requests a status read.
            try
            {
                if (DataContext is ES9400Sheet)
                {
                    var es9400Sheet = (ES9400Sheet)DataContext;

                    es9400Sheet.RunVCOFreqCalculator(es9400Sheet.SPLLModel.VCOFreq, true);
                    es9400Sheet.RecalSPLLOperation(null);
                    es9400Sheet.ReadSPLLStatusCommandOperation(null);
                }
            }
            catch (Exception)
            {

            }
        }

        // Reference PLL Slider Add Button
        private void AddRefPLLButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is ES9400Sheet)
            {
                var es9400Sheet = (ES9400Sheet)DataContext;

                try
                {
                    // SynMclkIn is changed first so the calculator receives the new value; with
                    // SynMclkIn at 24000 and SelectedRefPLLStep at 100 it becomes 24100. Both
                    // loops are then recalibrated, reference first. If any call throws, the
                    // exception is shown and SynMclkIn keeps its new value, so the next click
                    // steps from there.
                    es9400Sheet.SPLLModel.SynMclkIn += es9400Sheet.PLLTesterModel.SelectedRefPLLStep;
                    es9400Sheet.RunSynMclkInFreqCalculator(es9400Sheet.SPLLModel.SynMclkIn, true);
                    es9400Sheet.RecalRPLLOperation(null);
                    es9400Sheet.RecalSPLLOperation(null);
                }
                catch (Exception ex)
                {
                    es9400Sheet.ShowError(ex);
                }
            }
        }

        // Reference PLL Slider Subs Button
        private void SubstractRefPLLButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is ES9400Sheet)
            {
                var es9400Sheet = (ES9400Sheet)DataContext;

                try
                {
                    // Mirror of the add button: 24000 minus a step of 100 gives 23900, followed by
                    // the same calculator run and the same two recalibrations in the same order.
                    // This handler applies no bound to the result.
                    es9400Sheet.SPLLModel.SynMclkIn -= es9400Sheet.PLLTesterModel.SelectedRefPLLStep;
                    es9400Sheet.RunSynMclkInFreqCalculator(es9400Sheet.SPLLModel.SynMclkIn, true);
                    es9400Sheet.RecalRPLLOperation(null);
                    es9400Sheet.RecalSPLLOperation(null);
                }
                catch (Exception ex)
                {
                    es9400Sheet.ShowError(ex);
                }
            }
        }

        // Signal PLL Slider Add Button
        private void AddSPLLButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataContext is ES9400Sheet)
                {
                    var es9400Sheet = (ES9400Sheet)DataContext;


                    // Only the signal loop is touched: VCOFreq moves by SelectedSPLLStep and the
                    // VCO calculator runs on the result. Only RecalSPLLOperation follows, with no
                    // status read as the slider does.
                    es9400Sheet.SPLLModel.VCOFreq += es9400Sheet.PLLTesterModel.SelectedSPLLStep;
                    es9400Sheet.RunVCOFreqCalculator(es9400Sheet.SPLLModel.VCOFreq, true);
                    es9400Sheet.RecalSPLLOperation(null);
                }
            }
            catch (Exception ex)
            {
                ((ES9400Sheet)DataContext).ShowError(ex);
            }
        }

        // Signal PLL Slider Sub Buttons
        private void SubstractSPLLButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataContext is ES9400Sheet)
                {
                    var es9400Sheet = (ES9400Sheet)DataContext;

                    // Subtracts the step, so 500 less a step of 10 gives 490, then reruns the
                    // calculator and recalibrates the signal loop. SynMclkIn and the reference
                    // loop are left as they were.
                    es9400Sheet.SPLLModel.VCOFreq -= es9400Sheet.PLLTesterModel.SelectedSPLLStep;
                    es9400Sheet.RunVCOFreqCalculator(es9400Sheet.SPLLModel.VCOFreq, true);
                    es9400Sheet.RecalSPLLOperation(null);
                }
            }
            catch (Exception ex)
            {
                ((ES9400Sheet)DataContext).ShowError(ex);
            }
        }

        #endregion
    }
}
