/*
 * Keeps a shadow copy of every chip register, works out the reference-PLL and synthesizer-PLL
 * frequencies from those shadow values, and turns user requests into divider and control-field
 * writes. Model update events and UI commands call helpers that change a shadow register and
 * optionally push it over the CBus link. Each write is followed by a recalculation of the
 * dependent frequencies and by the read-back callbacks registered for that register. Hardware
 * writes happen only while IsWriteOperation or IsAutoWrite is set, and IsUpdateRegister drops
 * nested writes during recalculation. Reads copy chip values into the shadow and mirror each "_RD"
 * register into its writable counterpart. Two background loops poll lock status every two seconds
 * until a toggle, Reset or Dispose clears their flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ES0003U.Business;
using CALVILIX.Helpers;
using CALVILIX.Models;
using CALVILIX.Tools;
using CALVILIX.Util;

namespace CALVILIX.Controls
{
    /// <summary>
    /// Represents the most important part of the app: it contains most of the logic of the application.
    /// It contains all the instructions regarding the registers.
    /// </summary>
    public class ES9400Sheet : ViewModelBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Register map and CBus transport, created in Initialize from the board object; every
        /// register helper looks registers up by name in its Registers list, so it must exist
        /// before any read, write or recalculation.
        /// </summary>
        private ES9400CBusRegisters _cbus;
        /// <summary>
        /// Models bound to the view. Their update events send each edit back into UpdateOthers,
        /// UpdateRPLL or UpdateSPLL, and the recalculation methods write derived frequencies into
        /// them.
        /// </summary>
        private OtherSettings _otherModel;
        private RPLLSettings _rpllModel;
        private SPLLSettings _spllModel;
        private PLLTesterSettings _pllTesterModel;
        /// <summary>
        /// Inputs for the spur calculator: MclkIn, TargetFreq and Is16Bits. It also holds the Value
        /// and FreqValue objects that receive the calculator's results.
        /// </summary>
        private SpurAvoidanceSettings _spurAvoidanceSettings;

        /// <summary>
        /// Limit objects: their CheckLimits runs against the matching model at the start of each
        /// update handler, and their Min/Max bounds feed the frequency dialogs and the divider
        /// searches.
        /// </summary>
        private OtherLimitValues _otherLimits;
        private RPLLLimitValues _rpllLimits;
        private SPLLLimitValues _spllLimits;

        /// <summary>
        /// List of callbacks keyed by register, and optionally by field, that
        /// ExecuteReadBackControls invokes after every write, read or reset of that register.
        /// </summary>
        private ES0003U.Business.RegisterModels.ReadBackControls _readBackControls;
        /// <summary>
        /// Board handle passed to the CBus register object in Initialize; the sheet does not use it
        /// directly after that.
        /// </summary>
        private PE0003Board _boardControl;

        private byte _cbusPort;
        /// <summary>
        /// Set true at construction and by every reset command; SetRPLL clears the RPLL flag the
        /// first time it starts the reference PLL after a reset.
        /// </summary>
        private bool _initialSPLLValues;
        private bool _initialRPLLValues;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ES9400Sheet" /> class.
        /// </summary>
        public ES9400Sheet(Window window, ES0003U.Business.PE0003Board pe0003Board)
        {
            // The window is kept as owner for the frequency dialogs and for MessageDialogManager;
            // the board must be set before Initialize builds the CBus object from it.
            _window = window;
            _boardControl = pe0003Board;

            //Models
            OtherModel = new OtherSettings();
            // Models and limits must exist before Initialize runs, because Reset clears polling
            // flags on them, resets them and recalculates frequencies into them.
            RPLLModel = new RPLLSettings();
            SPLLModel = new SPLLSettings();
            PLLTesterModel = new PLLTesterSettings();

            OtherLimits = new OtherLimitValues();
            RPLLLimits = new RPLLLimitValues();
            SPLLLimits = new SPLLLimitValues();
            _spurAvoidanceSettings = new SpurAvoidanceSettings();

            // Once subscribed, each model edit calls the matching handler with the property name,
            // and that handler writes the register and recomputes the frequencies.
            RPLLModel.RPLLUpdatedEvent += UpdateRPLL;
            SPLLModel.SPLLUpdatedEvent += UpdateSPLL;
            OtherModel.OthersUpdatedEvent += UpdateOthers;

            // Both PLLs start marked stopped, and the initial-value flags start raised, until
            // SetRPLL or SetSPLL runs.
            SPLLModel.IsRunning = false;
            RPLLModel.IsRunning = false;
            _initialSPLLValues = true;
            _initialRPLLValues = true;

            //Init
            Initialize();
        } 
        #endregion

        #region Inherit Properties

        /// <summary>
        /// Gets or sets the model containing the settings for other parameters.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Model containing the settings for other parameters.</value>
        public OtherSettings OtherModel
        {
            get { return _otherModel; }
            set
            {
                // Assigning the same instance again returns early, so a change notification is
                // raised only when a different object is stored; the same guard is used by every
                // model and limit property below.
                if (_otherModel == value) return; _otherModel = value;
                RaisePropertyChanged("OtherModel");
            }
        }

        /// <summary>
        /// Gets or sets the model containing the settings for RPLL.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Model containing the settings for RPLL.</value>
        public RPLLSettings RPLLModel
        {
            get { return _rpllModel; }
            set
            {
                if (_rpllModel == value) return; _rpllModel = value;
                RaisePropertyChanged("RPLLModel");
            }
        }

        /// <summary>
        /// Gets or sets the model containing the settings for SPLL.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Model containing the settings for SPLL.</value>
        public SPLLSettings SPLLModel
        {
            get { return _spllModel; }
            set
            {
                if (_spllModel == value) return; _spllModel = value;
                RaisePropertyChanged("SPLLModel");
            }
        }

        /// <summary>
        /// Gets or sets the model containing settings for the PLLTester.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Model containing settings for the PLLTester.</value>
        public PLLTesterSettings PLLTesterModel
        {
            get { return _pllTesterModel; }
            set
            {
                if (_pllTesterModel == value) return; _pllTesterModel = value;
                RaisePropertyChanged("PLLTesterModel");
            }
        }

        /// <summary>
        /// Gets or sets the limit values for OtherModel.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Limit values for OtherModel.</value>
        public OtherLimitValues OtherLimits
        {
            get { return _otherLimits; }
            set
            {
                if (_otherLimits == value) return; _otherLimits = value;
                RaisePropertyChanged("OtherLimits");
            }
        }

        /// <summary>
        /// Gets or sets the limit values for RPLLModel.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Limit values for RPLLModel.</value>
        public RPLLLimitValues RPLLLimits
        {
            get { return _rpllLimits; }
            set
            {
                if (_rpllLimits == value) return; _rpllLimits = value;
                RaisePropertyChanged("RPLLLimits");
            }
        }

        /// <summary>
        /// Gets or sets the limit values for SPLLModel.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Limit values for SPLLModel.</value>
        public SPLLLimitValues SPLLLimits
        {
            get { return _spllLimits; }
            set
            {
                if (_spllLimits == value) return; _spllLimits = value;
                RaisePropertyChanged("SPLLLimits");
            }
        }

        /// <summary>
        /// Gets or sets spur avoidance settings.
        /// Raise event on property changed.
        /// </summary>
        /// <value>Spur avoidance settings.</value>
        public SpurAvoidanceSettings SpurAvoidanceSettings
        {
            get
            {
                return _spurAvoidanceSettings;
            }

            set
            {
                if (_spurAvoidanceSettings == value) return;
                _spurAvoidanceSettings = value;
                RaisePropertyChanged("SpurAvoidanceSettings");
            }
        }
        #endregion

        #region RPLL Handler
        /// <summary>
        /// Function helper for RPLL values update.
        /// </summary>
        /// <param name="o">The object triggering the event.</param>
        /// <param name="e">An <see cref="PropertyUpdatedEventArgs"/> instance that contains the event data.</param>
        public void UpdateRPLL(object o, PropertyUpdatedEventArgs e)
        {
            // Forwards only the property name, so code can also call the string overload directly
            // to replay an edit without an event.
            UpdateRPLL(e.PropertyName);
        }

        /// <summary>
        /// Updates the shadowed model: Contains true values and respect the limits.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void UpdateRPLL(string propertyName)
        {
            // The limit check runs before any value is read, so the divider written below is the
            // value the limit object left in the model.
            RPLLLimits.CheckLimits(RPLLModel);

            // Snapshot of the current VCO frequency, taken before any recalculation changes
            // SynMclkIn. It is reused below so the synthesizer can be re-tuned back to the
            // frequency it had before the edit.
            double savedVCOFreq = 0;
            if (SPLLModel.LockSVCOFreqWithRPLLChanges)
            {
                savedVCOFreq = SPLLModel.VCOFreq;
            }

            switch (propertyName)
            {
                // A new M divider changes RPLLFreq and therefore SynMclkIn. When the lock flag is
                // set, RunVCOFreqCalculator re-solves IDiv/FDiv for the saved VCO frequency. For
                // example, if SynMclkIn moves from 20 to 25 with RDiv 1, a saved 3905 becomes IDiv
                // 156 and FDiv 0.2, so the VCO stays at 3905 instead of moving to 4881.25.
                case "MDiv":
                    SetRPLLMDiv();
                    RecalculateRPLLFreqs();
                    if (SPLLModel.LockSVCOFreqWithRPLLChanges)
                    {
                        RecalculateSPLLFreqs();
                        RunVCOFreqCalculator(savedVCOFreq);
                    }
                    else
                    {
                        RecalculateSPLLFreqs();
                    }

                    break;
                // The reference output divider is not written here; both recalculations read ODIV
                // from the shadow register, so they only refresh the derived frequencies.
                case "LoOut_ODiv":
                    RecalculateRPLLFreqs();
                    RecalculateSPLLFreqs();
                    break;
                // RPLLFreq and RefLoOutFreq are outputs of RecalculateRPLLFreqs, so edits to them
                // need no register action.
                case "RPLLFreq":
                    break;
                case "RefLoOutFreq":
                    break;
            }

            // With automatic recalibration on, every handled edit ends by setting the calibration
            // bit of each PLL whose flag is on. This runs even for the properties that did nothing
            // above.
            if (RPLLModel.IsAutomaticRecal)
            {
                WriteField("REF_GCR", "CAL", 1);
            }

            if (SPLLModel.IsAutomaticRecal)
            {
                WriteField("SYN_GCR", "SPLL_CAL", 1);
            }
        } 
        #endregion

        #region SPLL Handler

        /// <summary>
        /// Function helper for SPLL values update.
        /// </summary>
        /// <param name="o">The object triggering the event.</param>
        /// <param name="e">An <see cref="PropertyUpdatedEventArgs"/> instance that contains the event data.</param>
        public void UpdateSPLL(object o, PropertyUpdatedEventArgs e)
        {
            UpdateSPLL(e.PropertyName);
        }

        /// <summary>
        /// Updates the shadowed model: Contains true values and respect the limits.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void UpdateSPLL(string propertyName)
        {
            // The SPLL limit check runs first, so the divider setters below write values already
            // passed through it.
            SPLLLimits.CheckLimits(SPLLModel);

            switch (propertyName)
            {
                // The external-VCO switch is written by SwitchExtVCOOperation, so no register work
                // is needed here.
                case "IsExternalVCO":

                    break;
                // The optimisation, mode and rounding flags only change how frequencies are shown
                // and how FDiv is encoded later, so only the recalculation runs.
                case "HasOptimisation1":
                case "IsFractionalMode":
                case "IsDecimalRounded":
                    RecalculateSPLLFreqs();
                    break;
                // Each divider or clock case writes its own register field from the model first,
                // then recomputes, because RecalculateSPLLFreqs reads the dividers back from the
                // shadow registers and would otherwise reload the old values.
                case "SynMclkIn":
                    SetSynMclkIn();
                    RecalculateSPLLFreqs();
                    break;
                case "RDiv":
                    SetSPLLRDiv();
                    RecalculateSPLLFreqs();
                    break;
                case "IDiv":
                    SetSPLLIDiv();
                    RecalculateSPLLFreqs();
                    break;
                case "FDiv":
                    SetSPLLFDiv();
                    RecalculateSPLLFreqs();
                    break;
                // CompFreq and VCOFreq are results of RecalculateSPLLFreqs and have no register of
                // their own.
                case "CompFreq":

                    break;
                case "VCOFreq":
                    break;
            }

            // Only the synthesizer calibration bit is set here, because SPLL edits do not affect
            // the reference PLL.
            if (SPLLModel.IsAutomaticRecal)
            {
                WriteField("SYN_GCR", "SPLL_CAL", 1);
            }
        } 

        #endregion

        #region Others Handler

        /// <summary>
        /// Function helper for Others values update.
        /// </summary>
        /// <param name="o">The object triggering the event.</param>
        /// <param name="e">An <see cref="PropertyUpdatedEventArgs"/> instance that contains the event data.</param>
        public void UpdateOthers(object o, PropertyUpdatedEventArgs e)
        {
            UpdateOthers(e.PropertyName);
        }

        /// <summary>
        /// Updates the shadowed model: Contains true values and respect the limits.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void UpdateOthers(string propertyName)
        {
            // The same lock-flag snapshot as in UpdateRPLL: the VCO frequency is saved before
            // MclkIn or SDiv changes move SynMclkIn.
            OtherLimits.CheckLimits(OtherModel);
            double savedVCOFreq = 0;
            if (SPLLModel.LockSVCOFreqWithRPLLChanges)
            {
                savedVCOFreq = SPLLModel.VCOFreq;
            }

            switch (propertyName)
            {
                // The order matters: RecalculateRPLLFreqs updates SynMclkIn from the new MclkIn
                // before SetMclkIn copies both MclkIn and SynMclkIn into their frequency
                // registers. The synthesizer is then either re-tuned to the saved VCO frequency or
                // just recomputed.
                case "MclkIn":
                    RecalculateMclkOutFreq();
                    RecalculateRPLLFreqs();
                    SetMclkIn();
                    if (SPLLModel.LockSVCOFreqWithRPLLChanges)
                    {
                        RecalculateSPLLFreqs();
                        RunVCOFreqCalculator(savedVCOFreq);
                    }
                    else
                    {
                        RecalculateSPLLFreqs();
                    }

                    break;
                // Only MclkOut depends on the MCLK divider; the REF_MCLK_DIV register itself is
                // not written by this handler.
                case "MclkDiv":
                    RecalculateMclkOutFreq();
                    break;
                case "MclkOut":
                    break;
                // The new S divider is written to SYN_SDIV before RecalculateRPLLFreqs reads it
                // back, because that method reloads OtherModel.SDiv from the register.
                case "SDiv":
                    SetOtherSDiv();
                    SetMclkIn();
                    RecalculateRPLLFreqs();
                    if (SPLLModel.LockSVCOFreqWithRPLLChanges)
                    {
                        RecalculateSPLLFreqs();
                        RunVCOFreqCalculator(savedVCOFreq);
                    }
                    else
                    {
                      RecalculateSPLLFreqs();
                    }
                  
                    break;
               

                // The enable flag is written by EnableMclkOutOperation, so nothing is done here.
                case "MclkOutEnable":

                    break;
            }

            if (RPLLModel.IsAutomaticRecal)
            {
                WriteField("REF_GCR", "CAL", 1);
            }

            if (SPLLModel.IsAutomaticRecal)
            {
                WriteField("SYN_GCR", "SPLL_CAL", 1);
            }
        } 
        #endregion

        #region Frequency Computations [Software Computation]

        /// <summary>
        /// Recalculates the RPLL frequencies from the registers values.
        /// </summary>
        private void RecalculateRPLLFreqs()
        {
            //rdiv values
            var sdiv = GetRegisterValue("SYN_SDIV", "SDIV");
            // The model's SDiv is reloaded from the shadow register every time, so the register,
            // not the model, holds the authoritative value.
            OtherModel.SDiv = sdiv;
            int enableRefLoOut = GetRegisterValue("REF_GCR", "REF_LOOUT");
            int enableRVCOBuf = GetRegisterValue("REF_GCR", "RVCO");

            // Each enable flag is true only when its field reads exactly 1.
            RPLLModel.IsRefLoOutEnable = enableRefLoOut == 1;
            RPLLModel.IsRVCOBufEnable = enableRVCOBuf == 1;

            // RPLLFreq is MclkIn times the M divider taken from the register. For example, MclkIn
            // 10 and MDIV 15 give 150.
            var mDiv = GetRegisterValue("REF_PLL_MDIV", "MDIV");
            RPLLModel.MDiv = mDiv;
            var mclkin = OtherModel.MclkIn;

            RPLLModel.RPLLFreq = mclkin * RPLLModel.MDiv;

            //Lo out freq
            var odiv = GetRegisterValue("REF_LO_DIV", "ODIV");

            // ODIV maps to a divide ratio of twice its value, except that 0 means 1 and 15 means
            // 3. For example, ODIV 4 divides 150 by 8, giving 18.75, and ODIV 15 gives 50.
            var odivRatio = odiv * 2;
            if (odiv == 15) odivRatio = 3;
            if (odiv == 0) odivRatio = 1;

            RPLLModel.RefLoOutFreq = RPLLModel.RPLLFreq / odivRatio;

            // The synthesizer's reference clock is the reference PLL output divided by SDiv. For
            // example, 150 / 6 = 25. Every SPLL calculation starts from this value.
            SPLLModel.SynMclkIn = RPLLModel.RPLLFreq / OtherModel.SDiv;
        }

        /// <summary>
        /// Recalculates the SPLL frequencies from the registers values.
        /// </summary>
        private void RecalculateSPLLFreqs()
        {
            var synmclkin = SPLLModel.SynMclkIn;

            // The comparison frequency uses the RDiv the model holds on entry; the register's RDIV
            // is loaded into the model just below.
            SPLLModel.CompFreq = synmclkin / SPLLModel.RDiv;
            var idiv = GetRegisterValue("SPLL_IDIV", "IDIV");
            var rdiv = GetRegisterValue("SPLL_RDIV", "RDIV");
            var fdiv1 = GetRegisterValue("SPLL_FDIV1", "FDIV");
            var fdiv0 = GetRegisterValue("SPLL_FDIV0", "FDIV");

            SPLLModel.IDiv = idiv;
            SPLLModel.RDiv = rdiv;

            //Get fractional mode
            var regmode = GetRegisterValue("SPLL_CON", "MODE");
            // MODE values 0 and 1 mean integer mode and any other value means fractional mode.
            // SetFracModeOperation writes 2 or 0 to switch between them.
            if (regmode == 0 || regmode == 1)
            {
                SPLLModel.IsFractionalMode = false;
            }
            else
            {
                SPLLModel.IsFractionalMode = true;
            }

            //read 16 or 24 bit mode
            var res = GetRegisterValue("SPLL_CON", "RES");
            // RES equal to 1 selects the 16-bit fractional word held in FDIV0 alone; any other
            // value uses 24 bits spread over FDIV0 and FDIV1.
            bool reg16bits = res == 1;
            
            double fdiv;
            // Decodes the FDIV registers into a signed fraction; if decoding fails, the model
            // keeps its previous FDiv.
            var fdivok = GetFractionalFromReg(out fdiv, fdiv0, fdiv1, reg16bits);


            if (fdivok)
            {
                SPLLModel.FDiv = fdiv;
            }
            double vcofreq = 0;
            // In fractional mode the VCO runs at CompFreq × (IDiv + FDiv), otherwise at CompFreq ×
            // IDiv. For example, CompFreq 20, IDiv 195 and FDiv 0.25 give 3905.
            if (SPLLModel.IsFractionalMode)
            {
                vcofreq = SPLLModel.CompFreq * (SPLLModel.IDiv + SPLLModel.FDiv);
            }
            else
            {
                vcofreq = SPLLModel.CompFreq * SPLLModel.IDiv;
            }


            // The VCO value is truncated, not rounded, to 5 decimals when IsDecimalRounded is set
            // and to 6 otherwise.
            if (SPLLModel.IsDecimalRounded) SPLLModel.VCOFreq = MathRound(vcofreq, 5);else SPLLModel.VCOFreq = MathRound(vcofreq, 6);

            var odiv = GetRegisterValue("OUTPUT_DIV", "ODIV");

            // The ODIV field indexes this ratio table, and indexes 12 and above fall back to a
            // ratio of 1. For example, ODIV 5 selects 8, so a 3905 VCO gives 488.125 on both LO
            // outputs.
            int[] odivs = { 1, 2, 3, 4, 6, 8, 12, 16, 20, 28, 40, 56 };

            int odivRatio = 1;
            if (odiv < odivs.Length) odivRatio = odivs[odiv];
            if (SPLLModel.IsDecimalRounded)
            {
            // LO1 and LO2 always receive the same value, since both come from the one OUTPUT_DIV
            // ratio, and they use the same truncation depth as the VCO frequency.
            SPLLModel.LO2OutputFreq = MathRound(vcofreq / odivRatio, 5);

            SPLLModel.LO1OutputFreq = MathRound(vcofreq / odivRatio, 5);
            }
            else
            {
                SPLLModel.LO2OutputFreq = MathRound(vcofreq / odivRatio, 6);

                SPLLModel.LO1OutputFreq = MathRound(vcofreq / odivRatio, 6);
            }
        }

        /// <summary>
        /// Recalculates the MCLK output frequency.
        /// </summary>
        private void RecalculateMclkOutFreq()
        {
            double mclkin = OtherModel.MclkIn;
            // The field name string must match the register map entry exactly, or GetRegisterValue
            // throws.
            int enableMclkOut = GetRegisterValue("REF_GCR", "MLCK_OUT");
            int regMClkDiv = GetRegisterValue("REF_MCLK_DIV", "RDIV");

            OtherModel.MclkOutEnable = enableMclkOut == 1;
            // RDIV values 0 to 3 map to divide ratios 1 to 4, and larger values fall back to 1.
            // For example, RDIV 2 with MclkIn 24 gives MclkOut 8.
            int[] div = { 1, 2, 3, 4 };

            int mclkdiv = 1;
            if (regMClkDiv < div.Length) mclkdiv = div[regMClkDiv];

            OtherModel.MclkOut = mclkin / mclkdiv;
        }
        #endregion

        #region MathRound
        /// <summary>
        /// Truncates a value to the given number of decimals.
        /// </summary>
        /// <param name="val">Value to truncate</param>
        /// <param name="decimals">Number of decimal</param>
        /// <returns>The truncated value.</returns>
        private double MathRound(double val, int decimals)
        {
            // Scales up, cuts off the fraction with a long cast, and scales back down, so the
            // result moves toward zero. For example, 123.4567891 with 5 decimals becomes
            // 12345678.91, then 12345678, then 123.45678; -1.239 with 2 decimals becomes -1.23.
            // A long holds 3905 MHz at 6 decimals, which is past int's range.
            double scale = Math.Pow(10, decimals);
            return (long)(val * scale) / scale;
        }
        #endregion

        #region Set Registers

        /// <summary>
        /// Sets the RPLL m divider parameter.
        /// </summary>
        private void SetRPLLMDiv()
        {
            // The model's M divider goes into the MDIV field only; the other bits of REF_PLL_MDIV
            // keep their shadow values.
            var mdiv = RPLLModel.MDiv;

            WriteField("REF_PLL_MDIV", "MDIV", mdiv);
        }

        /// <summary>
        /// Sets other s divider parameter.
        /// </summary>
        private void SetOtherSDiv()
        {
            // The model's S divider goes into the SDIV field; RecalculateRPLLFreqs reads it back
            // from there.
            var sdiv = OtherModel.SDiv;
            WriteField("SYN_SDIV", "SDIV", sdiv);
        }

        /// <summary>
        /// Sets the SPLL r divider parameter.
        /// </summary>
        private void SetSPLLRDiv()
        {
            // Writes only the RDIV field; CompFreq is refreshed by the recalculation that follows
            // in the callers.
            var rdiv = SPLLModel.RDiv;


            WriteField("SPLL_RDIV", "RDIV", rdiv);
        }

        /// <summary>
        /// Sets the SPLL i divider parameter.
        /// </summary>
        private void SetSPLLIDiv()
        {
            // Writes the integer part of the feedback divider into the IDIV field.
            var idiv = SPLLModel.IDiv;
            WriteField("SPLL_IDIV", "IDIV", idiv);
        }

        /// <summary>
        /// Sets the SPLL f divider parameter.
        /// </summary>
        private void SetSPLLFDiv()
        {
            // The RES field decides the encoding width; FDIV1 is written only in 24-bit mode and
            // FDIV0 always. If the encoding fails, neither register changes.
            var fdiv = SPLLModel.FDiv;

            int fdiv0, fdiv1;

            var res = GetRegisterValue("SPLL_CON", "RES");
            bool reg16bits = res == 1;
            var fdivok = GetFractionalFreq(fdiv, out fdiv0, out fdiv1, reg16bits);

            if (fdivok)
            {
                if (!reg16bits) WriteField("SPLL_FDIV1", "FDIV", fdiv1);
                WriteField("SPLL_FDIV0", "FDIV", fdiv0);
            }
        }

        /// <summary>
        /// Starts the RPLL with the current settings.
        /// </summary>
        public void SetRPLL()
        {
            // Forces real CBus writes for the whole start sequence, whatever IsAutoWrite is, and
            // clears the flag once the sequence is done.
            IsWriteOperation = true;
            var mclkin = (int)OtherModel.MclkIn;
            // The MCLK frequency is cut to its whole part and then to one byte before being
            // written as the full register. For example, 19.2 is written as 19.
            WriteField("REF_MCLK_FREQ", (byte)mclkin);
            // Clears the RPLL field and waits 100 ms before the divider and control bits are
            // rewritten.
            WriteField("REF_GCR", "RPLL", 0);
            System.Threading.Thread.Sleep(100);

            if (_initialRPLLValues)
            {
                _initialRPLLValues = false;
            }

            // The M divider is written as the whole REF_PLL_MDIV register, not just its field, and
            // the same byte cast as for the clock applies.
            WriteField("REF_PLL_MDIV", (byte)RPLLModel.MDiv);
            // Both status enable registers get 7 before the control bits are set;
            // ReadRPLLStatusCommandOperation writes the same values.
            WriteField("REF_ISE", 7);
            WriteField("REF_ISM", 7);

            // Sets the three lowest bits of the shadow REF_GCR, leaving the others untouched. For
            // example, 0x10 becomes 0x17. Bit 1 is the bit StopRPLLOperation later clears.
            int gcr = GetRegisterValue("REF_GCR");
            gcr |= 0x7;
            WriteField("REF_GCR", gcr);
            WriteField("REF_GCR", "RVCO", 1);
            // Pushes the shadow SYN_SDIV to the chip so the synthesizer clock divider matches the
            // model while the reference PLL is starting.
            WriteRegister("SYN_SDIV");

            RPLLModel.IsRunning = true;
            IsWriteOperation = false;

            // Ends with a status read so the read-back controls show lock state right after start.
            ReadRPLLStatusCommandOperation(null);
        }

        /// <summary>
        /// Starts the SPLL with the current settings.
        /// </summary>
        public void SetSPLL()
        {
            // Like SetRPLL, this raises IsWriteOperation so every field write in the sequence
            // reaches the chip.
            IsWriteOperation = true;
            var synmclkin = (int)SPLLModel.SynMclkIn;
            // Sets SRC to 1 and FREQ to the integer SynMclkIn, then enables SYN_MCLK and lock
            // detection with 100 ms pauses between steps, before the SPLL field is cleared.
            WriteField("SYN_MCLK_FREQ", "SRC", 1);
            WriteField("SYN_MCLK_FREQ", "FREQ", synmclkin);
            System.Threading.Thread.Sleep(100);
            WriteField("SYN_GCR", "SYN_MCLK", 1);
            System.Threading.Thread.Sleep(100);
            WriteField("SYN_GCR", "LOCK_DETECT", 1);
            WriteField("SYN_GCR", "SPLL", 0);
            // The LO output enables follow the model's buffer flags, so buffers the user turned
            // off stay off after a start.
            WriteField("SYN_GCR", "LO1_OUTPUT", SPLLModel.IsLO1BufferEnable ? 1 : 0);
            WriteField("SYN_GCR", "LO2_OUTPUT", SPLLModel.IsLO2BufferEnable ? 1 : 0);

            // Pushes the loop and output configuration registers from their shadow values
            // unchanged; the 100 ms pause separates the loop-filter group from the output group.
            WriteRegister("SPLL_BLEED");
            WriteRegister("SPLL_CP");
            WriteRegister("SPLL_PD");
            System.Threading.Thread.Sleep(100);
            WriteRegister("OUTPUT_DIV");
            WriteRegister("LOOUT1_BUF");
            WriteRegister("LOOUT2_BUF");
            WriteRegister("SPLL_LOCK_DETECT");
            WriteRegister("SPLL_CON");

            // RES and MODE are read from the shadow SPLL_CON just pushed, so they match what the
            // chip now holds.
            var res = GetRegisterValue("SPLL_CON", "RES");
            var mode = GetRegisterValue("SPLL_CON", "MODE");

            // IDIV and RDIV are written as whole registers straight from the model, not as fields.
            WriteField("SPLL_IDIV", SPLLModel.IDiv);
            WriteField("SPLL_RDIV", SPLLModel.RDiv);

            // The fractional registers are sent only in fractional mode (MODE not 0 or 1), and
            // FDIV1 only when RES is not 1, matching the decoding rules in RecalculateSPLLFreqs.
            if (mode != 0 && mode != 1)
            {
                if (res != 1) WriteRegister("SPLL_FDIV1");
                WriteRegister("SPLL_FDIV0");
            }

            // Enables the synthesizer status sources with 127, the same value the one-shot and
            // polling status reads use.
            WriteField("SYN_ISE", 127);
            WriteField("SYN_ISM", 127);

            // ORs 0x9 into SYN_GCR, setting bits 0 and 3 as the final step. Bit 0 is the one
            // StopSPLLOperation clears.
            int gcr = GetRegisterValue("SYN_GCR");
            gcr |= 0x9;
            WriteField("SYN_GCR", gcr);

            SPLLModel.IsRunning = true;
            IsWriteOperation = false;

            ReadSPLLStatusCommandOperation(null);
        }

        /// <summary>
        /// Sets the MCLK input frequencies of the reference and the synthesizer.
        /// </summary>
        private void SetMclkIn()
        {
            // Both frequencies are cut to their whole part and then to a byte before being
            // written. REF_MCLK_FREQ gets the whole register, while SYN_MCLK_FREQ gets only its
            // FREQ field.
            var mclkin = (int)OtherModel.MclkIn;
            WriteField("REF_MCLK_FREQ", (byte)mclkin);
            var synmclkin = (int)SPLLModel.SynMclkIn;
            WriteField("SYN_MCLK_FREQ", "FREQ", (byte)synmclkin);
        }

        /// <summary>
        /// Sets the MCLK input frequency of the synthesizer.
        /// </summary>
        private void SetSynMclkIn()
        {
            // Writes only the FREQ field of SYN_MCLK_FREQ, leaving SRC as it is.
            var synmclkin = (int)SPLLModel.SynMclkIn;
            WriteField("SYN_MCLK_FREQ", "FREQ", (byte)synmclkin);
        }

        /// <summary>
        /// Gets from regiters the fractional value.
        /// </summary>
        /// <param name="fdiv">The frational value to get.</param>
        /// <param name="fdiv0Value">The value of the register 1.</param>
        /// <param name="fdiv1Value">The value of the register 2.</param>
        /// <param name="b16bits">The 24-Bits or 16-Bits base.</param>
        /// <returns>True if computation work, else false.</returns>
        private bool GetFractionalFromReg(out double fdiv, int fdiv0Value, int fdiv1Value, bool b16bits)
        {
            
            try
            {
                // The full scale is 2^16 in 16-bit mode and 2^24 otherwise, and the raw word is
                // divided by it to give a fraction in [0, 1).
                double maxdiv = Math.Pow(2, 16);
                if (!b16bits)
                {
                    maxdiv = Math.Pow(2, 24);
                }
                // In 24-bit mode FDIV1's low byte is shifted above FDIV0's 16 bits. For example,
                // FDIV1 0x40 and FDIV0 0x0000 give 0x400000, which is 0.25 of 2^24.
                if (b16bits) fdiv = ((ushort)(fdiv0Value & 0xffff));else
                fdiv =(ushort) (fdiv0Value & 0xffff) | (byte)(fdiv1Value & 0xff) << 16;
                fdiv = fdiv / maxdiv;

                // Fractions above one half are read as negative by subtracting 1, so results lie
                // in (-0.5, 0.5]. For example, 16-bit 0xC000 is 0.75 and becomes -0.25, while
                // 0x8000 stays 0.5.
                if (fdiv > 0.5)
                {
                    fdiv = fdiv - 1;
                }
            }
            catch (Exception)
            {
                // On any exception the output is zeroed and false is returned, so callers skip
                // updating FDiv.
                fdiv = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the fractional value into the values of the two registers.
        /// </summary>
        /// <param name="fdiv">The fractional value.</param>
        /// <param name="regfdiv0">The value of the register 1.</param>
        /// <param name="regfdiv1">The value of the register 2.</param>
        /// <param name="b16bits">The 24-Bits or 16-Bits base.</param>
        /// <returns>True if computation work, else false.</returns>
        private bool GetFractionalFreq(double fdiv, out int regfdiv0, out int regfdiv1, bool b16bits)
        {
            try
            {
                // The same full-scale rule as the decoder: 2^16 in 16-bit mode and 2^24 otherwise.
                double maxdiv = Math.Pow(2, 16);
                if (!b16bits)
                {
                    maxdiv = Math.Pow(2, 24);
                }
                // A negative fraction is moved up by 1 to reverse the decoder's sign rule. For
                // example, -0.25 becomes 0.75 and then 49152 (0xC000) in 16-bit mode.
                if (fdiv < 0) fdiv++;
                // The int cast truncates, so any remainder below one step of the full scale is
                // dropped.
                int newdiv = (int)(fdiv * maxdiv);

                // With HasOptimisation1 set, an even word is made odd by one step of the full
                // scale: up, except at exactly half scale, where a step up would read back as a
                // negative fraction, so it steps down. For example, 0xC000 becomes 0xC001 and
                // 0x8000 becomes 0x7FFF.
                if (SPLLModel.HasOptimisation1)
                {
                    var odd = newdiv & 0x01;
                    if (odd == 0) newdiv += newdiv == (int)(maxdiv / 2) ? -1 : 1;
                }

                // FDIV0 takes the low 16 bits and FDIV1 the next 8. For example, 24-bit 0.25 gives
                // 0x400000, so FDIV0 is 0x0000 and FDIV1 is 0x40.
                regfdiv0 = (ushort)(newdiv & 0xffff);

                regfdiv1 = (byte)((newdiv >> 16) & 0xff);
            }
            catch (Exception)
            {
                regfdiv0 = 0;
                regfdiv1 = 0;
                return false;
            }

            return true;
        }
        #endregion
        #region Calculate

        #endregion
        #region Controls Handler
        #region Commands


        /// <summary>
        /// Gets the run RPLL command.
        /// </summary>
        public RelayCommand RunRPLLCommand
        {
            // Each command is built on first access and then cached in its backing field, so
            // bindings always get the same RelayCommand instance; every command property below
            // follows this pattern.
            get
            {
                if (RunRPLLCommandInstance != null) return RunRPLLCommandInstance;
                RunRPLLCommandInstance = new RelayCommand(obj => RunRPLLOperation(obj));
                return RunRPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the run SPLL command.
        /// </summary>
        public RelayCommand RunSPLLCommand
        {
            get
            {
                if (RunSPLLCommandInstance != null) return RunSPLLCommandInstance;
                RunSPLLCommandInstance = new RelayCommand(obj => RunSPLLOperation(obj));
                return RunSPLLCommandInstance;
            }
        }





        /// <summary>
        /// Gets the switch external VCO command.
        /// </summary>
        public RelayCommand SwitchExtVCOCommand
        {
            get
            {
                if (SwitchExtVCOCommandInstance != null) return SwitchExtVCOCommandInstance;
                SwitchExtVCOCommandInstance = new RelayCommand(obj => SwitchExtVCOOperation(obj));
                return SwitchExtVCOCommandInstance;
            }
        }

        /// <summary>
        /// Gets the set VCO frequency command.
        /// </summary>
        public RelayCommand SetVCOFreqCommand
        {
            get
            {
                if (SetVCOFreqCommandInstance != null) return SetVCOFreqCommandInstance;
                SetVCOFreqCommandInstance = new RelayCommand(obj => SetVCOFreqOperation(obj));
                return SetVCOFreqCommandInstance;
            }
        }

        /// <summary>
        /// Gets the set LO out frequency command.
        /// </summary>
        public RelayCommand SetLOOutFreqCommand
        {
            get
            {
                if (SetLOOutFreqCommandInstance != null) return SetLOOutFreqCommandInstance;
                SetLOOutFreqCommandInstance = new RelayCommand(obj => SetLOOutFreqOperation(obj));
                return SetLOOutFreqCommandInstance;
            }
        }

        /// <summary>
        /// Gets the enable MCLK out command.
        /// </summary>
        public RelayCommand EnableMclkOutCommand
        {
            get
            {
                if (EnableMclkOutCommandInstance != null) return EnableMclkOutCommandInstance;
                EnableMclkOutCommandInstance = new RelayCommand(obj => EnableMclkOutOperation(obj));
                return EnableMclkOutCommandInstance;
            }
        }

        /// <summary>
        /// Gets the set synthesizer MCLK frequency command.
        /// </summary>
        public RelayCommand SetSynMclkFreqCommand
        {
            get
            {
                if (SetSynMclkFreqCommandInstance != null) return SetSynMclkFreqCommandInstance;
                SetSynMclkFreqCommandInstance = new RelayCommand(obj => SetSynMclkFreqOperation(obj));
                return SetSynMclkFreqCommandInstance;
            }
        }



        /// <summary>
        /// Gets the stop RPLL command.
        /// </summary>
        public RelayCommand StopRPLLCommand
        {
            get
            {
                if (StopRPLLCommandInstance != null) return StopRPLLCommandInstance;
                StopRPLLCommandInstance = new RelayCommand(obj => StopRPLLOperation(obj));
                return StopRPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the stop SPLL command.
        /// </summary>
        public RelayCommand StopSPLLCommand
        {
            get
            {
                if (StopSPLLCommandInstance != null) return StopSPLLCommandInstance;
                StopSPLLCommandInstance = new RelayCommand(obj => StopSPLLOperation(obj));
                return StopSPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the recalibrate RPLL command.
        /// </summary>
        public RelayCommand RecalRPLLCommand
        {
            get
            {
                if (RecalRPLLCommandInstance != null) return RecalRPLLCommandInstance;
                RecalRPLLCommandInstance = new RelayCommand(obj => RecalRPLLOperation(obj));
                return RecalRPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the recalibrate SPLL command.
        /// </summary>
        public RelayCommand RecalSPLLCommand
        {
            get
            {
                if (RecalSPLLCommandInstance != null) return RecalSPLLCommandInstance;
                RecalSPLLCommandInstance = new RelayCommand(obj => RecalSPLLOperation(obj));
                return RecalSPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the set fractional mode command.
        /// </summary>
        public RelayCommand SetFracModeCommand
        {
            get
            {
                if (SetFracModeCommandInstance != null) return SetFracModeCommandInstance;
                SetFracModeCommandInstance = new RelayCommand(obj => SetFracModeOperation(obj));
                return SetFracModeCommandInstance;
            }
        }

        /// <summary>
        /// Gets the enable reference LO out buffer command.
        /// </summary>
        public RelayCommand EnableRefLoOutCommand
        {
            get
            {
                if (EnableRefLoOutCommandInstance != null) return EnableRefLoOutCommandInstance;
                EnableRefLoOutCommandInstance = new RelayCommand(obj => EnableRefLoOutOperation(obj));
                return EnableRefLoOutCommandInstance;
            }
        }

        /// <summary>
        /// Gets the enable reference RVCO buffer command.
        /// </summary>
        public RelayCommand EnableRVCOBufCommand
        {
            get
            {
                if (EnableRVCOBufCommandInstance != null) return EnableRVCOBufCommandInstance;
                EnableRVCOBufCommandInstance = new RelayCommand(obj => EnableRVCOBufOperation(obj));
                return EnableRVCOBufCommandInstance;
            }
        }

        /// <summary>
        /// Gets the read RPLL status command.
        /// </summary>
        public RelayCommand ReadRPLLStatusCommand
        {
            get
            {
                if (ReadRPLLStatusCommandInstance != null) return ReadRPLLStatusCommandInstance;
                ReadRPLLStatusCommandInstance = new RelayCommand(obj => ReadRPLLStatusCommandOperation(obj));
                return ReadRPLLStatusCommandInstance;
            }
        }

        /// <summary>
        /// Gets the poll RPLL status command.
        /// </summary>
        public RelayCommand PollRPLLStatusCommand
        {
            get
            {
                if (PollRPLLStatusCommandInstance != null) return PollRPLLStatusCommandInstance;
                PollRPLLStatusCommandInstance = new RelayCommand(obj => PollRPLLStatusCommandOperation(obj));
                return PollRPLLStatusCommandInstance;
            }
        }

        /// <summary>
        /// Gets the read SPLL status command.
        /// </summary>
        public RelayCommand ReadSPLLStatusCommand
        {
            get
            {
                if (ReadSPLLStatusCommandInstance != null) return ReadSPLLStatusCommandInstance;
                ReadSPLLStatusCommandInstance = new RelayCommand(obj => ReadSPLLStatusCommandOperation(obj));
                return ReadSPLLStatusCommandInstance;
            }
        }

        /// <summary>
        /// Gets the poll SPLL status command.
        /// </summary>
        public RelayCommand PollSPLLStatusCommand
        {
            get
            {
                if (PollSPLLStatusCommandInstance != null) return PollSPLLStatusCommandInstance;
                PollSPLLStatusCommandInstance = new RelayCommand(obj => PollSPLLStatusCommandOperation(obj));
                return PollSPLLStatusCommandInstance;
            }
        }

        /// <summary>
        /// Gets the enable LO1 buffer command.
        /// </summary>
        public RelayCommand EnableLO1BufferCommand
        {
            get
            {
                if (EnableLO1BufferCommandInstance != null) return EnableLO1BufferCommandInstance;
                EnableLO1BufferCommandInstance = new RelayCommand(obj => EnableLO1BufferCommandOperation(obj));
                return EnableLO1BufferCommandInstance;
            }
        }

        /// <summary>
        /// Gets the enable LO2 buffer command.
        /// </summary>
        public RelayCommand EnableLO2BufferCommand
        {
            get
            {
                if (EnableLO2BufferCommandInstance != null) return EnableLO2BufferCommandInstance;
                EnableLO2BufferCommandInstance = new RelayCommand(obj => EnableLO2BufferCommandOperation(obj));
                return EnableLO2BufferCommandInstance;
            }
        }

        /// <summary>
        /// Gets the reset SPLL command.
        /// </summary>
        public RelayCommand ResetSPLLCommand
        {
            get
            {
                if (ResetSPLLCommandInstance != null) return ResetSPLLCommandInstance;
                ResetSPLLCommandInstance = new RelayCommand(obj => ResetSPLLCommandOperation(obj));
                return ResetSPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the reset RPLL command.
        /// </summary>
        public RelayCommand ResetRPLLCommand
        {
            get
            {
                if (ResetRPLLCommandInstance != null) return ResetRPLLCommandInstance;
                ResetRPLLCommandInstance = new RelayCommand(obj => ResetRPLLCommandOperation(obj));
                return ResetRPLLCommandInstance;
            }
        }

        /// <summary>
        /// Gets the reset command.
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                if (ResetCommandInstance != null) return ResetCommandInstance;
                ResetCommandInstance = new RelayCommand(obj => ResetCommandOperation(obj));
                return ResetCommandInstance;
            }
        }

        /// <summary>
        /// Gets the write calibration codes command.
        /// </summary>
        public RelayCommand WriteCalCodesCommand
        {
            get
            {
                if (WriteCalCodesCommandInstance != null) return WriteCalCodesCommandInstance;
                WriteCalCodesCommandInstance = new RelayCommand(obj => WriteCalCodesCommandOperation(obj));
                return WriteCalCodesCommandInstance;
            }
        }

        /// <summary>
        /// Gets the read calibration codes command.
        /// </summary>
        public RelayCommand ReadCalCodesCommand
        {
            get
            {
                if (ReadCalCodesCommandInstance != null) return ReadCalCodesCommandInstance;
                ReadCalCodesCommandInstance = new RelayCommand(obj => ReadCalCodesCommandOperation(obj));
                return ReadCalCodesCommandInstance;
            }
        }

        /// <summary>
        /// Gets the write all command.
        /// </summary>
        public RelayCommand WriteAllCommand
        {
            get
            {
                if (WriteAllCommandInstance != null) return WriteAllCommandInstance;
                WriteAllCommandInstance = new RelayCommand(obj => WriteAllCommandOperation(obj));
                return WriteAllCommandInstance;
            }
        }

        /// <summary>
        /// Gets the read all command.
        /// </summary>
        public RelayCommand ReadAllCommand
        {
            get
            {
                if (ReadAllCommandInstance != null) return ReadAllCommandInstance;
                ReadAllCommandInstance = new RelayCommand(obj => ReadAllCommandOperation(obj));
                return ReadAllCommandInstance;
            }
        }

        /// <summary>
        /// Gets the spurs avoidance calculation command.
        /// </summary>
        public RelayCommand CalculateSpursAvoidanceCommand
        {
            get
            {
                if (CalculateSpursAvoidanceCommandInstance != null) return CalculateSpursAvoidanceCommandInstance;
                CalculateSpursAvoidanceCommandInstance = new RelayCommand(obj => CalculateSpursAvoidanceOperation(obj));
                return CalculateSpursAvoidanceCommandInstance;
            }
        }

        /// <summary>
        /// Gets the write spurs avoidance calculation command.
        /// </summary>
        public RelayCommand WriteSpursAvoidanceCommand
        {
            get
            {
                if (WriteSpursAvoidanceCommandInstance != null) return WriteSpursAvoidanceCommandInstance;
                WriteSpursAvoidanceCommandInstance = new RelayCommand(obj => WriteSpursAvoidanceOperation(obj));
                return WriteSpursAvoidanceCommandInstance;
            }
        }

        #endregion

        #region Properties
        #region Fields

        /// <summary>
        /// Backing fields for the lazily created commands; each stays null until its property is
        /// first read.
        /// </summary>
        private RelayCommand RunRPLLCommandInstance;

        private RelayCommand RunSPLLCommandInstance;




        private RelayCommand SwitchExtVCOCommandInstance;

        private RelayCommand SetVCOFreqCommandInstance;

        private RelayCommand SetLOOutFreqCommandInstance;

        private RelayCommand EnableMclkOutCommandInstance;

        private RelayCommand SetSynMclkFreqCommandInstance;

        private RelayCommand StopRPLLCommandInstance;

        private RelayCommand StopSPLLCommandInstance;

        private RelayCommand RecalRPLLCommandInstance;

        private RelayCommand RecalSPLLCommandInstance;

        private RelayCommand SetFracModeCommandInstance;

        private RelayCommand EnableRefLoOutCommandInstance;

        private RelayCommand EnableRVCOBufCommandInstance;

        private RelayCommand ReadRPLLStatusCommandInstance;

        private RelayCommand PollRPLLStatusCommandInstance;

        private RelayCommand ReadSPLLStatusCommandInstance;

        private RelayCommand PollSPLLStatusCommandInstance;

        private RelayCommand EnableLO1BufferCommandInstance;

        private RelayCommand EnableLO2BufferCommandInstance;

        private RelayCommand ResetSPLLCommandInstance;

        private RelayCommand ResetRPLLCommandInstance;

        private RelayCommand ResetCommandInstance;

        private RelayCommand WriteCalCodesCommandInstance;

        private RelayCommand ReadCalCodesCommandInstance;

        private RelayCommand WriteAllCommandInstance;

        private RelayCommand ReadAllCommandInstance;

        private RelayCommand CalculateSpursAvoidanceCommandInstance;

        private RelayCommand WriteSpursAvoidanceCommandInstance; 
        #endregion

        #region Classes


        #endregion
        #endregion

        #region Enumerates
        #endregion

        #region Handlers

        /// <summary>
        /// Run the RPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void RunRPLLOperation(object obj)
        {
            // An exception from register lookup or CBus transfer is shown to the user, and the
            // flags the start sequence raised are lowered, so later edits follow IsAutoWrite again.
            try
            {
                SetRPLL();
            }
            catch (Exception ex)
            {
                IsWriteOperation = false;
                IsUpdateRegister = false;
                ShowError(ex);
            }
        }

        /// <summary>
        /// Run the SPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void RunSPLLOperation(object obj)
        {
            try
            {
                SetSPLL();
            }
            catch (Exception ex)
            {
                IsWriteOperation = false;
                IsUpdateRegister = false;
                ShowError(ex);
            }
        }

        /// <summary>
        /// Shows the message of an exception that an operation or a page caught.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public void ShowError(Exception ex)
        {
            MessageDialogModel md = new MessageDialogModel
            {
                Title = "CALVILIX Info",
                Text = ex.Message,
                IconType = MessageDialogIconEnum.Error,
                ButtonType = MessageDialogButtonEnum.OK
            };
            MessageDialogManager.Show(md);
        }

        /// <summary>
        /// Switch external VCO value.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void SwitchExtVCOOperation(object obj)
        {
            // Flips the model flag, then writes the matching SPLL_EVCO value to the chip under
            // IsWriteOperation, so the model and the register always end up in the same state.
            if (!SPLLModel.IsExternalVCO)
            {
                SPLLModel.IsExternalVCO = true;
                IsWriteOperation = true;
                WriteField("SYN_GCR", "SPLL_EVCO", 1);
                IsWriteOperation = false;
            }
            else
            {
                SPLLModel.IsExternalVCO = false;
                IsWriteOperation = true;
                WriteField("SYN_GCR", "SPLL_EVCO", 0);
                IsWriteOperation = false;
            }
        }

        /// <summary>
        /// Set the VCO frequency.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void SetVCOFreqOperation(object obj)
        {
            // The dialog opens with the current VCO frequency and the SPLL VCO limits; the entered
            // value is used only if the dialog returns true.
            var freqCalculationModel = new FreqCalculationModel();

            freqCalculationModel.Freq = SPLLModel.VCOFreq;
            freqCalculationModel.Max_Freq = SPLLLimits.Max_VCOFreq;
            freqCalculationModel.Min_Freq = SPLLLimits.Min_VCOFreq;

            var sfd = new UserControls.Dialogs.SetFrequencyDialog();
            sfd.DataContext = freqCalculationModel;
            sfd.Owner = _window;

            var result = sfd.ShowDialog();
            if (result == true)
            {
                try
                {
                    // The calculator writes RDIV, IDIV and the FDIV registers; its own errors are
                    // caught there, and this catch covers anything left over.
                    RunVCOFreqCalculator(freqCalculationModel.Freq);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Set the LO out frequency.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void SetLOOutFreqOperation(object obj)
        {
            var freqCalculationModel = new FreqCalculationModel();

            // The current OUTPUT_DIV ratio comes from the same table and fallback as in
            // RecalculateSPLLFreqs.
            var odiv = GetRegisterValue("OUTPUT_DIV", "ODIV");
            int[] odivs = { 1, 2, 3, 4, 6, 8, 12, 16, 20, 28, 40, 56 };
            var odivRatio = 1;
            if (odiv < odivs.Length) odivRatio = odivs[odiv];
            freqCalculationModel.Freq = SPLLModel.LO1OutputFreq;
            // The allowed LO range is the VCO range divided by the output ratio. For example, VCO
            // limits 3000 to 6000 with ratio 8 give 375 to 750.
            freqCalculationModel.Max_Freq = SPLLLimits.Max_VCOFreq / odivRatio;
            freqCalculationModel.Min_Freq = SPLLLimits.Min_VCOFreq / odivRatio;

            var sfd = new UserControls.Dialogs.SetFrequencyDialog();
            sfd.DataContext = freqCalculationModel;
            sfd.Owner = _window;


            var result = sfd.ShowDialog();
            if (result == true)
            {
                try
                {
                    // The LO target is multiplied back by the same ratio inside the calculator, so
                    // OUTPUT_DIV itself is never changed here.
                    RunLOFreqCalculator(freqCalculationModel.Freq, true, odivRatio);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Enable the MCLK out.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void EnableMclkOutOperation(object obj)
        {
            // Toggles MclkOutEnable and writes the MLCK_OUT field to match, using the field name
            // exactly as the register map spells it.
            if (!OtherModel.MclkOutEnable)
            {
                OtherModel.MclkOutEnable = true;
                IsWriteOperation = true;
                WriteField("REF_GCR", "MLCK_OUT", 1);
                IsWriteOperation = false;
            }
            else
            {
                OtherModel.MclkOutEnable = false;
                IsWriteOperation = true;
                WriteField("REF_GCR", "MLCK_OUT", 0);
                IsWriteOperation = false;
            }
        }

        /// <summary>
        /// Set the synthesizer MCLK frequency.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void SetSynMclkFreqOperation(object obj)
        {
            var freqCalculationModel = new FreqCalculationModel();

            // The dialog is bounded by the SPLL limits for SynMclkIn; accepting it searches M and
            // S dividers of the reference path rather than writing SYN_MCLK_FREQ directly.
            freqCalculationModel.Freq = SPLLModel.SynMclkIn;
            freqCalculationModel.Max_Freq = SPLLLimits.Max_SynMclkIn;
            freqCalculationModel.Min_Freq = SPLLLimits.Min_SynMclkIn;

            var sfd = new UserControls.Dialogs.SetFrequencyDialog();
            sfd.DataContext = freqCalculationModel;
            sfd.Owner = _window;

            var result = sfd.ShowDialog();
            if (result == true)
            {
                try
                {
                    RunSynMclkInFreqCalculator(freqCalculationModel.Freq);
                }
                catch (Exception)
                {
                }
            }
        }

              
        /// <summary>
        /// Runs the LO freq calculator.
        /// </summary>
        /// <param name="freq">The frequency to set.</param>
        /// <param name="keepDivideRatio">If set to <c>true</c> keep divide ratio else not.</param>
        /// <param name="odiv">The output divider.</param>
        public void RunLOFreqCalculator(double freq, bool keepDivideRatio, int odiv)
        {
            double mclkIn = SPLLModel.SynMclkIn;
            var minCompFreq = SPLLLimits.Min_CompFreq;
            var maxCompFreq = SPLLLimits.Max_CompFreq;

            var minVCOFreq = SPLLLimits.Min_VCOFreq;
            var maxVCOFreq = SPLLLimits.Max_VCOFreq;

            var rdiv = SPLLModel.RDiv;
            // Starts from the model's R divider and keeps it only if the comparison frequency it
            // gives lies strictly inside the limits; otherwise R falls back to 1.
            var compFreq = mclkIn / rdiv;

            if (compFreq > minCompFreq && compFreq < maxCompFreq)
            {
            }
            else
            {
                rdiv = 1;
            }

            compFreq = mclkIn / rdiv;

            //Get divisor
            //Calculate frequency
             var vcoFreq = freq * odiv;
            // The target VCO is LO × ratio, and the divider ratio is that value over the
            // comparison frequency, computed in decimal. For example, LO 488.125 × 8 = 3905, and
            // 3905 / 20 = 195.25.
            decimal d = ((decimal) vcoFreq) / ((decimal) compFreq);
            // IDiv is the nearest integer and FDiv the signed remainder. For example, 195.25
            // gives IDiv 195 and FDiv 0.25. As in the VCO calculator, a .5 quotient is pinned to
            // the lower integer, so FDiv is +0.5, the sign GetFractionalFromReg decodes.
            var im = Math.Round(d);
            var floor = Math.Floor(d);
            if (d - floor == 0.5m) im = floor;
            var fm = d - im;
            
            // R is written first, then IDiv, then FDiv, each through its setter, so the FDIV
            // encoding uses the RES field as it currently stands.
            SPLLModel.RDiv = rdiv;
            SetSPLLRDiv();
            SPLLModel.IDiv =(int) im;
            SetSPLLIDiv();
            SPLLModel.FDiv = (double) fm;
                SetSPLLFDiv();
        }
        /// <summary>
        /// Runs the VCO freq calculator.
        /// </summary>
        /// <param name="freq">The frequency to set.</param>
        /// <param name="ignoreWarning">If set to <c>true</c> ignore Warning.</param>
        public void RunVCOFreqCalculator(double freq, bool ignoreWarning = false)
        {
            try
            {
                // The synthesizer reference clock is the starting point; the whole search reads
                // only the model and limits until the setters at the end.
                double mclkIn = SPLLModel.SynMclkIn;
                var minCompFreq = SPLLLimits.Min_CompFreq;
                var maxCompFreq = SPLLLimits.Max_CompFreq;

                var minVCOFreq = SPLLLimits.Min_VCOFreq;
                var maxVCOFreq = SPLLLimits.Max_VCOFreq;

                var rdiv = SPLLModel.RDiv;
                var compFreq = mclkIn / rdiv;

                // The same R-divider check as in the LO calculator: the current R is kept only if
                // SynMclkIn / R lies strictly between the comparison limits, otherwise R becomes
                // 1.
                if (compFreq > minCompFreq && compFreq < maxCompFreq)
                {
                }
                else
                {
                    rdiv = 1;
                }

                compFreq = mclkIn / rdiv;

            //Get divisor
            //Calculate frequency
            decimal d = (decimal) freq / (decimal) compFreq;
            // Round-to-even alone would send an exact .5 to the even neighbour. The floor check
            // below pins .5 cases to the lower integer, so FDiv is always in (-0.5, 0.5], the
            // range GetFractionalFromReg decodes.
            var im = Math.Round(d);
            var floor = Math.Floor(d);

            var diffd = d - floor;
            // For example, 3910 / 20 = 195.5: rounding gives 196, but the .5 check makes IDiv 195
            // and FDiv +0.5. Likewise 3915 / 20 = 195.75 gives IDiv 196 and FDiv -0.25.
            if (diffd ==0.5m) im = floor;
            var fm = d - im;

                // Model values are set before each setter because the setters read them back from
                // the model when writing the registers.
                SPLLModel.RDiv = rdiv;
                SetSPLLRDiv();
                SPLLModel.IDiv = (int)im;
                SetSPLLIDiv();
                SPLLModel.FDiv =(double) fm;
                SetSPLLFDiv();
            }       
               catch (Exception ex)
            {
                // A failure part way leaves the dividers partly written, so it is shown.
                ShowError(ex);
            }
        }
        /// <summary>
        /// Runs the sync MCLK in freq calculator.
        /// </summary>
        /// <param name="freq">The frequency to set.</param>
        /// <param name="ignoreWarning">If set to <c>true</c> ignore Warning.</param>
        public void RunSynMclkInFreqCalculator(double freq, bool ignoreWarning = false)
        {
            double mclkIn = OtherModel.MclkIn;

            // The ratio of the requested frequency to MclkIn. Since SynMclkIn = MclkIn × MDiv /
            // SDiv, a good pair makes MDiv divided by this ratio an integer, and that integer
            // becomes SDiv.
            var ratio = freq / mclkIn;
            var rpllMin = RPLLLimits.Min_RPLLFreq;
            var rpllMax = RPLLLimits.Max_RPLLFreq;

            int mdiv = 0;
            int sdiv = 0;

            double lowestRemainder = 1000;

            // M is limited to the values that keep MclkIn × M inside the RPLL frequency limits.
            // For example, MclkIn 10 and limits 100 to 200 allow M from 10 to 20.
            int minmdiv = (int) Math.Ceiling(rpllMin / mclkIn);
            int maxmdiv = (int) (rpllMax / mclkIn);
            var mdivi = minmdiv;
            // The search starts at the middle of the allowed M range, walks down to the minimum,
            // then walks up from the middle to the maximum.
            var mdivmiddle = (maxmdiv + minmdiv) / 2;
            mdivi = mdivmiddle;
            while (!(mdivi < minmdiv))
            {
                double exactSDiv = mdivi / ratio;
                double roundedSDiv = Math.Round(exactSDiv);

                double remainder = Math.Abs(exactSDiv - roundedSDiv);
                // A strict comparison keeps the first best candidate found, so ties favour the
                // middle and then lower values. For example, with a target of 25 the ratio is 2.5,
                // M 15 gives exactly 6, and the later exact M 10 does not replace it.
                if (lowestRemainder > remainder)
                {
                    mdiv = mdivi; sdiv = (int)roundedSDiv; lowestRemainder = remainder;
                }

                mdivi--;
            }
            // The upward pass re-checks the middle value, which cannot win a second time because
            // the comparison is strict.
            mdivi = mdivmiddle;
            while (!(mdivi > maxmdiv))
            {
                double exactSDiv = mdivi / ratio;
                double roundedSDiv = Math.Round(exactSDiv);

                double remainder = Math.Abs(exactSDiv - roundedSDiv);
                if (lowestRemainder > remainder)
                {
                    mdiv = mdivi; sdiv = (int)roundedSDiv; lowestRemainder = remainder;
                }

                mdivi++;
            }

            // Any nonzero remainder means MclkIn × M / S cannot reach the request exactly; the
            // user is told the frequency was rounded unless ignoreWarning is set.
            if (lowestRemainder > 0)
            {
                MessageDialogModel md = new MessageDialogModel
                {
                    Title = "CALVILIX Info",
                    Text = "Frequency Rounded",
                    IconType = MessageDialogIconEnum.Info,
                    ButtonType = MessageDialogButtonEnum.OK
                };
                if (!ignoreWarning) MessageDialogManager.Show(md);
            }


            // The chosen M and S are stored in the models and written to REF_PLL_MDIV and
            // SYN_SDIV; from the example, M 15 and S 6 give an RPLL frequency of 150 and a
            // synthesizer clock of 25.
            RPLLModel.MDiv = mdiv;
            SetRPLLMDiv();
            OtherModel.SDiv = sdiv;
            SetOtherSDiv();
        }

        /// <summary>
        /// Stops the RPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void StopRPLLOperation(object obj)
        {
            int value = GetRegisterValue("REF_GCR");
            // Clears bit 1 of the shadow REF_GCR, one of the three bits SetRPLL sets, and writes
            // the whole register back.
            value &= ~0x2;

            IsWriteOperation = true;
            WriteField("REF_GCR", value);
            IsWriteOperation = false;

            RPLLModel.IsRunning = false;
        }

        /// <summary>
        /// Stops the SPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void StopSPLLOperation(object obj)
        {
            int value = GetRegisterValue("SYN_GCR");
            // Clears bit 0 of SYN_GCR, one of the bits SetSPLL sets with 0x9, leaving every other
            // control bit as it was.
            value &= ~0x1;
            IsWriteOperation = true;
            WriteField("SYN_GCR", value);
            IsWriteOperation = false;
            SPLLModel.IsRunning = false;
        }

        /// <summary>
        /// Recalibrate RPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void RecalRPLLOperation(object obj)
        {
            IsWriteOperation = true;
            // Sets the calibration bit under IsWriteOperation so it reaches the chip even when
            // auto-write is off.
            WriteField("REF_GCR", "CAL", 1);
            IsWriteOperation = false;
        }

        /// <summary>
        /// Recalibrate SPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void RecalSPLLOperation(object obj)
        {
            IsWriteOperation = true;
            WriteField("SYN_GCR", "SPLL_CAL", 1);
            IsWriteOperation = false;
        }

        /// <summary>
        /// Swith Frac mode On/Off.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void SetFracModeOperation(object obj)
        {
            

            // Switches MODE between 2 (fractional) and 0 (integer), the values
            // RecalculateSPLLFreqs and SetSPLL read to choose integer or fractional handling.
            if (!SPLLModel.IsFractionalMode)
            {
                SPLLModel.IsFractionalMode = true;
                IsWriteOperation = true;
                WriteField("SPLL_CON", "MODE", 2);
                IsWriteOperation = false;
            }
            else
            {
                SPLLModel.IsFractionalMode = false;
                IsWriteOperation = true;
                WriteField("SPLL_CON", "MODE", 0);
                IsWriteOperation = false;
            }
        }

        /// <summary>
        /// Enable Ref Lo Out On/Off.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void EnableRefLoOutOperation(object obj)
        {
            // Each toggle flips the model flag first, then writes the matching REF_GCR field under
            // IsWriteOperation so the chip follows.
            if (!RPLLModel.IsRefLoOutEnable)
            {
                RPLLModel.IsRefLoOutEnable = true;
                IsWriteOperation = true;
                WriteField("REF_GCR", "REF_LOOUT", 1);
                IsWriteOperation = false;
            }
            else
            {
                RPLLModel.IsRefLoOutEnable = false;
                IsWriteOperation = true;
                WriteField("REF_GCR", "REF_LOOUT", 0);
                IsWriteOperation = false;
            }
        }
        
        /// <summary>
        /// Enable RVCO buffer on/off.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void EnableRVCOBufOperation(object obj)
        {
            // RVCO is also forced to 1 by SetRPLL, so starting the reference PLL turns this buffer
            // on whatever the flag said.
            if (!RPLLModel.IsRVCOBufEnable)
            {
                RPLLModel.IsRVCOBufEnable = true;
                IsWriteOperation = true;
                WriteField("REF_GCR", "RVCO", 1);
                IsWriteOperation = false;
            }
            else
            {
                RPLLModel.IsRVCOBufEnable = false;
                IsWriteOperation = true;
                WriteField("REF_GCR", "RVCO", 0);
                IsWriteOperation = false;
            }
        }

        /// <summary>
        /// Read RPLL status one shot.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ReadRPLLStatusCommandOperation(object obj)
        {
            // Status sources are enabled with 7 before each read, the same values SetRPLL uses.
            IsWriteOperation = true;
            WriteField("REF_ISE", 7);
            WriteField("REF_ISM", 7);
            IsWriteOperation = false;

            // The read goes through the "_RD" mirroring in ReadRegister, so both REF_ISR_RD and
            // any writable REF_ISR shadow receive the value.
            ReadRegister("REF_ISR_RD");
        }

        /// <summary>
        /// Poll RPLL status.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void PollRPLLStatusCommandOperation(object obj)
        {
            // Turning the flag on starts a background loop; turning it off lets that loop exit at
            // its next check, which can take up to two seconds.
            if (!RPLLModel.IsPollStatus)
            {
                RPLLModel.IsPollStatus = true;
                RPLLPollStatus();
            }
            else
            {
                RPLLModel.IsPollStatus = false;
            }
        }

        /// <summary>
        /// Read SPLL status one shot.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ReadSPLLStatusCommandOperation(object obj)
        {
            // Enables the synthesizer status sources with 127 before reading, matching SetSPLL and
            // the polling loop.
            IsWriteOperation = true;
            WriteField("SYN_ISE", 127);
            WriteField("SYN_ISM", 127);
            IsWriteOperation = false;

            ReadRegister("SYN_ISR_RD");
        }

        /// <summary>
        /// Poll SPLL status.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void PollSPLLStatusCommandOperation(object obj)
        {
            // Same toggle as the RPLL poll: setting the flag starts SPLLPollStatus, clearing it
            // ends the loop at its next check.
            if (!SPLLModel.IsPollStatus)
            {
                SPLLModel.IsPollStatus = true;
                SPLLPollStatus();
            }
            else
            {
                SPLLModel.IsPollStatus = false;
            }
        }

        /// <summary>
        /// Enable LO1 buffer On/Off.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void EnableLO1BufferCommandOperation(object obj)
        {
            // Toggles the model flag and writes LO1_OUTPUT to match; SetSPLL later reuses the same
            // flag when it rewrites SYN_GCR.
            if (!SPLLModel.IsLO1BufferEnable)
            {
                SPLLModel.IsLO1BufferEnable = true;
                IsWriteOperation = true;
                WriteField("SYN_GCR", "LO1_OUTPUT", 1);
                IsWriteOperation = false;
            }
            else
            {
                SPLLModel.IsLO1BufferEnable = false;
                IsWriteOperation = true;
                WriteField("SYN_GCR", "LO1_OUTPUT", 0);
                IsWriteOperation = false;
            }
        }

        /// <summary>
        /// Enable LO2 buffer On/Off.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void EnableLO2BufferCommandOperation(object obj)
        {
            // Toggles the model flag and writes LO2_OUTPUT to match; SetSPLL later reuses the same
            // flag.
            if (!SPLLModel.IsLO2BufferEnable)
            {
                SPLLModel.IsLO2BufferEnable = true;
                IsWriteOperation = true;
                WriteField("SYN_GCR", "LO2_OUTPUT", 1);
                IsWriteOperation = false;
            }
            else
            {
                SPLLModel.IsLO2BufferEnable = false;
                IsWriteOperation = true;
                WriteField("SYN_GCR", "LO2_OUTPUT", 0);
                IsWriteOperation = false;
            }
        }

        /// <summary>
        /// Reset SPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ResetSPLLCommandOperation(object obj)
        {
            // All three reset commands run the full Reset, which covers both PLLs, and then raise
            // both initial-value flags.
            Reset();
            _initialSPLLValues = true;
            _initialRPLLValues = true;
        }

        /// <summary>
        /// Reset RPLL.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ResetRPLLCommandOperation(object obj)
        {
            Reset();
            _initialRPLLValues = true;
            _initialSPLLValues = true;
        }

        /// <summary>
        /// Reset.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ResetCommandOperation(object obj)
        {
            Reset();
            _initialSPLLValues = true;
            _initialRPLLValues = true;
        }

        /// <summary>
        /// Write calibration code.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void WriteCalCodesCommandOperation(object obj)
        {
            // Sends the shadow values of the calibration registers to the chip.
            WriteCalCodes();
        }

        /// <summary>
        /// Read calibration code.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ReadCalCodesCommandOperation(object obj)
        {
            // Reads the calibration codes from the chip into their "_RD" registers and their
            // writable counterparts.
            ReadCalCodes();
        }

        /// <summary>
        /// Write all registers.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void WriteAllCommandOperation(object obj)
        {
            // Writes the fixed list of configuration registers in order from their shadow values.
            WriteRegisters();
        }

        /// <summary>
        /// Read all registers.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void ReadAllCommandOperation(object obj)
        {
            // Reads every register typed "r" from the chip into the shadow.
            ReadRegisters();
        }

        /// <summary>
        /// Calculate spurs avoidance.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void CalculateSpursAvoidanceOperation(object obj)
        {
            // A new calculator is built on every run and kept in _calculator, because
            // WriteSpursAvoidanceOperation writes the results of the last calculation.
            _calculator = new SpurAvoidanceCalculator();


            double mclkIn = SpurAvoidanceSettings.MclkIn;
            double targetFreq = SpurAvoidanceSettings.TargetFreq;
            bool bit16 = SpurAvoidanceSettings.Is16Bits;
            // The calculator is given the spur settings' MclkIn, target frequency and word width,
            // and its register values and frequencies are then copied into the settings objects
            // for display.
            _calculator.SpurCalc(mclkIn, targetFreq, bit16);

            _spurAvoidanceSettings.Value.SetValue(_calculator.SpurRegValue);
            _spurAvoidanceSettings.FreqValue.SetValue(_calculator.SpurFreqValue);
        }

        /// <summary>
        /// Write Spurs avoidance.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void WriteSpursAvoidanceOperation(object obj)
        {
            // Nothing is written until a calculation has run and produced register values.
            if (_calculator == null) return;
            if (_spurAvoidanceSettings.Value != null)
            {
                var vals = _calculator.SpurRegValue;
                if (vals != null)
                {
                    // MclkIn is copied from the spur settings into the model first, so the
                    // recalculations use the reference clock the calculator used, and a re-solve
                    // of IDIV and FDIV that UpdateOthers runs for it (LockSVCOFreqWithRPLLChanges)
                    // is overwritten by the spur words below rather than undoing them.
                    OtherModel.MclkIn = _spurAvoidanceSettings.MclkIn;

                    // These field writes set the shadow registers and reach the chip only if
                    // IsAutoWrite is on; the WriteRegisters call at the end pushes them all under
                    // IsWriteOperation.
                    WriteField("REF_MCLK_FREQ", vals.Reg_REF_MCLK_FREQ);
                    WriteField("REF_PLL_MDIV", vals.Reg_REF_PLL_MDIV);
                    WriteField("SYN_MCLK_FREQ", vals.Reg_SYN_MCLK_FREQ);
                    WriteField("SYN_SDIV", vals.Reg_SYN_SDIV);
                    WriteField("SPLL_IDIV", vals.Reg_SPLL_IDIV);
                    WriteField("SPLL_FDIV1", vals.Reg_SPLL_FDIV1);
                    WriteField("SPLL_FDIV0", vals.Reg_SPLL_FDIV0);
                    WriteField("OUTPUT_DIV", vals.Reg_OUTPUT_DIV);

                    // Is16Bits goes through the nullable-bool overload, so true writes RES 1
                    // (16-bit) and false writes 0.
                    WriteField("SPLL_CON", "RES", _spurAvoidanceSettings.Is16Bits);

                    // Sends the whole fixed register list, including the spur values just placed
                    // in the shadow, to the chip in one pass.
                    WriteRegisters();
                }
            }
        }
        #endregion
        #endregion
        #region Controls Interface

        /// <summary>
        /// Gets the cbus object handling the CBus interface.
        /// </summary>
        /// <value>
        /// The cbus object.
        /// </value>
        public ES9400CBusRegisters Cbus
        {
            get { return _cbus; }
        }

        /// <summary>
        /// Gets the object containing the list of read back controls.
        /// </summary>
        /// <value>
        /// The object.
        /// </value>
        public ES0003U.Business.RegisterModels.ReadBackControls ReadBackControls
        {
            get { return _readBackControls; }
        }

        /// <summary>
        /// Gets if Auto write is enable.
        /// </summary>
        /// <value>
        /// If Auto write is.
        /// </value>
        public bool IsAutoWrite
        {
            // When true, every shadow change from InternalWriteField also goes to the chip, even
            // outside an explicit write operation.
            get { return _isAutoWrite; }
            set { _isAutoWrite = value; }
        }

        /// <summary>
        /// Gets if Update register is enable.
        /// </summary>
        /// <value>
        /// If Update register is.
        /// </value>
        public bool IsUpdateRegister
        {
            // Set while recalculations and read-back callbacks run; every WriteField overload does
            // nothing while it is true, which stops nested writes from re-entering.
            get { return _isUpdateRegister; }
            set { _isUpdateRegister = value; }
        }

        /// <summary>
        /// Gets if a write operation.
        /// </summary>
        /// <value>
        /// If a write operation.
        /// </value>
        public bool IsWriteOperation
        {
            // Raised around explicit write sequences; InternalWriteField sends to the chip only
            // when this or auto-write is set.
            get { return _isWriteOperation; }
            set { _isWriteOperation = value; }
        }

        /// <summary>
        /// Gets if a read operation.
        /// </summary>
        /// <value>
        /// If a read operation.
        /// </value>
        public bool IsReadOperation
        {
            // Raised for the duration of each read sequence and lowered at its end.
            get { return _isReadOperation; }
            set { _isReadOperation = value; }
        }


        #endregion

        #region Helpers

        /// <summary>
        /// Defaults: no auto-write, no update or operation in progress, so writes made before a
        /// command raises IsWriteOperation change only the shadow.
        /// </summary>
        private bool _isUpdateRegister = false;
        private bool _isAutoWrite = false;
        private bool _isWriteOperation = false;
        private bool _isReadOperation = false;

        /// <summary>
        /// Init variables and subcomponents for the <see cref="ES9400Sheet"/>.
        /// </summary>
        private void Initialize()
        {
            // Dialogs shown through MessageDialogManager get the sheet's window as owner.
            MessageDialogManager.WindowOwner = _window;
            // The CBus object must exist before Reset, which walks its register list and
            // recalculates from it.
            _cbus = new ES9400CBusRegisters(_boardControl);
            _readBackControls = new ES0003U.Business.RegisterModels.ReadBackControls();

            // The constructor's final Reset brings shadow registers, controls and models to their
            // reset state and fills in the derived frequencies.
            Reset();
        }

        /// <summary>
        /// Loads the saved properties.
        /// </summary>
        public void LoadProperties()
        {
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Stops both polling loops first, so they do not keep reading while the registers are
            // being reset.
            SPLLModel.IsPollStatus = false;
            RPLLModel.IsPollStatus = false;

            // The CBus reset runs with IsWriteOperation raised, which is lowered again before the
            // controls are refreshed.
            IsWriteOperation = true;
            _cbus.Reset();
            IsWriteOperation = false;
            // ResetControls loads each register's reset value into the shadow before the models
            // are reset.
            ResetControls();

            // Model defaults are restored after the shadow reset, and the three recalculations
            // then overwrite the derived values from the reset registers.
            OtherModel.Reset();
            RPLLModel.Reset();
            SPLLModel.Reset();


            RecalculateMclkOutFreq();
            RecalculateRPLLFreqs();
            RecalculateSPLLFreqs();
        }

        /// <summary>
        /// Resets all the controls.
        /// </summary>
        public void ResetControls()
        {
            // Only the shadow values change here; nothing is sent to the chip.
            foreach (var reg in _cbus.Registers)
            {
                reg.Value = reg.ResetValue;
            }
            UpdateControls();
        }

        /// <summary>
        /// Updates all the controls.
        /// </summary>
        public void UpdateControls()
        {
            // IsUpdateRegister stays raised for the whole loop, so any WriteField reached from a
            // recalculation or callback is dropped instead of writing back.
            IsUpdateRegister = true;
            foreach (var reg in _cbus.Registers)
            {
                // Registers are visited in map order, and each one triggers its dependent
                // recalculation before its read-back callbacks run.
                UpdateFromSetRegister(reg.Name);
                ExecuteReadBackControls(reg.Name, reg.Value);
            }
            IsUpdateRegister = false;
        }

        /// <summary>
        /// Gets the value of a register field.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>The value of the field.</returns>
        private int GetRegisterValue(string regName, string fieldName)
        {
            // Register lookup is by exact name; an unknown register or field throws instead of
            // returning a default.
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }

            if (!reg.Fields.ContainsKey(fieldName))
            {
                throw new System.Exception(string.Format("Field {0} does not exists in register {1}", fieldName, regName));
            }

            var field = reg.Fields[fieldName];
            if (field == null) throw new Exception("Register field error");

            // Field masks are stored unshifted, so the value is shifted down before masking. For
            // example, a register value of 0x2A with a field at position 4 and mask 0x7 gives 2.
            return (reg.Value >> field.Position) & field.Mask;
        }

        /// <summary>
        /// Gets the value of a register.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <returns>The value of the register.</returns>
        private int GetRegisterValue(string regName)
        {
            // Returns the whole shadow value of the register without masking or shifting.
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }

            return reg.Value;
        }

        /// <summary>
        /// Recalculates the frequencies that depend on the given register.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        private void UpdateFromSetRegister(string regName)
        {
            // Maps each register to the frequencies derived from it. REF_GCR covers the MCLK
            // output and RPLL buffers; the RPLL dividers and SDIV change both PLL paths; and the
            // SPLL registers change only the synthesizer values. Any other register changes
            // nothing.
            switch (regName)
            {
                case "REF_GCR":
                    RecalculateMclkOutFreq();
                    RecalculateRPLLFreqs();
                    break;
                case "REF_MCLK_DIV":
                    RecalculateMclkOutFreq();
                    break;
                case "REF_PLL_MDIV":
                case "REF_LO_DIV":
                case "SYN_SDIV":
                    RecalculateRPLLFreqs();
                    RecalculateSPLLFreqs();
                    break;
                case "SPLL_CON":
                case "SPLL_RDIV":
                case "SPLL_IDIV":
                case "SPLL_FDIV0":
                case "SPLL_FDIV1":
                case "OUTPUT_DIV":
                    RecalculateSPLLFreqs();
                    break;
            }
        }

        /// <summary>
        /// Read a register from the buffer
        /// </summary>
        /// <param name="regName">Name of the register</param>
        public void ReadRegister(string regName)
        {
            string patternName = "_RD";
            var equiRegName = regName;
            // Unknown names return silently, unlike the GetRegisterValue lookups, which throw.
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null) return;
            IsReadOperation = true;
            int value = 0;
            // Reads from the chip, then stores the value in the read register's shadow before the
            // recalculation and callbacks run.
            ReadRegister(reg.Name, ref value);
            reg.Value = value;
            string writeRegNameEqui = equiRegName;


            // Recalculation and callbacks run with IsUpdateRegister raised, so they cannot trigger
            // new writes.
            IsUpdateRegister = true;
            UpdateFromSetRegister(reg.Name);
            ExecuteReadBackControls(reg.Name, value);
            IsUpdateRegister = false;
            // Strips the trailing "_RD" from the name to find the matching writable register. For
            // example, "REF_ISR_RD" becomes "REF_ISR" and "SPLL_RDIV_RD" becomes "SPLL_RDIV".
            if (equiRegName.EndsWith(patternName)) writeRegNameEqui = equiRegName.Substring(0, equiRegName.Length - patternName.Length);
            var regWrite = _cbus.Registers.FirstOrDefault(o => o.Name == writeRegNameEqui);
            // When a counterpart exists, it receives the same value and has its own recalculation
            // and callbacks run, keeping the writable shadow in step with the chip.
            if (regWrite != null)
            {
                var index = _cbus.Registers.IndexOf(regWrite);
                _cbus.Registers[index].Value = value;

                IsUpdateRegister = true;
                UpdateFromSetRegister(writeRegNameEqui);
                ExecuteReadBackControls(writeRegNameEqui, value);
                IsUpdateRegister = false;
            }

            IsReadOperation = false;
        }

        /// <summary>
        /// Reads the calibration codes.
        /// </summary>
        public void ReadCalCodes()
        {
            string patternName = "_RD";
            List<ES0003U.Business.RegisterModels.Register> regs = new List<ES0003U.Business.RegisterModels.Register>();

            List<string> listcodesstr = new List<string>()
            {
            "REF_RVCO_BIAS_CAL_RD",
            "REF_RVCO_FREQ_CAL_RD",
            "REF_RVCO_AMP_CAL_RD",
            "SCP_UPDN_CAL_RD",
            "SCP_ABS_CAL_RD",
            "SVCO_FREQ_CAL_RD",
            "SVCO_AMP_CAL_RD"
            };

            // Every name is resolved before any read, so a missing register throws before the chip
            // is touched.
            foreach (var strReg in listcodesstr)
            {
                var regread = _cbus.Registers.FirstOrDefault(o => o.Name == strReg);
                if (regread == null) throw new System.Exception("Regiter not found");
                regs.Add(regread);
            }

            // Each code is read, stored in its "_RD" shadow, and mirrored into the writable
            // register of the same base name, using the same steps as ReadRegister(string).
            IsReadOperation = true;
            foreach (var reg in regs)
            {
                int value = 0;
                string equiRegName = reg.Name;
                ReadRegister(reg.Name, ref value);
                reg.Value = value;
                string writeRegNameEqui = equiRegName;


                IsUpdateRegister = true;
                UpdateFromSetRegister(reg.Name);
                ExecuteReadBackControls(reg.Name, value);
                IsUpdateRegister = false;
                // For example, "SVCO_FREQ_CAL_RD" maps to "SVCO_FREQ_CAL", which is one of the
                // registers WriteCalCodes later sends, so a read followed by a write copies codes
                // back unchanged.
                if (equiRegName.EndsWith(patternName)) writeRegNameEqui = equiRegName.Substring(0, equiRegName.Length - patternName.Length);
                var regWrite = _cbus.Registers.FirstOrDefault(o => o.Name == writeRegNameEqui);
                if (regWrite != null)
                {
                    var index = _cbus.Registers.IndexOf(regWrite);
                    _cbus.Registers[index].Value = value;

                    IsUpdateRegister = true;
                    UpdateFromSetRegister(writeRegNameEqui);
                    ExecuteReadBackControls(writeRegNameEqui, value);
                    IsUpdateRegister = false;
                }
            }
            IsReadOperation = false;
        }

        /// <summary>
        /// Reads the readable registers.
        /// </summary>
        public void ReadRegisters()
        {
            string patternName = "_RD";
            List<ES0003U.Business.RegisterModels.Register> regs = new List<ES0003U.Business.RegisterModels.Register>();

            foreach (var reg in _cbus.Registers)
            {
                // Only registers typed "r" are read; each is then mirrored into its non-"_RD"
                // counterpart like a single read.
                if (reg.Type == "r") regs.Add(reg);
            }

            IsReadOperation = true;
            foreach (var reg in regs)
            {
                int value = 0;
                string equiRegName = reg.Name;
                ReadRegister(reg.Name, ref value);
                reg.Value = value;
                string writeRegNameEqui = equiRegName;


                IsUpdateRegister = true;
                UpdateFromSetRegister(reg.Name);
                ExecuteReadBackControls(reg.Name, value);
                IsUpdateRegister = false;
                if (equiRegName.EndsWith(patternName)) writeRegNameEqui = equiRegName.Substring(0, equiRegName.Length - patternName.Length);
                var regWrite = _cbus.Registers.FirstOrDefault(o => o.Name == writeRegNameEqui);
                if (regWrite != null)
                {
                    var index = _cbus.Registers.IndexOf(regWrite);
                    _cbus.Registers[index].Value = value;

                    IsUpdateRegister = true;
                    UpdateFromSetRegister(writeRegNameEqui);
                    ExecuteReadBackControls(writeRegNameEqui, value);
                    IsUpdateRegister = false;
                }
            }
            IsReadOperation = false;
        }

        /// <summary>
        /// Writes the calibration codes.
        /// </summary>
        public void WriteCalCodes()
        {
            List<ES0003U.Business.RegisterModels.Register> regs = new List<ES0003U.Business.RegisterModels.Register>();

            List<string> listcodesstr = new List<string>()
            {
            "REF_RVCO_BIAS_CAL",
            "REF_RVCO_FREQ_CAL",
            "REF_RVCO_AMP_CAL",
            "SCP_UPDN_CAL",
            "SCP_ABS_CAL",
            "SVCO_FREQ_CAL",
            "SVCO_AMP_CAL"
            };

            // Every name is resolved first, so a missing register throws before any write is sent.
            foreach (var strReg in listcodesstr)
            {
                var regwrite = _cbus.Registers.FirstOrDefault(o => o.Name == strReg);
                if (regwrite == null) throw new System.Exception("Regiter not found");
                regs.Add(regwrite);
            }

            // The shadow values are sent under IsWriteOperation in list order, and each write also
            // refreshes dependent frequencies and callbacks.
            IsWriteOperation = true;
            foreach (var reg in regs)
            {
                WriteField(reg.Name, reg.Value);
            }
            IsWriteOperation = false;
        }

        /// <summary>
        /// Writes the registers.
        /// </summary>
        public void WriteRegisters()
        {

            // Fixed write order: the reference block first, then clocks and outputs, then the SPLL
            // configuration and dividers, ending with SYN_GCR, so the synthesizer control register
            // is written last.
            List<string> listcodesstr = new List<string>()
            {
                "REF_MCLK_FREQ",
                "REF_ISE",
                "REF_ISM",
                "REF_LO_DIV",
                "REF_LO_BUF",
                "REF_PLL_MDIV",
                "REF_GCR",
                "SYN_SDIV",
                "REF_MCLK_DIV",
                "SYN_MCLK_FREQ",
                "LO_CTRL",
                "OUTPUT_DIV",
                "LOOUT1_BUF",
                "LOOUT2_BUF",
                "SYN_ISE",
                "SYN_ISM",
                "SPLL_EVCO_SETTLE",
                "SPLL_EVCO_FLCK",
                "SPLL_LOCK_DETECT",
                "SPLL_CON",
                "SPLL_BLEED",
                "SPLL_CP",
                "SPLL_PD",
                "SPLL_RDIV",
                "SPLL_IDIV",
                "SPLL_FDIV1",
                "SPLL_FDIV0",
                "SYN_GCR"
            };
            List<ES0003U.Business.RegisterModels.Register> regs = new List<ES0003U.Business.RegisterModels.Register>();
            // Every listed name is checked first; a single missing register throws before anything
            // is written.
            foreach (var strReg in listcodesstr)
            {
                var regwrite = _cbus.Registers.FirstOrDefault(o => o.Name == strReg);
                if (regwrite == null) throw new System.Exception("Regiter not found");
                regs.Add(regwrite);
            }

            // Each register is sent as its full shadow value under IsWriteOperation.
            IsWriteOperation = true;
            foreach (var reg in regs)
            {
                WriteField(reg.Name, reg.Value);
            }
            IsWriteOperation = false;
        }

        /// <summary>
        /// Writes the register.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        private void WriteRegister(string regName)
        {
            // Re-sends the register's current shadow value unchanged; whether it reaches the chip
            // depends on the write flags.
            int value = GetRegisterValue(regName);
            WriteField(regName, value);
        }

        /// <summary>
        /// Register an action that is represented by a read back control.
        /// </summary>
        /// <param name="regName">The name of the register.</param>
        /// <param name="fieldName">The name of the field.</param>
        /// <param name="action">The action.</param>
        public void RegisterReadBackControls(string regName, string fieldName, Action<int> action)
        {
            // Field callbacks receive only their field's value, extracted with the field's
            // position and mask when the register changes.
            var readBackControl = new ES0003U.Business.RegisterModels.ReadBackRegister()
            {
                RegName = regName,
                FieldName = fieldName,
                IsRegister = false,
                ReadBackAction = action
            };
            ReadBackControls.ReadControls.Add(readBackControl);
        }

        /// <summary>
        /// Register an action that is represented by a readback controls.
        /// </summary>
        /// <param name="regName">The register name.</param>
        /// <param name="action">The action.</param>
        public void RegisterReadBackControls(string regName, Action<int> action)
        {
            // This overload sets only the register name and the action; IsRegister and FieldName
            // keep their defaults.
            var readBackControl = new ES0003U.Business.RegisterModels.ReadBackRegister()
            {
                RegName = regName,
                ReadBackAction = action
            };
            ReadBackControls.ReadControls.Add(readBackControl);
        }


        /// <summary>
        /// Writes a register.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception">Write Register error</exception>
        public void WriteField(string regName, int value)
        {
            // While IsUpdateRegister is set the write is dropped entirely, so writes triggered
            // from recalculation or read-back callbacks cannot loop.
            if (!IsUpdateRegister)
            {
                // The shadow changes first; recalculation and callbacks then see the new value
                // with IsUpdateRegister raised around them.
                InternalWriteField(regName, value);
                IsUpdateRegister = true;
                UpdateFromSetRegister(regName);
                ExecuteReadBackControls(regName, value);
                IsUpdateRegister = false;
            }
        }

        /// <summary>
        /// Writes a register field.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception">Failed to write CBUS register \ Write Register error</exception>
        public void WriteField(string regName, string fieldName, bool? value)
        {
            // A null or false value writes 0, and only true writes 1.
            int fieldValue = 0;
            if (value == true) fieldValue = 1;

            if (!IsUpdateRegister)
            {
                InternalWriteField(regName, fieldName, fieldValue);
                IsUpdateRegister = true;
                UpdateFromSetRegister(regName);
                ExecuteReadBackControls(regName, fieldName, fieldValue);
                IsUpdateRegister = false;
            }
        }

        /// <summary>
        /// Writes a register field.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception">
        /// Parse register value exception
        /// or Failed to write CBUS register
        /// or Write Register error
        /// or Checking right behavior exception
        /// </exception>
        public void WriteField(string regName, string fieldName, string value)
        {
            if (!IsUpdateRegister)
            {
                int fieldValue = 0;
                bool isParsed = false;

                try
                {
                    // The text is parsed as hexadecimal. For example, "1F" writes 31. Text that
                    // does not parse throws, while an empty call during an update is dropped like
                    // the other overloads.
                    fieldValue = Convert.ToInt32(value, 16);
                    isParsed = true;
                }
                catch (Exception)
                {
                }

                if (isParsed)
                {
                    InternalWriteField(regName, fieldName, fieldValue);
                    IsUpdateRegister = true;
                    UpdateFromSetRegister(regName);
                    ExecuteReadBackControls(regName, fieldName, fieldValue);
                    IsUpdateRegister = false;
                }
                else
                {
                    throw new Exception("Checking right behavior exception");
                }

            }
        }

        /// <summary>
        /// Writes a register field.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception">Failed to write CBUS register/ Write Register error</exception>
        public void WriteField(string regName, string fieldName, int value)
        {
            // The core field write used across the sheet: it updates the shadow, then refreshes
            // dependent frequencies and that field's callbacks.
            if (!IsUpdateRegister)
            {
                InternalWriteField(regName, fieldName, value);
                IsUpdateRegister = true;
                UpdateFromSetRegister(regName);
                ExecuteReadBackControls(regName, fieldName, value);
                IsUpdateRegister = false;
            }
        }

        /// <summary>
        /// Read a register
        /// </summary>
        /// <param name="regName">Name of the register name</param>
        /// <param name="value">Value read</param>
        public void ReadRegister(string regName, ref int value)
        {
            InternalReadRegister(regName, ref value);
        }

        /// <summary>
        /// Internal read register
        /// </summary>
        /// <param name="regName">Name of the register</param>
        /// <param name="value">Value read</param>
        private void InternalReadRegister(string regName, ref int value)
        {
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }
            bool ret = false;


            // Eight-bit registers are read as a byte and all others as a 16-bit word; either way
            // the result is widened into value.
            if (reg.Size == 8)
            {
                byte v = 0;
                ret = _cbus.Read(reg.Name, out v);
                value = v;
            }
            else
            {
                ushort v = 0;
                ret = _cbus.Read(reg.Name, out v);
                value = v;
            }

            // A failed CBus read throws, naming the register.
            if (!ret)
            {
                throw new System.Exception(string.Format("Failed to read CBUS register {0}", reg.Name));
            }
        }

        /// <summary>
        /// Writes a register field
        /// </summary>
        /// <param name="regName">Name of the register</param>
        /// <param name="value">Value to set</param>
        private void InternalWriteField(string regName, int value)
        {
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }

            // The value is masked to the register width before storing. For example, with Size 8,
            // 0x1FF is stored as 0xFF.
            reg.Value = value & ((1 << (reg.Size)) - 1);

            // The chip is written only when auto-write or an explicit write operation is on;
            // otherwise only the shadow changes.
            if (_isAutoWrite || _isWriteOperation)
            {
                bool ret = false;

                if (reg.Size == 8)
                {
                    ret = _cbus.Write(reg.Name, (byte)reg.Value);
                }
                else
                {
                    ret = _cbus.Write(reg.Name, (ushort)reg.Value);
                }

                if (!ret)
                {
                    throw new Exception(string.Format("Failed to write CBUS register {0}", reg.Name));
                }
            }
        }

        /// <summary>
        /// Internal write field
        /// </summary>
        /// <param name="regName">Name of the register</param>
        /// <param name="fieldName">Field to set</param>
        /// <param name="value">Value to set</param>
        private void InternalWriteField(string regName, string fieldName, int value)
        {
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }

            if (!reg.Fields.ContainsKey(fieldName))
            {
                throw new System.Exception(string.Format("Field {0} does not exists in register {1}", fieldName, regName));
            }

            var field = reg.Fields[fieldName];
            if (field == null) throw new Exception("Register field error");

            var merged = reg.Value;
            // Clears the field's bits, then ORs in the masked value. For example, register 0x5A,
            // field at position 4 with mask 0x7, and value 2: 0x5A & ~0x70 = 0x0A, then OR 0x20 =
            // 0x2A.
            merged &= ~(field.Mask << field.Position);
            merged |= ((value & field.Mask) << field.Position);


            // The merged value is cut to the register width before storing, just like a
            // whole-register write.
            reg.Value = merged & ((1 << (reg.Size)) - 1);

            // The whole register, not just the field, is sent, so every other field's shadow bits
            // reach the chip as well.
            if (_isAutoWrite || _isWriteOperation)
            {
                bool ret = false;

                if (reg.Size == 8)
                {
                    ret = _cbus.Write(reg.Name, (byte)reg.Value);
                }
                else
                {
                    ret = _cbus.Write(reg.Name, (ushort)reg.Value);
                }

                if (!ret)
                {
                    throw new Exception(string.Format("Failed to write CBUS register {0}", reg.Name));
                }
            }
        }

        /// <summary>
        /// Executes the read back controls.
        /// </summary>
        /// <param name="regName">Name of the register.</param>
        /// <param name="value">Value written to register</param>
        /// <exception cref="System.Exception">
        /// Register  does not exists
        /// or
        /// Field not found
        /// </exception>
        private void ExecuteReadBackControls(string regName, int value)
        {
            var list = this.ReadBackControls.ReadControls;
            var listFound = new List<ES0003U.Business.RegisterModels.ReadBackRegister>();
            // Collects every callback registered for this register; if there are none, the method
            // returns without touching the shadow.
            foreach (var v in list)
            {
                if (v.RegName == regName)
                {
                    listFound.Add(v);
                }
            }

            if (listFound.Count == 0)
            {
                return;
            }
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }

            // The shadow is set to the given value before callbacks run, so callbacks that read
            // the register see it.
            reg.Value = value;

            foreach (var readControl in listFound)
            {
                if (!readControl.IsRegister)
                {
                    bool found = reg.Fields.ContainsKey(readControl.FieldName);
                    if (!found)
                    {
                        throw new System.Exception(string.Format("Field not found {0} {1}", regName, readControl.FieldName));
                    }

                    var field = reg.Fields[readControl.FieldName];

                    // Field callbacks get their field extracted from the value, and whole-register
                    // callbacks get the full value.
                    int fieldValue = (value >> field.Position) & field.Mask;

                    readControl.ReadBackAction(fieldValue);
                }
                else
                {
                    readControl.ReadBackAction(value);
                }
            }
        }

        /// <summary>
        /// Executes the read back controls.
        /// </summary>
        /// <param name="regName">Register name.</param>
        /// <param name="fieldName">Register field name.</param>
        /// <param name="value">Value written to register</param>
        /// <exception cref="System.Exception">
        /// Register  does not exists
        /// or
        /// Field not found
        /// </exception>
        private void ExecuteReadBackControls(string regName, string fieldName, int value)
        {
            var list = this.ReadBackControls.ReadControls;
            var listFound = new List<ES0003U.Business.RegisterModels.ReadBackRegister>();
            foreach (var v in list)
            {
                if (v.RegName == regName)
                {
                    listFound.Add(v);
                }
            }

            if (listFound.Count == 0)
            {
                return;
            }
            var reg = _cbus.Registers.FirstOrDefault(o => o.Name == regName);
            if (reg == null)
            {
                throw new System.Exception(string.Format("Register {0} does not exists", regName));
            }

            // A field missing from the register map throws only when at least one callback exists
            // for this register.
            var hasField = reg.Fields.ContainsKey(fieldName);
            if (!hasField)
            {
                throw new Exception(string.Format("Field not found {0} {1}", regName, fieldName));
            }

            var field = reg.Fields[fieldName];

            // Merges the field into the shadow the same way InternalWriteField does, so the
            // callbacks below read the updated register.
            int val = ((value & field.Mask) << field.Position);
            int merged = reg.Value;
            merged &= ~(field.Mask << field.Position);
            merged |= val;

            reg.Value = merged;

            foreach (var readControl in listFound)
            {
                if (!readControl.IsRegister)
                {
                    // Only callbacks for the written field run; callbacks for other fields of the
                    // same register are skipped.
                    if (readControl.FieldName == fieldName)
                    {
                        var readfield = reg.Fields[readControl.FieldName];
                        var v = (merged >> readfield.Position) & readfield.Mask;
                        readControl.ReadBackAction(v);
                    }
                }
                else
                {
                    // Whole-register callbacks always run and receive the merged register value.
                    readControl.ReadBackAction(reg.Value);
                }
            }
        }
        #endregion

        #region Tools
        /// <summary>
        /// Result holder for the last spur calculation; null until CalculateSpursAvoidanceOperation
        /// runs, which is the condition WriteSpursAvoidanceOperation checks.
        /// </summary>
        SpurAvoidanceCalculator _calculator = null;

        /// <summary>
        /// Waits the time.
        /// </summary>
        /// <param name="ms">The millisecond seconds.</param>
        private void WaitTime(int ms)
        {
        }
        #endregion

        #region File Operations

        /// <summary>
        /// Saves the modified registers.
        /// </summary>
        /// <param name="filename">The file name.</param>
        public void SaveFileOperation(string filename)
        {

            List<ES0003U.Business.RegisterModels.Register> regs = new List<ES0003U.Business.RegisterModels.Register>();
            foreach (var reg in _cbus.Registers)
            {
                // Only registers typed "w" are saved, so read-only "_RD" registers are never
                // written to the file.
                if (reg.Type == "w") regs.Add(reg);
            }
            // The serialized lines are written as a text file through the shared file helpers.
            var list = ES0003U.Business.Tools.RegisterSerialiser.Serialize(regs);
            ES0003U.Common.TextFileManager.WriteFile(filename, list);
        }

        /// <summary>
        /// Loads the modified registers.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void OpenFileOperation(string filename)
        {
            bool ok = true;
            List<string> regList = new List<string>();
            // Loaded values go only into the shadow registers; nothing is sent to the chip until a
            // write command runs.
            ES0003U.Common.TextFileManager.ReadFile(filename, out regList);
            var listRegs = ES0003U.Business.Tools.RegisterSerialiser.DeserializeRegister(regList);
            foreach (var loadedReg in listRegs)
            {
                var reg = _cbus.Registers.FirstOrDefault(o => o.Name == loadedReg.Name);
                // The first unknown register name stops the load and shows its name. Registers
                // read before it keep their new shadow values, but the controls are not refreshed.
                if (reg == null)
                {
                    ok = false;
                    MessageDialogModel md = new MessageDialogModel
                    {
                        Title = "CALVILIX Info",
                        Text = string.Format("Register name not found {0}", loadedReg.Name),
                        IconType = MessageDialogIconEnum.Info,
                        ButtonType = MessageDialogButtonEnum.OK
                    };
                    MessageDialogManager.Show(md);
                    break;
                }

                var index = _cbus.Registers.IndexOf(reg);

                // Values are stored without masking to the register width.
                _cbus.Registers[index].Value = loadedReg.Value;

            }
            // Controls and derived frequencies are refreshed only when every name was found.
            if (ok)
            {
                UpdateControls();
                MessageDialogModel md = new MessageDialogModel
                {
                    Title = "CALVILIX Info",
                    Text = "File loaded",
                    IconType = MessageDialogIconEnum.Info,
                    ButtonType = MessageDialogButtonEnum.OK
                };
                MessageDialogManager.Show(md);
            }

        }
        #endregion
        #region Multithreading

        /// <summary>
        /// RPLL status polling.
        /// </summary>
        private async void RPLLPollStatus()
        {
            // The loop runs on a thread-pool task; because the method is async void, callers
            // cannot wait for it or see its exceptions.
            await Task.Run(() =>
            {
                // The flag is checked once per pass, so clearing it stops polling after at most
                // one more two-second wait.
                while (RPLLModel.IsPollStatus)
                {
                    // Each pass re-enables the status sources, then reads REF_ISR_RD through the
                    // mirroring ReadRegister. Its read-back callbacks set the pages' controls, so
                    // the pass runs on the window's dispatcher.
                    _window.Dispatcher.Invoke(() =>
                    {
                        IsWriteOperation = true;
                        WriteField("REF_ISE", 7);
                        WriteField("REF_ISM", 7);
                        IsWriteOperation = false;

                        ReadRegister("REF_ISR_RD");
                    });
                    // Two seconds pass between status reads, on the worker.
                    System.Threading.Thread.Sleep(2000);
                }
            });
        }

        /// <summary>
        /// SPLL status polling
        /// </summary>
        private async void SPLLPollStatus()
        {
            // Same loop as the RPLL poll, with 127 enables, reading SYN_ISR_RD every two seconds
            // until SPLLModel.IsPollStatus is cleared.
            await Task.Run(() =>
            {
                while (SPLLModel.IsPollStatus)
                {
                    _window.Dispatcher.Invoke(() =>
                    {
                        IsWriteOperation = true;
                        WriteField("SYN_ISE", 127);
                        WriteField("SYN_ISM", 127);
                        IsWriteOperation = false;

                        ReadRegister("SYN_ISR_RD");
                    });
                    System.Threading.Thread.Sleep(2000);
                }
            });
        }
        #endregion
        
        #region IDispose
        public void Dispose()
        {
            // Clearing both flags lets the polling tasks leave their loops; the CBus object is not
            // released here.
            RPLLModel.IsPollStatus = false;
            SPLLModel.IsPollStatus = false;
        }
        #endregion
        #region Fields
        /// <summary>
        /// Owner window for the frequency dialogs and message boxes; set once in the constructor.
        /// </summary>
        private Window _window;
        #endregion
    }
}
