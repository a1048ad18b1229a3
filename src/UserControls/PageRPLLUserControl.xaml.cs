/*
 * Binds the reference clock page's three combo boxes and three status check boxes to named
 * register fields of an ES9400Sheet. When the user changes a combo selection, the selected index
 * is written straight to its field. Values read back from the chip flow the other way through
 * registered callbacks, which move a combo to the matching index or set a check box from bit 0.
 * Registration needs the sheet, so RegisterReadOperations must be called again after Es9400Sheet
 * is assigned. The call made from the constructor always finds the field still null and returns.
 */
using System.Windows;
using System.Windows.Controls;
using CALVILIX.Controls;
using CALVILIX.Helpers;

namespace CALVILIX.UserControls
{
    /// <summary>
    /// Lógica de interacción para PageRPLLUserControl.xaml
    /// </summary>
    public partial class PageRPLLUserControl : UserControl
    {
        /// <summary>
        /// Target of every field write and read-back registration on this page. It is set only
        /// through Es9400Sheet, and each use is guarded for null, so any selection change raised
        /// while the combos are filled in the constructor writes nothing.
        /// </summary>
        private ES9400Sheet _es9400Sheet;
        private bool ConditionTextBox = true;  // Variable utilizada para validar que un textbox esté disponible y seleccionado para ser editado
        private HelperComboBoxControls _helperComboBox;

        #region Constructor
        public PageRPLLUserControl()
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
            HelperComboBoxControls.FillCombo(ref _ref_lo_div_odiv_combo, _helperComboBox.ComboRefLoDivOdiv, _helperComboBox.DefaultComboRefLoDivOdivValue);
            HelperComboBoxControls.FillCombo(ref _ref_lo_buf_pwr_ctrl_combo, _helperComboBox.ComboRefLoBufPwrCtrl, _helperComboBox.DefaultComboRefLoBufPwrCtrlValue);
            HelperComboBoxControls.FillCombo(ref _ref_mclk_div_rdiv_combo, _helperComboBox.ComboRefMclkDivRdiv, _helperComboBox.DefaultComboRefMclkDivRdivValue);

            RegisterReadOperations();
        }

        /// <summary>
        /// Three combo callbacks map a field value to an item index. Three flag callbacks share
        /// register REF_ISR_RD, one each for fields CAL, RECAL and MCLK_READY.
        /// </summary>
        public void RegisterReadOperations()
        {
            if (_es9400Sheet == null) return;

            _es9400Sheet.RegisterReadBackControls("REF_LO_DIV", "ODIV", ref_lo_div_odiv_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_LO_BUF", "PWR_CTRL", ref_lo_buf_pwr_ctrl_combobox_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_MCLK_DIV", "RDIV", ref_mclk_div_rdiv_combobox_WriteControl);

            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "CAL", ref_isr_rd_cal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "RECAL", ref_isr_rd_recal_check_WriteControl);
            _es9400Sheet.RegisterReadBackControls("REF_ISR_RD", "MCLK_READY", ref_isr_rd_mclk_ready_check_WriteControl);
        }

        private void ref_lo_div_odiv_combobox_WriteControl(int value)
        {
            // The read-back value is turned into an index through the table keyed
            // "REF_LO_DIV_ODIV_COMBO". Assigning SelectedIndex raises SelectionChanged when the
            // index differs, so the selection handler also runs and writes the new index to the
            // field.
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

        /// <summary>
        /// The selected index itself is the field value, with no lookup: choosing index 2 writes 2
        /// to ODIV.
        /// </summary>
        private void ref_lo_div_odiv_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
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
            {
                _es9400Sheet.WriteField("REF_MCLK_DIV", "RDIV", _ref_mclk_div_rdiv_combo.SelectedIndex);
            }
        }
        /// <summary>
        /// Only bit 0 decides the box: a value of 1 or 3 checks it, and 0 or 2 clears it.
        /// </summary>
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
        #endregion
    }
}
