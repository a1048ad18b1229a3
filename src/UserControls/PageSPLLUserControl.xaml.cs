/*
 * Binds the synthesizer PLL page's controls to register fields in both directions through an
 * ES9400Sheet. User edits flow from SelectionChanged or Click handlers into WriteField with a
 * register name, a field name and a value. Device reads flow back through callbacks registered
 * with RegisterReadBackControls, and each callback sets a list's SelectedIndex or a checkbox's
 * IsChecked. Both directions do nothing while the sheet is null, so registration only takes effect
 * if RegisterReadOperations runs after Es9400Sheet has been assigned. The SYN_ISR_RD status
 * checkboxes are read-back only.
 */
using System.Windows;
using System.Windows.Controls;
using CALVILIX.Controls;
using CALVILIX.Helpers;

namespace CALVILIX.UserControls
{
    public partial class PageSPLLUserControl : UserControl
    {
        /// <summary>
        /// Every write and every read-back registration goes through this sheet; while it is null,
        /// all handlers and RegisterReadOperations return without effect.
        /// </summary>
        private ES9400Sheet _es9400Sheet;
        private bool ConditionTextBox = true;

        /// <summary>
        /// Holds the item lists and default values used to fill the combos; it is created in
        /// InitializeControls and not used anywhere else in this class.
        /// </summary>
        private HelperComboBoxControls _helperComboBox;

        /// <summary>
        /// Controls declared in XAML exist only after InitializeComponent, so it must run before
        /// InitializeControls touches the combos.
        /// </summary>
        public PageSPLLUserControl()
        {
            InitializeComponent();
            InitializeControls();
        }

        #region properties

        /// <summary>
        /// Assigning the sheet does not register the read-back callbacks by itself;
        /// RegisterReadOperations has to run after this setter for the lists and flags to follow
        /// device reads.
        /// </summary>
        public ES9400Sheet Es9400Sheet {
            get { return _es9400Sheet; }
            set { _es9400Sheet = value; }
        }

        #endregion

        /// <summary>
        /// Fills each combo from the helper's matching list and default value, then tries to
        /// register the read-back callbacks.
        /// </summary>
        private void InitializeControls()
        {
            _helperComboBox = new HelperComboBoxControls();
            // The combos are passed by ref into FillCombo. Any SelectionChanged raised while
            // filling reaches the handlers below, but because the sheet is still null, nothing is
            // written to the device.
            HelperComboBoxControls.FillCombo(ref _output_div_odiv_combo, _helperComboBox.ComboOutputDivOdiv, _helperComboBox.DefaultComboOutputDivOdivValue);
            HelperComboBoxControls.FillCombo(ref _lo1_outbuf_lo_pwr_ctrl_combo, _helperComboBox.ComboLO1OutbufLOPwrCtrl, _helperComboBox.DefaultComboLO1OutbufLOPwrCtrlValue);
            HelperComboBoxControls.FillCombo(ref _lo2_outbuf_lo_pwr_ctrl_combo, _helperComboBox.ComboLO2OutbufLOPwrCtrl, _helperComboBox.DefaultComboLO2OutbufLOPwrCtrlValue);
            HelperComboBoxControls.FillCombo(ref _spll_con_res_combo, _helperComboBox.ComboSpllConRes, _helperComboBox.DefaultComboSpllConResValue);
            HelperComboBoxControls.FillCombo(ref _spll_con_mode_combo, _helperComboBox.ComboSpllConMode, _helperComboBox.DefaultComboSpllConModeValue);
            HelperComboBoxControls.FillCombo(ref _spll_bleed_bias_combo, _helperComboBox.ComboSpllBleedBias, _helperComboBox.DefaultComboSpllBleedBiasValue);
            HelperComboBoxControls.FillCombo(ref _spll_bleed_spll_gain_combo, _helperComboBox.ComboSpllBleedSpllGain, _helperComboBox.DefaultComboSpllBleedSpllGainValue);
            HelperComboBoxControls.FillCombo(ref _spll_bleed_set_combo, _helperComboBox.ComboSpllBleedSet, _helperComboBox.DefaultComboSpllBleedSetValue);
            HelperComboBoxControls.FillCombo(ref _spll_cp_bias_combo, _helperComboBox.ComboSpllCpBias, _helperComboBox.DefaultComboSpllCpBiasValue);
            HelperComboBoxControls.FillCombo(ref _spll_cp_gain_combo, _helperComboBox.ComboSpllCpGain, _helperComboBox.DefaultComboSpllCpGainValue);
            HelperComboBoxControls.FillCombo(ref _spll_cp_cpi_combo, _helperComboBox.ComboSpllCpCpi, _helperComboBox.DefaultComboSpllCpCpiValue);
            HelperComboBoxControls.FillCombo(ref _spll_pd_pd_pulse_width_combo, _helperComboBox.ComboSpllPdPdPulseWidth, _helperComboBox.DefaultComboSpllPdPdPulseWidthValue);
            
            // When called from the constructor, the sheet is always still null, so this call
            // returns early and registers nothing.
            RegisterReadOperations();
        }

        /// <summary>  
        /// RegisterReadOperations:
        /// Register all the register field related operations.
        /// For each field, we include a WriteControl callback, used to set the control.
        /// </summary>
        public void RegisterReadOperations()
        {
            // Without a sheet there is nowhere to register, so the method does nothing.
            if (_es9400Sheet == null) return;

            // Each entry pairs a register name and a field name with a callback that receives the
            // field's read value as an int. The write handlers use the same register/field pairs,
            // so a read-back and a user edit address the same field.
            _es9400Sheet.RegisterReadBackControls("SPLL_CON", "RES", spll_con_res_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CON", "MODE", spll_con_mode_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "EN", spll_bleed_en_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "BIAS", spll_bleed_bias_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "GAIN", spll_bleed_spll_gain_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "SET", spll_bleed_set_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CP", "BIAS", spll_cp_bias_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CP", "GAIN", spll_cp_gain_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CP", "CPI", spll_cp_cpi_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_PD", "PD_PULSE_WIDTH", spll_pd_pd_pulse_width_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("OUTPUT_DIV", "ODIV", output_div_odiv_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("LOOUT1_BUF", "LO_PWR_CTRL", lo1_outbuf_lo_pwr_ctrl_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("LOOUT2_BUF", "LO_PWR_CTRL", lo2_outbuf_lo_pwr_ctrl_combobox_WriteControl);
            // The five SYN_ISR_RD flags are registered only for read-back; their checkboxes have
            // no write handlers, so they only display status.
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SYN_MCLK_READY", syn_isr_rd_syn_mclk_ready_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_CAL", syn_isr_rd_spll_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_OUTLOCK", syn_isr_rd_spll_outlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_INLOCK", syn_isr_rd_spll_inlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_RECAL", syn_isr_rd_spll_recal_check_WriteControl);            
        }

		#region ReadBack Callbacks
        
        /// <summary>
        /// Maps the read value to a list position through a lookup keyed by the combo's name, then
        /// sets SelectedIndex. In WPF, changing SelectedIndex raises SelectionChanged, so a read
        /// that changes the selection also sends that index back through WriteField.
        /// </summary>
        private void spll_con_res_combobox_WriteControl(int value)
        {
            _spll_con_res_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_CON_RES_COMBO", value);
        }
        
        /// <summary>
        /// MODE has its own mapping in both directions. The other lists write their index as the
        /// raw field value, but the MODE handler converts with
        /// ComboSpllConModeSelectedIndexToValue, so the two MODE mappings must stay paired.
        /// </summary>
        private void spll_con_mode_combobox_WriteControl(int value)
        {
            _spll_con_mode_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSpllConModeSelectedIndex("SPLL_CON_MODE_COMBO", value);
        }
        
        private void spll_bleed_en_check_WriteControl(int value)
		{
		    // Only bit 0 decides the state: a value of 3 checks the box and 2 clears it. Setting
		    // IsChecked from code does not raise Click, so no write back follows.
		    var isChecked = ((value & 1) == 1);
			_spll_bleed_en_check.IsChecked = isChecked;
		}
        
        private void spll_bleed_bias_combobox_WriteControl(int value)
        {
            _spll_bleed_bias_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_BLEED_BIAS_COMBO", value);
        }
        
        private void spll_bleed_spll_gain_combobox_WriteControl(int value)
        {
            _spll_bleed_spll_gain_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_BLEED_SPLL_GAIN_COMBO", value);
        }
        
        private void spll_bleed_set_combobox_WriteControl(int value)
        {
            _spll_bleed_set_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_BLEED_SET_COMBO", value);
        }
        
        private void spll_cp_bias_combobox_WriteControl(int value)
        {
            _spll_cp_bias_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_CP_BIAS_COMBO", value);
        }
        
        private void spll_cp_gain_combobox_WriteControl(int value)
        {
            _spll_cp_gain_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_CP_GAIN_COMBO", value);
        }
        
        private void spll_cp_cpi_combobox_WriteControl(int value)
        {
            _spll_cp_cpi_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_CP_CPI_COMBO", value);
        }
        
        private void spll_pd_pd_pulse_width_combobox_WriteControl(int value)
        {
            _spll_pd_pd_pulse_width_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_PD_PD_PULSE_WIDTH_COMBO", value);
        }
        
        private void output_div_odiv_combobox_WriteControl(int value)
        {
            _output_div_odiv_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("OUTPUT_DIV_ODIV_COMBO", value);
        }
        
        private void lo1_outbuf_lo_pwr_ctrl_combobox_WriteControl(int value)
        {
            _lo1_outbuf_lo_pwr_ctrl_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("LOOUT1_BUF_LO_PWR_CTRL_COMBO", value);
        }
        
        private void lo2_outbuf_lo_pwr_ctrl_combobox_WriteControl(int value)
        {
            _lo2_outbuf_lo_pwr_ctrl_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("LOOUT2_BUF_LO_PWR_CTRL_COMBO", value);
        }
        
        /// <summary>
        /// Uses the same bit-0 test as the bleed enable flag: 1 checks the MCLK ready box and 0
        /// clears it.
        /// </summary>
        private void syn_isr_rd_syn_mclk_ready_check_WriteControl(int value)
		{
		    var isChecked = ((value & 1) == 1);
			_syn_isr_rd_syn_mclk_ready_check.IsChecked = isChecked;
		}
        
        private void syn_isr_rd_spll_cal_check_WriteControl(int value)
		{
		    var isChecked = ((value & 1) == 1);
			_syn_isr_rd_spll_cal_check.IsChecked = isChecked;
		}
        
        private void syn_isr_rd_spll_outlock_check_WriteControl(int value)
		{
		    var isChecked = ((value & 1) == 1);
			_syn_isr_rd_spll_outlock_check.IsChecked = isChecked;
		}
        
        private void syn_isr_rd_spll_inlock_check_WriteControl(int value)
		{
		    var isChecked = ((value & 1) == 1);
			_syn_isr_rd_spll_inlock_check.IsChecked = isChecked;
		}
        
        private void syn_isr_rd_spll_recal_check_WriteControl(int value)
		{
		    var isChecked = ((value & 1) == 1);
			_syn_isr_rd_spll_recal_check.IsChecked = isChecked;
		}
        
		#endregion

        #region ControlEvents

        /// <summary>
        /// Writes SelectedIndex itself as the RES field value, so the order of items in the list
        /// must match the field encoding; for example, index 2 writes 2.
        /// </summary>
        private void spll_con_res_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_CON", "RES", _spll_con_res_combo.SelectedIndex);
        }
        
        /// <summary>
        /// Converts the index back to a field value before writing, using the counterpart of the
        /// mapping in the MODE read callback.
        /// </summary>
        private void spll_con_mode_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_CON", "MODE", HelperComboBoxControls.ComboSpllConModeSelectedIndexToValue(_spll_con_mode_combo.SelectedIndex));
        }
        
        /// <summary>
        /// Passes the checkbox's IsChecked state rather than an int index. Click fires only when
        /// the user clicks, not when a read-back sets IsChecked.
        /// </summary>
        private void spll_bleed_en_check_Click(object sender, RoutedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_BLEED", "EN", _spll_bleed_en_check.IsChecked);
        }
        
        private void spll_bleed_bias_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_BLEED", "BIAS", _spll_bleed_bias_combo.SelectedIndex);
        }
        
        private void spll_bleed_spll_gain_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_BLEED", "GAIN", _spll_bleed_spll_gain_combo.SelectedIndex);
        }
        
        private void spll_bleed_set_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_BLEED", "SET", _spll_bleed_set_combo.SelectedIndex);
        }
        
        private void spll_cp_bias_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_CP", "BIAS", _spll_cp_bias_combo.SelectedIndex);
        }
        
        private void spll_cp_gain_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_CP", "GAIN", _spll_cp_gain_combo.SelectedIndex);
        }
        
        private void spll_cp_cpi_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_CP", "CPI", _spll_cp_cpi_combo.SelectedIndex);
        }
        
        private void spll_pd_pd_pulse_width_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("SPLL_PD", "PD_PULSE_WIDTH", _spll_pd_pd_pulse_width_combo.SelectedIndex);
        }
        
        /// <summary>
        /// The ODIV list and both LO_PWR_CTRL lists follow the same pattern: the index is written
        /// directly, and nothing is written while the sheet is missing.
        /// </summary>
        private void output_div_odiv_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("OUTPUT_DIV", "ODIV", _output_div_odiv_combo.SelectedIndex);
        }
        
        private void lo1_outbuf_lo_pwr_ctrl_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            if (_es9400Sheet != null) _es9400Sheet.WriteField("LOOUT1_BUF", "LO_PWR_CTRL", _lo1_outbuf_lo_pwr_ctrl_combo.SelectedIndex);
        }
        
        private void lo2_outbuf_lo_pwr_ctrl_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            // LOOUT2_BUF takes the LO2 list's index, while the handler above gives LOOUT1_BUF the
            // LO1 list's index, so each buffer follows only its own list.
            if (_es9400Sheet != null) _es9400Sheet.WriteField("LOOUT2_BUF", "LO_PWR_CTRL", _lo2_outbuf_lo_pwr_ctrl_combo.SelectedIndex);
        }


        #endregion
    }
}
