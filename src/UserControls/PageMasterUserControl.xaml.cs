/*
 * Connects each control on this page to one field of the chip's register sheet, in both
 * directions. User actions flow out: a checkbox Click, a text-box LostFocus or a combo
 * SelectionChanged passes a register name, a field name and the control's value to
 * ES9400Sheet.WriteField. The value is a nullable bool for checkboxes, raw text for text boxes,
 * and the selected index for combos. Values flow back in through the private *_WriteControl
 * callbacks, which RegisterReadOperations hands to the sheet keyed by register and field name;
 * they turn an int into a check state, a hex string or a combo position. Everything shares one
 * ES9400Sheet reference, and read-back is wired only if that reference is already set when
 * RegisterReadOperations runs, so after assigning Es9400Sheet a caller has to call
 * RegisterReadOperations again.
 */
using System.Windows;
using System.Windows.Controls;
using CALVILIX.Controls;
using CALVILIX.Helpers;

namespace CALVILIX.UserControls
{
    /// <summary>
    /// Interaction logic for PageMasterUserControl.xaml
    /// </summary>
    public partial class PageMasterUserControl : UserControl
    {
        /// <summary>
        /// The shared target for every write and the owner of the read-back callbacks. It is null
        /// until the Es9400Sheet setter runs, and every handler below reaches the device only
        /// through it.
        /// </summary>
        ES9400Sheet _es9400Sheet = null;
        /// <summary>
        /// Created in InitializeControls and used only there, to supply the item lists and default
        /// values that fill the combo boxes.
        /// </summary>
        HelperComboBoxControls _helperComboBox = null;

        /// <summary>
        /// Gates all text-box writes: each LostFocus handler sends its text only while this is
        /// true. It starts true, so by default leaving a text box writes its contents.
        /// </summary>
        bool ConditionTextBox = true;

        /// <summary>
        /// Builds the XAML tree first, so the named controls exist and their event hooks are
        /// attached, and then fills the combos. No combo write can reach a device at this point,
        /// because _es9400Sheet is still null and every SelectionChanged handler checks for that.
        /// For the same reason, the RegisterReadOperations call inside InitializeControls registers
        /// nothing.
        /// </summary>
        public PageMasterUserControl()
        {
            InitializeComponent();
            InitializeControls();
        }

        /// <summary>
        /// Plain get and set of the shared sheet. The setter only stores the reference: it neither
        /// registers the read-back callbacks nor refreshes the controls, so RegisterReadOperations
        /// has to be called after a non-null sheet is assigned for device reads to reach this page.
        /// </summary>
        public ES9400Sheet Es9400Sheet
        {
            get
            {
                return _es9400Sheet;
            }

            set
            {
                _es9400Sheet = value;
            }
        }

        /// <summary>
        /// Populates every combo box from the helper's item lists and defaults, then tries to
        /// register read-back. Only combos get items here; checkboxes and text boxes keep their
        /// markup state until a click, an edit or a read-back changes them.
        /// </summary>
        private void InitializeControls()
        {
            // One helper instance serves all combos. Its list and default properties are instance
            // members, while FillCombo and the value/index mapping methods are called statically.
            _helperComboBox = new HelperComboBoxControls();
            // Each call passes the combo by ref together with its item list and default. An item's
            // position in the list matters, because most SelectionChanged handlers below write the
            // selected index itself as the field value: index 0 writes 0, and index 3 writes 3.
            // Reordering a list therefore changes what the device receives.
            HelperComboBoxControls.FillCombo(ref _ref_lo_div_odiv_combo, _helperComboBox.ComboRefLoDivOdiv, _helperComboBox.DefaultComboRefLoDivOdivValue);
            HelperComboBoxControls.FillCombo(ref _ref_lo_buf_pwr_ctrl_combo, _helperComboBox.ComboRefLoBufPwrCtrl, _helperComboBox.DefaultComboRefLoBufPwrCtrlValue);
            HelperComboBoxControls.FillCombo(ref _ref_mclk_div_rdiv_combo, _helperComboBox.ComboRefMclkDivRdiv, _helperComboBox.DefaultComboRefMclkDivRdivValue);
            HelperComboBoxControls.FillCombo(ref _spll_con_res_combo, _helperComboBox.ComboSpllConRes, _helperComboBox.DefaultComboSpllConResValue);
            // SPLL_CON MODE is the one combo whose index is not the field value. Its handler
            // converts index to value with ComboSpllConModeSelectedIndexToValue, and its read-back
            // converts back with ValueToComboSpllConModeSelectedIndex, so this list's order must
            // agree with that pair of mappings.
            HelperComboBoxControls.FillCombo(ref _spll_con_mode_combo, _helperComboBox.ComboSpllConMode, _helperComboBox.DefaultComboSpllConModeValue);
            HelperComboBoxControls.FillCombo(ref _spll_bleed_bias_combo, _helperComboBox.ComboSpllBleedBias, _helperComboBox.DefaultComboSpllBleedBiasValue);
            HelperComboBoxControls.FillCombo(ref _spll_bleed_spll_gain_combo, _helperComboBox.ComboSpllBleedSpllGain, _helperComboBox.DefaultComboSpllBleedSpllGainValue);
            HelperComboBoxControls.FillCombo(ref _spll_bleed_set_combo, _helperComboBox.ComboSpllBleedSet, _helperComboBox.DefaultComboSpllBleedSetValue);
            HelperComboBoxControls.FillCombo(ref _spll_cp_bias_combo, _helperComboBox.ComboSpllCpBias, _helperComboBox.DefaultComboSpllCpBiasValue);
            HelperComboBoxControls.FillCombo(ref _spll_cp_gain_combo, _helperComboBox.ComboSpllCpGain, _helperComboBox.DefaultComboSpllCpGainValue);
            HelperComboBoxControls.FillCombo(ref _spll_cp_cpi_combo, _helperComboBox.ComboSpllCpCpi, _helperComboBox.DefaultComboSpllCpCpiValue);
            HelperComboBoxControls.FillCombo(ref _spll_pd_pd_pulse_width_combo, _helperComboBox.ComboSpllPdPdPulseWidth, _helperComboBox.DefaultComboSpllPdPdPulseWidthValue);
            HelperComboBoxControls.FillCombo(ref _spll_lock_detect_tol_combo, _helperComboBox.ComboSpllLockDetectTol, _helperComboBox.DefaultComboSpllLockDetectTolValue);
            HelperComboBoxControls.FillCombo(ref _spll_lock_detect_period_combo, _helperComboBox.ComboSpllLockDetectPeriod, _helperComboBox.DefaultComboSpllLockDetectPeriodValue);
            HelperComboBoxControls.FillCombo(ref _spll_evco_flck_flck_cpi_combo, _helperComboBox.ComboSpllEvcoFlckFlckCpi, _helperComboBox.DefaultComboSpllEvcoFlckFlckCpiValue);
            HelperComboBoxControls.FillCombo(ref _output_div_odiv_combo, _helperComboBox.ComboOutputDivOdiv, _helperComboBox.DefaultComboOutputDivOdivValue);
            HelperComboBoxControls.FillCombo(ref _lo1_outbuf_lo_pwr_ctrl_combo, _helperComboBox.ComboLO1OutbufLOPwrCtrl, _helperComboBox.DefaultComboLO1OutbufLOPwrCtrlValue);
            HelperComboBoxControls.FillCombo(ref _lo2_outbuf_lo_pwr_ctrl_combo, _helperComboBox.ComboLO2OutbufLOPwrCtrl, _helperComboBox.DefaultComboLO2OutbufLOPwrCtrlValue);
            // During construction _es9400Sheet is still null, so this call returns at once. The
            // working registration happens when a caller invokes RegisterReadOperations again
            // after setting the sheet.
            RegisterReadOperations();
        }

        /// <summary>
        /// Binds each register field, named by a register string and a field string, to the
        /// callback that shows its value on this page. The strings must match the names the sheet
        /// uses. A field name alone is not unique (CAL appears under REF_GCR, REF_ISE, REF_ISM and
        /// REF_ISR_RD), so only the pair identifies a field.
        /// </summary>
        public void RegisterReadOperations()
        {
            // Without a sheet there is nowhere to register, so the method does nothing; this is
            // the path taken from the constructor.
            if (_es9400Sheet == null)
                return;

            // Single-bit fields get a checkbox callback, which looks only at bit 0 of the value it
            // receives.
            _es9400Sheet.RegisterReadBackControls("REF_GCR", "MLCK_OUT", ref_gcr_mlck_out_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_GCR", "REF_LOOUT", ref_gcr_ref_loout_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_GCR", "RVCO", ref_gcr_rvco_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_GCR", "CAL", ref_gcr_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_GCR", "RPLL", ref_gcr_rpll_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_GCR", "MCLK", ref_gcr_mclk_check_WriteControl);

            // Multi-bit numeric fields get a text-box callback, which shows the value as
            // zero-padded upper-case hex.
            _es9400Sheet.RegisterReadBackControls("REF_MCLK_FREQ", "FREQ", ref_mclk_freq_freq_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_ISE", "CAL", ref_ise_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISE", "RECAL", ref_ise_recal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISE", "MCLK_READY", ref_ise_mclk_ready_check_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_ISM", "CAL", ref_ism_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISM", "RECAL", ref_ism_recal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISM", "MCLK_READY", ref_ism_mclk_ready_check_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_PLL_MDIV", "MDIV", ref_pll_mdiv_mdiv_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_RVCO_BIAS_CAL", "BIAS", ref_rvco_bias_cal_bias_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_RVCO_FREQ_CAL", "TIMEOUT", ref_rvco_freq_cal_timeout_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_RVCO_FREQ_CAL", "FREQ", ref_rvco_freq_cal_freq_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_RVCO_AMP_CAL", "AMP", ref_rvco_amp_cal_amp_textbox_WriteControl);

            // Enumerated fields get a combo callback, which maps the value to a list position
            // through the helper.
            _es9400Sheet.RegisterReadBackControls("REF_LO_DIV", "ODIV", ref_lo_div_odiv_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_LO_BUF", "PWR_CTRL", ref_lo_buf_pwr_ctrl_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_MCLK_DIV", "RDIV", ref_mclk_div_rdiv_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "SYN_MCLK", syn_gcr_syn_mclk_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "LO2_OUTPUT", syn_gcr_lo2_output_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "LO1_OUTPUT", syn_gcr_lo1_output_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "LOCK_DETECT", syn_gcr_lock_detect_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "SPLL_CAL", syn_gcr_spll_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "SPLL_EVCO_INV", syn_gcr_spll_evco_inv_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "SPLL_EVCO", syn_gcr_spll_evco_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_GCR", "SPLL", syn_gcr_spll_check_WriteControl);

            // SYN_MCLK_FREQ mixes control kinds: SRC is a single bit shown in a checkbox, and FREQ
            // is a number shown as two-digit hex text.
            _es9400Sheet.RegisterReadBackControls("SYN_MCLK_FREQ", "SRC", syn_mclk_freq_src_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_MCLK_FREQ", "FREQ", syn_mclk_freq_freq_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SYN_ISE", "SYN_MCLK_READY", syn_ise_syn_mclk_ready_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISE", "SPLL_CAL", syn_ise_spll_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISE", "SPLL_OUTLOCK", syn_ise_spll_outlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISE", "SPLL_INLOCK", syn_ise_spll_inlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISE", "SPLL_RECAL", syn_ise_spll_recal_check_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SYN_ISM", "SYN_MCLK_READY", syn_ism_syn_mclk_ready_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISM", "SPLL_CAL", syn_ism_spll_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISM", "SPLL_OUTLOCK", syn_ism_spll_outlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISM", "SPLL_INLOCK", syn_ism_spll_inlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISM", "SPLL_RECAL", syn_ism_spll_recal_check_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SYN_SDIV", "SDIV", syn_sdiv_sdiv_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_CON", "RES", spll_con_res_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CON", "MODE", spll_con_mode_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "EN", spll_bleed_en_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "BIAS", spll_bleed_bias_combobox_WriteControl);
            // The GAIN field of SPLL_BLEED is shown in the combo named
            // _spll_bleed_spll_gain_combo. The register key is GAIN, not SPLL_GAIN, and the key is
            // what must match the sheet.
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "GAIN", spll_bleed_spll_gain_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_BLEED", "SET", spll_bleed_set_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_CP", "BIAS", spll_cp_bias_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CP", "GAIN", spll_cp_gain_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_CP", "CPI", spll_cp_cpi_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_PD", "PD_PULSE_WIDTH", spll_pd_pd_pulse_width_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_IDIV", "IDIV", spll_idiv_idiv_textbox_WriteControl);

            // SPLL_FDIV0 and SPLL_FDIV1 both name their field FDIV, so only the register string
            // separates them. Their read-backs also differ in width: FDIV0 shows four hex digits
            // and FDIV1 shows two.
            _es9400Sheet.RegisterReadBackControls("SPLL_FDIV0", "FDIV", spll_fdiv0_fdiv_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_FDIV1", "FDIV", spll_fdiv1_fdiv_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_LOCK_DETECT", "LD", spll_lock_detect_ld_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_LOCK_DETECT", "LD_OE", spll_lock_detect_ld_oe_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_LOCK_DETECT", "TOL", spll_lock_detect_tol_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_LOCK_DETECT", "PERIOD", spll_lock_detect_period_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_RDIV", "RDIV", spll_rdiv_rdiv_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SPLL_EVCO_SETTLE", "TIME", spll_evco_settle_time_textbox_WriteControl);

            // SPLL_EVCO_FLCK uses all three control kinds for one register: FLCK and EN as
            // checkboxes, FLCK_CPI as a combo, and PERIOD as hex text.
            _es9400Sheet.RegisterReadBackControls("SPLL_EVCO_FLCK", "FLCK", spll_evco_flck_flck_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_EVCO_FLCK", "EN", spll_evco_flck_en_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_EVCO_FLCK", "FLCK_CPI", spll_evco_flck_flck_cpi_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SPLL_EVCO_FLCK", "PERIOD", spll_evco_flck_period_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SCP_UPDN_CAL", "UPDN", scp_updn_cal_updn_textbox_WriteControl);

            // SVCO_FREQ_CAL puts VCOSEL, CALSEL and TIMEOUT in checkboxes and FREQ in a four-digit
            // hex box; its TIMEOUT is separate from the TIMEOUT of REF_RVCO_FREQ_CAL.
            _es9400Sheet.RegisterReadBackControls("SVCO_FREQ_CAL", "VCOSEL", svco_freq_cal_vcosel_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SVCO_FREQ_CAL", "CALSEL", svco_freq_cal_calsel_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SVCO_FREQ_CAL", "TIMEOUT", svco_freq_cal_timeout_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SVCO_FREQ_CAL", "FREQ", svco_freq_cal_freq_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SVCO_AMP_CAL", "AMP", svco_amp_cal_amp_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SCP_ABS_CAL", "ABS", scp_abs_cal_abs_textbox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("OUTPUT_DIV", "ODIV", output_div_odiv_combobox_WriteControl);

            // LOOUT1_BUF and LOOUT2_BUF share the field name LO_PWR_CTRL, so only the register
            // string tells the two output-buffer callbacks apart.
            _es9400Sheet.RegisterReadBackControls("LOOUT1_BUF", "LO_PWR_CTRL", lo1_outbuf_lo_pwr_ctrl_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("LOOUT2_BUF", "LO_PWR_CTRL", lo2_outbuf_lo_pwr_ctrl_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("LO_CTRL", "TERM", lo_ctrl_term_check_WriteControl);

            // The REF_ISR_RD and SYN_ISR_RD fields are shown but never written from this page.
            // Their checkboxes have no Click handler in the markup, so only these callbacks set
            // them.
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "CAL", ref_isr_rd_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "RECAL", ref_isr_rd_recal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "MCLK_READY", ref_isr_rd_mclk_ready_check_WriteControl);

            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SYN_MCLK_READY", syn_isr_rd_syn_mclk_ready_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_CAL", syn_isr_rd_spll_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_OUTLOCK", syn_isr_rd_spll_outlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_INLOCK", syn_isr_rd_spll_inlock_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("SYN_ISR_RD", "SPLL_RECAL", syn_isr_rd_spll_recal_check_WriteControl);
        }

        /// <summary>
        /// Shows the device's MLCK_OUT bit. Like every checkbox callback below, it takes only bit 0
        /// of value: 1 or 3 tick the box, while 0 or 2 clear it. Assigning IsChecked from code does
        /// not raise Click, so showing a read-back value does not write it back to the device.
        /// </summary>
        private void ref_gcr_mlck_out_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_gcr_mlck_out_check.IsChecked = isChecked;
        }

        private void ref_gcr_ref_loout_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_gcr_ref_loout_check.IsChecked = isChecked;
        }

        private void ref_gcr_rvco_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_gcr_rvco_check.IsChecked = isChecked;
        }

        private void ref_gcr_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_gcr_cal_check.IsChecked = isChecked;
        }

        private void ref_gcr_rpll_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_gcr_rpll_check.IsChecked = isChecked;
        }

        private void ref_gcr_mclk_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_gcr_mclk_check.IsChecked = isChecked;
        }

        private void ref_ise_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_ise_cal_check.IsChecked = isChecked;
        }

        private void ref_ise_recal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_ise_recal_check.IsChecked = isChecked;
        }

        private void ref_ise_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_ise_mclk_ready_check.IsChecked = isChecked;
        }

        private void ref_ism_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_ism_cal_check.IsChecked = isChecked;
        }

        private void ref_ism_recal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_ism_recal_check.IsChecked = isChecked;
        }

        private void ref_ism_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_ism_mclk_ready_check.IsChecked = isChecked;
        }

        /// <summary>
        /// This TIMEOUT belongs to REF_RVCO_FREQ_CAL; the SVCO_FREQ_CAL TIMEOUT bit has its own
        /// callback further down.
        /// </summary>
        private void ref_rvco_freq_cal_timeout_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_rvco_freq_cal_timeout_check.IsChecked = isChecked;
        }
       
        private void syn_gcr_syn_mclk_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_syn_mclk_check.IsChecked = isChecked;
        }

        private void syn_gcr_lo2_output_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_lo2_output_check.IsChecked = isChecked;
        }

        private void syn_gcr_lo1_output_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_lo1_output_check.IsChecked = isChecked;
        }

        private void syn_gcr_lock_detect_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_lock_detect_check.IsChecked = isChecked;
        }

        private void syn_gcr_spll_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_spll_cal_check.IsChecked = isChecked;
        }

        private void syn_gcr_spll_evco_inv_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_spll_evco_inv_check.IsChecked = isChecked;
        }

        private void syn_gcr_spll_evco_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_spll_evco_check.IsChecked = isChecked;
        }

        private void syn_gcr_spll_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_gcr_spll_check.IsChecked = isChecked;
        }

        private void syn_mclk_freq_src_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_mclk_freq_src_check.IsChecked = isChecked;
        }      

        private void syn_ise_syn_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ise_syn_mclk_ready_check.IsChecked = isChecked;
        }

        private void syn_ise_spll_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ise_spll_cal_check.IsChecked = isChecked;
        }

        private void syn_ise_spll_outlock_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ise_spll_outlock_check.IsChecked = isChecked;
        }

        private void syn_ise_spll_inlock_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ise_spll_inlock_check.IsChecked = isChecked;
        }

        private void syn_ise_spll_recal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ise_spll_recal_check.IsChecked = isChecked;
        }

        private void syn_ism_syn_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ism_syn_mclk_ready_check.IsChecked = isChecked;
        }

        private void syn_ism_spll_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ism_spll_cal_check.IsChecked = isChecked;
        }

        private void syn_ism_spll_outlock_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ism_spll_outlock_check.IsChecked = isChecked;
        }

        private void syn_ism_spll_inlock_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ism_spll_inlock_check.IsChecked = isChecked;
        }

        private void syn_ism_spll_recal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_ism_spll_recal_check.IsChecked = isChecked;
        }    

        private void spll_bleed_en_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _spll_bleed_en_check.IsChecked = isChecked;
        }        

        private void spll_lock_detect_ld_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _spll_lock_detect_ld_check.IsChecked = isChecked;
        }

        private void spll_lock_detect_ld_oe_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _spll_lock_detect_ld_oe_check.IsChecked = isChecked;
        }     

        private void spll_evco_flck_flck_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _spll_evco_flck_flck_check.IsChecked = isChecked;
        }

        private void spll_evco_flck_en_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _spll_evco_flck_en_check.IsChecked = isChecked;
        }

        private void svco_freq_cal_vcosel_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _svco_freq_cal_vcosel_check.IsChecked = isChecked;
        }

        private void svco_freq_cal_calsel_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _svco_freq_cal_calsel_check.IsChecked = isChecked;
        }

        private void svco_freq_cal_timeout_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _svco_freq_cal_timeout_check.IsChecked = isChecked;
        }

        private void lo_ctrl_term_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _lo_ctrl_term_check.IsChecked = isChecked;
        }     

        /// <summary>
        /// Sets the read-only display of REF_ISR_RD CAL. A user can still toggle this box, because
        /// it has no Click handler, but that only changes the screen, and the next read-back of
        /// this field overwrites it.
        /// </summary>
        private void ref_isr_rd_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_isr_rd_cal_check.IsChecked = isChecked;
        }

        private void ref_isr_rd_recal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_isr_rd_recal_check.IsChecked = isChecked;
        }

        private void ref_isr_rd_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _ref_isr_rd_mclk_ready_check.IsChecked = isChecked;
        }

        /// <summary>
        /// The five SYN_ISR_RD callbacks mirror the SYN_ISE and SYN_ISM ones field for field, but
        /// they target display-only boxes.
        /// </summary>
        private void syn_isr_rd_syn_mclk_ready_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_isr_rd_syn_mclk_ready_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_cal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_isr_rd_spll_cal_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_outlock_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_isr_rd_spll_outlock_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_inlock_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_isr_rd_spll_inlock_check.IsChecked = isChecked;
        }

        private void syn_isr_rd_spll_recal_check_WriteControl(int value)
        {
            bool isChecked = (value & 0x1) == 0x1;
            _syn_isr_rd_spll_recal_check.IsChecked = isChecked;
        }   

        /// <summary>
        /// Shows REF_LO_DIV ODIV by selecting the list position that the helper maps the value to
        /// under the key REF_LO_DIV_ODIV_COMBO. When the new index differs from the current one,
        /// WPF raises SelectionChanged. With a sheet assigned, the handler then writes that index
        /// back to REF_LO_DIV ODIV. The same holds for every combo callback here, so a read that
        /// moves a combo is followed by a write of the selected index.
        /// </summary>
        private void ref_lo_div_odiv_combobox_WriteControl(int value)
        {
            _ref_lo_div_odiv_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("REF_LO_DIV_ODIV_COMBO", value);
        }

        private void ref_lo_buf_pwr_ctrl_combobox_WriteControl(int value)
        {
            _ref_lo_buf_pwr_ctrl_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("REF_LO_BUF_PWR_CTRL_COMBO", value);
        }

        private void ref_mclk_div_rdiv_combobox_WriteControl(int value)
        {
            _ref_mclk_div_rdiv_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("REF_MCLK_DIV_RDIV_COMBO", value);
        }

        private void spll_con_res_combobox_WriteControl(int value)
        {
            _spll_con_res_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_CON_RES_COMBO", value);
        }

        /// <summary>
        /// Uses the mode-specific mapping instead of the generic one, matching the conversion in
        /// spll_con_mode_combobox_SelectionChanged; the key passed is SPLL_CON_MODE_COMBO.
        /// </summary>
        private void spll_con_mode_combobox_WriteControl(int value)
        {
            _spll_con_mode_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSpllConModeSelectedIndex("SPLL_CON_MODE_COMBO", value);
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

        private void spll_lock_detect_tol_combobox_WriteControl(int value)
        {
            _spll_lock_detect_tol_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_LOCK_DETECT_TOL_COMBO", value);
        }

        private void spll_lock_detect_period_combobox_WriteControl(int value)
        {
            _spll_lock_detect_period_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_LOCK_DETECT_PERIOD_COMBO", value);
        }

        private void spll_evco_flck_flck_cpi_combobox_WriteControl(int value)
        {
            _spll_evco_flck_flck_cpi_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("SPLL_EVCO_FLCK_FLCK_CPI_COMBO", value);
        }

        private void output_div_odiv_combobox_WriteControl(int value)
        {
            _output_div_odiv_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("OUTPUT_DIV_ODIV_COMBO", value);
        }

        /// <summary>
        /// The key spells the register as LOOUT1_BUF, while the control name uses lo1_outbuf. The
        /// helper finds its table by the key string, so the key has to match the helper, whatever
        /// the control is called.
        /// </summary>
        private void lo1_outbuf_lo_pwr_ctrl_combobox_WriteControl(int value)
        {
            _lo1_outbuf_lo_pwr_ctrl_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("LOOUT1_BUF_LO_PWR_CTRL_COMBO", value);
        }

        private void lo2_outbuf_lo_pwr_ctrl_combobox_WriteControl(int value)
        {
            _lo2_outbuf_lo_pwr_ctrl_combo.SelectedIndex = HelperComboBoxControls.ValueToComboSelectedIndex("LOOUT2_BUF_LO_PWR_CTRL_COMBO", value);
        }

        /// <summary>
        /// Shows REF_MCLK_FREQ FREQ in hex. The format {0,2:X2} gives upper-case hex with at least
        /// two digits, right-aligned in two characters. For example, 10 gives 0A and 255 gives FF,
        /// while 300 gives 12C, because X2 sets a minimum and never truncates; a negative int would
        /// print as eight two's-complement digits. Setting Text from code does not raise LostFocus,
        /// so a read-back is not written back.
        /// </summary>
        private void ref_mclk_freq_freq_textbox_WriteControl(int value)
        {
            _ref_mclk_freq_freq_textbox.Text = string.Format("{0,2:X2}", value);
        }
        private void ref_pll_mdiv_mdiv_textbox_WriteControl(int value)
        {
            _ref_pll_mdiv_mdiv_textbox.Text = string.Format("{0,2:X2}", value);
        }
        private void ref_rvco_bias_cal_bias_textbox_WriteControl(int value)
        {
            _ref_rvco_bias_cal_bias_textbox.Text = string.Format("{0,2:X2}", value);
        }
        /// <summary>
        /// This is the four-digit variant: {0,4:X4} pads to at least four hex digits, so 255 shows
        /// as 00FF and 4660 as 1234. REF_RVCO_FREQ_CAL FREQ, SPLL_IDIV, SPLL_FDIV0, SPLL_RDIV and
        /// SVCO_FREQ_CAL FREQ use this width; all other text fields use two digits.
        /// </summary>
        private void ref_rvco_freq_cal_freq_textbox_WriteControl(int value)
        {
            _ref_rvco_freq_cal_freq_textbox.Text = string.Format("{0,4:X4}", value);
        }
        private void ref_rvco_amp_cal_amp_textbox_WriteControl(int value)
        {
            _ref_rvco_amp_cal_amp_textbox.Text = string.Format("{0,2:X2}", value);
        }

        private void syn_mclk_freq_freq_textbox_WriteControl(int value)
        {
            _syn_mclk_freq_freq_textbox.Text = string.Format("{0,2:X2}", value);
        }      

        private void syn_sdiv_sdiv_textbox_WriteControl(int value)
        {
            _syn_sdiv_sdiv_textbox.Text = string.Format("{0,2:X2}", value);
        }

        private void spll_idiv_idiv_textbox_WriteControl(int value)
        {
            _spll_idiv_idiv_textbox.Text = string.Format("{0,4:X4}", value);
        }

        private void spll_fdiv0_fdiv_textbox_WriteControl(int value)
        {
            _spll_fdiv0_fdiv_textbox.Text = string.Format("{0,4:X4}", value);
        }

        /// <summary>
        /// SPLL_FDIV1 is shown with two digits, while SPLL_FDIV0 uses four. A read value of 0x1234
        /// would still show all four digits here, since X2 only pads.
        /// </summary>
        private void spll_fdiv1_fdiv_textbox_WriteControl(int value)
        {
            _spll_fdiv1_fdiv_textbox.Text = string.Format("{0,2:X2}", value);
        }       

        private void spll_rdiv_rdiv_textbox_WriteControl(int value)
        {
            _spll_rdiv_rdiv_textbox.Text = string.Format("{0,4:X4}", value);
        }

        private void spll_evco_settle_time_textbox_WriteControl(int value)
        {
            _spll_evco_settle_time_textbox.Text = string.Format("{0,2:X2}", value);
        }       

        private void spll_evco_flck_period_textbox_WriteControl(int value)
        {
            _spll_evco_flck_period_textbox.Text = string.Format("{0,2:X2}", value);
        }

        private void scp_updn_cal_updn_textbox_WriteControl(int value)
        {
            _scp_updn_cal_updn_textbox.Text = string.Format("{0,2:X2}", value);
        }

        private void svco_freq_cal_freq_textbox_WriteControl(int value)
        {
            _svco_freq_cal_freq_textbox.Text = string.Format("{0,4:X4}", value);
        }

        private void svco_amp_cal_amp_textbox_WriteControl(int value)
        {
            _svco_amp_cal_amp_textbox.Text = string.Format("{0,2:X2}", value);
        }

        private void scp_abs_cal_abs_textbox_WriteControl(int value)
        {
            _scp_abs_cal_abs_textbox.Text = string.Format("{0,2:X2}", value);
        }

        /// <summary>
        /// Writes the box's new state to REF_GCR MLCK_OUT. Click fires after WPF has toggled
        /// IsChecked, so the value sent is the state the user just chose. IsChecked is a nullable
        /// bool and is passed as it is; with IsThreeState left unset, a click yields only true or
        /// false. Like every Click and LostFocus handler here, this handler uses _es9400Sheet with
        /// no null check, so the sheet must be assigned before the page takes input.
        /// </summary>
        private void ref_gcr_mlck_out_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_GCR", "MLCK_OUT", _ref_gcr_mlck_out_check.IsChecked);
        }

        private void ref_gcr_ref_loout_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_GCR", "REF_LOOUT", _ref_gcr_ref_loout_check.IsChecked);
        }

        private void ref_gcr_rvco_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_GCR", "RVCO", _ref_gcr_rvco_check.IsChecked);
        }

        private void ref_gcr_cal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_GCR", "CAL", _ref_gcr_cal_check.IsChecked);
        }

        private void ref_gcr_rpll_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_GCR", "RPLL", _ref_gcr_rpll_check.IsChecked);
        }

        private void ref_gcr_mclk_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_GCR", "MCLK", _ref_gcr_mclk_check.IsChecked);
        }

        /// <summary>
        /// Sends the box's raw text to REF_MCLK_FREQ FREQ when focus leaves the box. Nothing on
        /// this page parses or checks the text, so an empty string or non-hex input reaches
        /// WriteField unchanged. Leaving the box without editing it writes the current text again.
        /// </summary>
        private void ref_mclk_freq_freq_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // ConditionTextBox gates every text-box write in the same way. Clearing it turns off
            // all text-box writes at once, while checkboxes and combos keep writing.
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("REF_MCLK_FREQ", "FREQ", _ref_mclk_freq_freq_textbox.Text);
            }
        }

        private void ref_ise_cal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_ISE", "CAL", _ref_ise_cal_check.IsChecked);
        }

        private void ref_ise_recal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_ISE", "RECAL", _ref_ise_recal_check.IsChecked);
        }

        private void ref_ise_mclk_ready_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_ISE", "MCLK_READY", _ref_ise_mclk_ready_check.IsChecked);
        }

        private void ref_ism_cal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_ISM", "CAL", _ref_ism_cal_check.IsChecked);
        }

        private void ref_ism_recal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_ISM", "RECAL", _ref_ism_recal_check.IsChecked);
        }

        private void ref_ism_mclk_ready_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_ISM", "MCLK_READY", _ref_ism_mclk_ready_check.IsChecked);
        }

        private void ref_pll_mdiv_mdiv_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("REF_PLL_MDIV", "MDIV", _ref_pll_mdiv_mdiv_textbox.Text);
            }
        }

        private void ref_rvco_bias_cal_bias_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("REF_RVCO_BIAS_CAL", "BIAS", _ref_rvco_bias_cal_bias_textbox.Text);
            }
        }

        private void ref_rvco_freq_cal_timeout_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("REF_RVCO_FREQ_CAL", "TIMEOUT", _ref_rvco_freq_cal_timeout_check.IsChecked);
        }

        private void ref_rvco_freq_cal_freq_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("REF_RVCO_FREQ_CAL", "FREQ", _ref_rvco_freq_cal_freq_textbox.Text);
            }
        }

        private void ref_rvco_amp_cal_amp_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("REF_RVCO_AMP_CAL", "AMP", _ref_rvco_amp_cal_amp_textbox.Text);
            }
        }

        private void syn_gcr_syn_mclk_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "SYN_MCLK", _syn_gcr_syn_mclk_check.IsChecked);
        }

        private void syn_gcr_lo2_output_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "LO2_OUTPUT", _syn_gcr_lo2_output_check.IsChecked);
        }

        private void syn_gcr_lo1_output_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "LO1_OUTPUT", _syn_gcr_lo1_output_check.IsChecked);
        }

        private void syn_gcr_lock_detect_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "LOCK_DETECT", _syn_gcr_lock_detect_check.IsChecked);
        }

        private void syn_gcr_spll_cal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "SPLL_CAL", _syn_gcr_spll_cal_check.IsChecked);
        }

        private void syn_gcr_spll_evco_inv_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "SPLL_EVCO_INV", _syn_gcr_spll_evco_inv_check.IsChecked);
        }

        private void syn_gcr_spll_evco_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "SPLL_EVCO", _syn_gcr_spll_evco_check.IsChecked);
        }

        private void syn_gcr_spll_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_GCR", "SPLL", _syn_gcr_spll_check.IsChecked);
        }

        /// <summary>
        /// SRC and FREQ live in the same SYN_MCLK_FREQ register but are written by separate calls,
        /// each naming only its own field.
        /// </summary>
        private void syn_mclk_freq_src_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_MCLK_FREQ", "SRC", _syn_mclk_freq_src_check.IsChecked);
        }

        private void syn_mclk_freq_freq_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SYN_MCLK_FREQ", "FREQ", _syn_mclk_freq_freq_textbox.Text);
            }
        }

        private void syn_ise_syn_mclk_ready_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISE", "SYN_MCLK_READY", _syn_ise_syn_mclk_ready_check.IsChecked);
        }

        private void syn_ise_spll_cal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISE", "SPLL_CAL", _syn_ise_spll_cal_check.IsChecked);
        }

        private void syn_ise_spll_outlock_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISE", "SPLL_OUTLOCK", _syn_ise_spll_outlock_check.IsChecked);
        }

        private void syn_ise_spll_inlock_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISE", "SPLL_INLOCK", _syn_ise_spll_inlock_check.IsChecked);
        }

        private void syn_ise_spll_recal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISE", "SPLL_RECAL", _syn_ise_spll_recal_check.IsChecked);
        }

        private void syn_ism_syn_mclk_ready_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISM", "SYN_MCLK_READY", _syn_ism_syn_mclk_ready_check.IsChecked);
        }

        private void syn_ism_spll_cal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISM", "SPLL_CAL", _syn_ism_spll_cal_check.IsChecked);
        }

        private void syn_ism_spll_outlock_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISM", "SPLL_OUTLOCK", _syn_ism_spll_outlock_check.IsChecked);
        }

        private void syn_ism_spll_inlock_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISM", "SPLL_INLOCK", _syn_ism_spll_inlock_check.IsChecked);
        }

        private void syn_ism_spll_recal_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SYN_ISM", "SPLL_RECAL", _syn_ism_spll_recal_check.IsChecked);
        }

        /// <summary>
        /// SYN_SDIV is read back as two hex digits. A shorter typed value such as A comes back
        /// padded as 0A, and that padded text is what the next LostFocus sends.
        /// </summary>
        private void syn_sdiv_sdiv_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SYN_SDIV", "SDIV", _syn_sdiv_sdiv_textbox.Text);
            }
        }

        /// <summary>
        /// EN is the only checkbox field of SPLL_BLEED; its BIAS, GAIN and SET fields are written
        /// by combo handlers further down.
        /// </summary>
        private void spll_bleed_en_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SPLL_BLEED", "EN", _spll_bleed_en_check.IsChecked);
        }

        private void spll_idiv_idiv_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SPLL_IDIV", "IDIV", _spll_idiv_idiv_textbox.Text);
            }
        }

        private void spll_fdiv0_fdiv_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SPLL_FDIV0", "FDIV", _spll_fdiv0_fdiv_textbox.Text);
            }
        }

        private void spll_fdiv1_fdiv_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SPLL_FDIV1", "FDIV", _spll_fdiv1_fdiv_textbox.Text);
            }
        }

        private void spll_lock_detect_ld_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SPLL_LOCK_DETECT", "LD", _spll_lock_detect_ld_check.IsChecked);
        }

        private void spll_lock_detect_ld_oe_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SPLL_LOCK_DETECT", "LD_OE", _spll_lock_detect_ld_oe_check.IsChecked);
        }

        private void spll_rdiv_rdiv_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SPLL_RDIV", "RDIV", _spll_rdiv_rdiv_textbox.Text);
            }
        }

        private void spll_evco_settle_time_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SPLL_EVCO_SETTLE", "TIME", _spll_evco_settle_time_textbox.Text);
            }
        }

        private void spll_evco_flck_flck_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SPLL_EVCO_FLCK", "FLCK", _spll_evco_flck_flck_check.IsChecked);
        }

        private void spll_evco_flck_en_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SPLL_EVCO_FLCK", "EN", _spll_evco_flck_en_check.IsChecked);
        }

        /// <summary>
        /// PERIOD of SPLL_EVCO_FLCK is written from text, while FLCK_CPI in the same register is
        /// written from a combo index, so one register receives writes from two kinds of control.
        /// </summary>
        private void spll_evco_flck_period_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SPLL_EVCO_FLCK", "PERIOD", _spll_evco_flck_period_textbox.Text);
            }
        }

        private void scp_updn_cal_updn_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SCP_UPDN_CAL", "UPDN", _scp_updn_cal_updn_textbox.Text);
            }
        }

        private void svco_freq_cal_vcosel_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SVCO_FREQ_CAL", "VCOSEL", _svco_freq_cal_vcosel_check.IsChecked);
        }

        private void svco_freq_cal_calsel_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SVCO_FREQ_CAL", "CALSEL", _svco_freq_cal_calsel_check.IsChecked);
        }

        private void svco_freq_cal_timeout_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("SVCO_FREQ_CAL", "TIMEOUT", _svco_freq_cal_timeout_check.IsChecked);
        }

        private void svco_freq_cal_freq_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SVCO_FREQ_CAL", "FREQ", _svco_freq_cal_freq_textbox.Text);
            }
        }

        private void svco_amp_cal_amp_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SVCO_AMP_CAL", "AMP", _svco_amp_cal_amp_textbox.Text);
            }
        }

        private void scp_abs_cal_abs_textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (ConditionTextBox)
            {
                _es9400Sheet.WriteField("SCP_ABS_CAL", "ABS", _scp_abs_cal_abs_textbox.Text);
            }
        }

        private void lo_ctrl_term_check_Click(object sender, RoutedEventArgs e)
        {
            _es9400Sheet.WriteField("LO_CTRL", "TERM", _lo_ctrl_term_check.IsChecked);
        }

        /// <summary>
        /// Writes the selected list position as the REF_LO_DIV ODIV value. SelectedIndex is -1 when
        /// nothing is selected, and that -1 is passed on unchanged.
        /// </summary>
        private void ref_lo_div_odiv_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This null check keeps the combos quiet during construction, when InitializeControls
            // fills them before any sheet exists. A read-back that changes SelectedIndex also
            // lands here. In that case the write sends the index chosen for the read value, which
            // equals the read value only when the helper maps value n to index n.
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("REF_LO_DIV", "ODIV", _ref_lo_div_odiv_combo.SelectedIndex);
        }

        private void ref_lo_buf_pwr_ctrl_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("REF_LO_BUF", "PWR_CTRL", _ref_lo_buf_pwr_ctrl_combo.SelectedIndex);
        }

        private void ref_mclk_div_rdiv_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("REF_MCLK_DIV", "RDIV", _ref_mclk_div_rdiv_combo.SelectedIndex);
        }

        private void spll_con_res_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_CON", "RES", _spll_con_res_combo.SelectedIndex);
        }

        /// <summary>
        /// This is the only combo handler that converts before writing. The selected index goes
        /// through ComboSpllConModeSelectedIndexToValue, so the value written to SPLL_CON MODE can
        /// differ from the index, unlike every other combo on this page.
        /// </summary>
        private void spll_con_mode_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_CON", "MODE", HelperComboBoxControls.ComboSpllConModeSelectedIndexToValue(_spll_con_mode_combo.SelectedIndex));
        }

        private void spll_bleed_bias_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_BLEED", "BIAS", _spll_bleed_bias_combo.SelectedIndex);
        }

        private void spll_bleed_spll_gain_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_BLEED", "GAIN", _spll_bleed_spll_gain_combo.SelectedIndex);
        }

        private void spll_bleed_set_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_BLEED", "SET", _spll_bleed_set_combo.SelectedIndex);
        }

        /// <summary>
        /// SPLL_CP and SPLL_BLEED both have BIAS and GAIN fields; the register string in each call
        /// picks the right one, and each combo has its own list in the helper.
        /// </summary>
        private void spll_cp_bias_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_CP", "BIAS", _spll_cp_bias_combo.SelectedIndex);
        }

        private void spll_cp_gain_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_CP", "GAIN", _spll_cp_gain_combo.SelectedIndex);
        }

        private void spll_cp_cpi_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_CP", "CPI", _spll_cp_cpi_combo.SelectedIndex);
        }

        private void spll_pd_pd_pulse_width_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_PD", "PD_PULSE_WIDTH", _spll_pd_pd_pulse_width_combo.SelectedIndex);
        }

        private void spll_lock_detect_tol_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_LOCK_DETECT", "TOL", _spll_lock_detect_tol_combo.SelectedIndex);
        }

        private void spll_lock_detect_period_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_LOCK_DETECT", "PERIOD", _spll_lock_detect_period_combo.SelectedIndex);
        }

        private void spll_evco_flck_flck_cpi_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("SPLL_EVCO_FLCK", "FLCK_CPI", _spll_evco_flck_flck_cpi_combo.SelectedIndex);
        }


        /// <summary>
        /// OUTPUT_DIV ODIV and REF_LO_DIV ODIV share a field name but are separate registers, each
        /// with its own list and default in the helper.
        /// </summary>
        private void output_div_odiv_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("OUTPUT_DIV", "ODIV", _output_div_odiv_combo.SelectedIndex);
        }

        private void lo1_outbuf_lo_pwr_ctrl_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("LOOUT1_BUF", "LO_PWR_CTRL", _lo1_outbuf_lo_pwr_ctrl_combo.SelectedIndex);
        }

        /// <summary>
        /// LOOUT2_BUF is written by index just like LOOUT1_BUF, but from its own list and default,
        /// so the two buffers can hold different settings.
        /// </summary>
        private void lo2_outbuf_lo_pwr_ctrl_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_es9400Sheet != null)
                _es9400Sheet.WriteField("LOOUT2_BUF", "LO_PWR_CTRL", _lo2_outbuf_lo_pwr_ctrl_combo.SelectedIndex);
        }
    }
}
