/*
 * Builds the chip's control-bus register map for the board's register layer. InitRegisters adds
 * each register as a named entry with an address, a bit width, a direction flag and a default
 * value. InitRegisterFields then names bit ranges inside those registers, using the same name
 * strings. Most writable registers have a read-back twin whose name ends in _RD and which sits at
 * a different address. Reset writes zero to the two generator reset registers by name, so any
 * change to a register name must be made in every place the string is used.
 */
using ES0003U.Business;
using ES0003U.Business.RegisterModels;

namespace CALVILIX.Models
{
    public class ES9400CBusRegisters : CBusRegisters
    {
        #region Constructors
        /// <summary>
        /// Adds no fields of its own; the board is only handed on to the base constructor.
        /// </summary>
        public ES9400CBusRegisters(PE0003Board pe0003Board) : base(pe0003Board)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reset all the registers with the default values
        /// </summary>
        public void Reset()
        {
            // Only these two reset registers are written, each with zero, and they are looked up
            // by the names given in InitRegisters. The names are plain strings, so a misspelling
            // here is not caught when compiling.
            Write("SYN_GEN_RST", 0x00);
            Write("REF_GEN_RST", 0x00);
        }

        /// <summary>
        /// Initialize all the registers
        /// </summary>
        protected override void InitRegisters()
        {
            #region W register
            // Each entry gives the name, address, width in bits, "w" or "r", and the default. The
            // names are what Write and AddRegisterField refer to, so keep them unique and matching
            // those calls exactly. A 16-bit default such as 0x8307 only fits an entry whose width
            // is 16.
            Registers.Add(new Register("SYN_GCR", 46, 16, "w", 0x0000));
            Registers.Add(new Register("SYN_MCLK_FREQ", 47, 8, "w", 0x26));
            Registers.Add(new Register("SYN_GEN_RST", 48, 8, "w", 0x00));
            Registers.Add(new Register("SYN_ISE", 49, 8, "w", 0x40));
            Registers.Add(new Register("SYN_ISM", 50, 8, "w", 0x40));
            Registers.Add(new Register("SYN_SDIV", 77, 8, "w", 0x08));
            /// R registers
            Registers.Add(new Register("SYN_GCR_RD", 174, 16, "r", 0x0000));
            // Read-back addresses follow no single offset from their writable twins. SYN_GCR moves
            // from 46 to 174, but SYN_SDIV moves from 77 to 173, before SYN_GCR_RD. The defaults
            // can differ too, for example 0x26 for SYN_MCLK_FREQ against 0xF8 for its read-back.
            Registers.Add(new Register("SYN_MCLK_FREQ_RD", 175, 8, "r", 0xF8));
            Registers.Add(new Register("SYN_ISR_RD", 176, 8, "r", 0x00));
            Registers.Add(new Register("SYN_ISE_RD", 177, 8, "r", 0x40));
            Registers.Add(new Register("SYN_ISM_RD", 178, 8, "r", 0x40));
            Registers.Add(new Register("SYN_SDIV_RD", 173, 8, "r", 0x08));
            #endregion

            #region W/R register, for PLL
            Registers.Add(new Register("SPLL_CON", 52, 8, "w", 0x12));
            Registers.Add(new Register("SPLL_BLEED", 53, 16, "w", 0x8307));
            Registers.Add(new Register("SPLL_CP", 54, 16, "w", 0x052F));
            Registers.Add(new Register("SPLL_PD", 55, 8, "w", 0x00));
            // The IDIV field defined later covers bits 0 to 10, so it holds 0 to 2047; the default
            // 0x001D, that is 29, fits.
            Registers.Add(new Register("SPLL_IDIV", 57, 16, "w", 0x001D));
            Registers.Add(new Register("SPLL_FDIV0", 58, 16, "w", 0x08F6));
            Registers.Add(new Register("SPLL_FDIV1", 59, 8, "w", 0x00));
            Registers.Add(new Register("SPLL_RDIV", 106, 16, "w", 0x0001));
            /// r
            Registers.Add(new Register("SPLL_CON_RD", 132, 8, "r", 0x00));
            // In this block each read-back sits at its write address plus 80, including SPLL_RDIV
            // at 106 and 186. This does not hold elsewhere: OUTPUT_DIV moves from 64 to 192, and
            // SVCO_FREQ_CAL from 83 to 147.
            Registers.Add(new Register("SPLL_BLEED_RD", 133, 16, "r", 0x8307));
            Registers.Add(new Register("SPLL_CP_RD", 134, 16, "r", 0x0500));
            Registers.Add(new Register("SPLL_PD_RD", 135, 8, "r", 0x00));
            Registers.Add(new Register("SPLL_IDIV_RD", 137, 16, "r", 0x0040));
            Registers.Add(new Register("SPLL_FDIV0_RD", 138, 16, "r", 0x0000));
            Registers.Add(new Register("SPLL_FDIV1_RD", 139, 8, "r", 0x00));
            Registers.Add(new Register("SPLL_RDIV_RD", 186, 16, "r", 0x0001));
            #endregion

            #region W/R register
            Registers.Add(new Register("SPLL_LOCK_DETECT", 63, 8, "w", 0x0B));
            Registers.Add(new Register("SPLL_LOCK_DETECT_RD", 143, 8, "r", 0x0B));
            Registers.Add(new Register("OUTPUT_DIV", 64, 8, "w", 0x05));
            Registers.Add(new Register("LOOUT1_BUF", 65, 8, "w", 0x0c));
            Registers.Add(new Register("LOOUT2_BUF", 66, 8, "w", 0x00));
            Registers.Add(new Register("OUTPUT_DIV_RD", 192, 8, "r", 0x03));
            Registers.Add(new Register("LOOUT1_BUF_RD", 193, 8, "r", 0x0c));
            Registers.Add(new Register("LOOUT2_BUF_RD", 194, 8, "r", 0x00));
            
            Registers.Add(new Register("LO_CTRL", 111, 8, "w", 0x00));
            Registers.Add(new Register("LO_CTRL_RD", 191, 8, "r", 0x00));
            Registers.Add(new Register("SPLL_EVCO_SETTLE", 113, 8, "w", 0x7D));
            Registers.Add(new Register("SPLL_EVCO_FLCK", 126, 16, "w", 0x0000));
            Registers.Add(new Register("SPLL_EVCO_SETTLE_RD", 241, 8, "r", 0x7D));
            Registers.Add(new Register("SPLL_EVCO_FLCK_RD", 254, 16, "r", 0x0000));

            Registers.Add(new Register("SCP_ABS_CAL", 99, 8, "w", 0x08));
            Registers.Add(new Register("SCP_UPDN_CAL", 101, 8, "w", 0x40));
            Registers.Add(new Register("SVCO_FREQ_CAL", 83, 16, "w", 0x0102));
            Registers.Add(new Register("SVCO_AMP_CAL", 103, 8, "w", 0x00));
            Registers.Add(new Register("SCP_ABS_CAL_RD", 179, 8, "r", 0x08));
            Registers.Add(new Register("SCP_UPDN_CAL_RD", 181, 8, "r", 0x40));
            Registers.Add(new Register("SVCO_FREQ_CAL_RD", 147, 16, "r", 0x0102));
            Registers.Add(new Register("SVCO_AMP_CAL_RD", 183, 8, "r", 0x00));
            #endregion

            #region REG
            /// W
            Registers.Add(new Register("REF_GCR", 117, 8, "w", 0x0F));
            Registers.Add(new Register("REF_MCLK_FREQ", 118, 8, "w", 0x26));
            Registers.Add(new Register("REF_ISE", 119, 8, "w", 0x00));
            Registers.Add(new Register("REF_ISM", 120, 8, "w", 0x00));
            Registers.Add(new Register("REF_GEN_RST", 121, 8, "w", 0x00));
            /// R
            Registers.Add(new Register("REF_GCR_RD", 197, 8, "r", 0x00));
            Registers.Add(new Register("REF_MCLK_FREQ_RD", 198, 8, "r", 0x00));
            Registers.Add(new Register("REF_ISE_RD", 199, 8, "r", 0x00));
            Registers.Add(new Register("REF_ISM_RD", 200, 8, "r", 0x00));
            // REF_ISR_RD has no writable twin, and neither reset register has a read-back entry.
            Registers.Add(new Register("REF_ISR_RD", 201, 8, "r", 0x00));
            #endregion

            #region W/R PLL
            Registers.Add(new Register("REF_PLL_MDIV", 122, 8, "w", 0x19));
            Registers.Add(new Register("REF_PLL_MDIV_RD", 202, 8, "r", 0x00));
            Registers.Add(new Register("REF_LO_DIV", 123, 8, "w", 0x03));
            Registers.Add(new Register("REF_LO_BUF", 124, 8, "w", 0x00));
            Registers.Add(new Register("REF_LO_DIV_RD", 203, 8, "r", 0x00));
            Registers.Add(new Register("REF_LO_BUF_RD", 204, 8, "r", 0x00));
            Registers.Add(new Register("REF_MCLK_DIV", 125, 8, "w", 0x00));
            Registers.Add(new Register("REF_MCLK_DIV_RD", 205, 8, "r", 0x00));
            // Entries are not listed in address order; this one is at address 9 and the next ones
            // at 11 and 44. Code that needs address order must sort them itself.
            Registers.Add(new Register("REF_RVCO_BIAS_CAL", 9, 8, "w", 0x10));
            Registers.Add(new Register("REF_RVCO_BIAS_CAL_RD", 217, 8, "r", 0x00));
            /// W/R
            Registers.Add(new Register("REF_RVCO_FREQ_CAL", 11, 16, "w", 0x0102));
            Registers.Add(new Register("REF_RVCO_FREQ_CAL_RD", 219, 16, "r", 0x0000));
            Registers.Add(new Register("REF_RVCO_AMP_CAL", 44, 8, "w", 0x20));
            Registers.Add(new Register("REF_RVCO_AMP_CAL_RD", 214, 8, "r", 0x00));
            #endregion
        }

        /// <summary>
        /// Initialize all the register fields
        /// </summary>
        protected override void InitRegisterFields()
        {
            #region REF
            //REF_GCR
            AddRegisterField("REF_GCR", "MLCK_OUT", 5, 1);
            // Every call gives a register name from InitRegisters, a field name, the lowest bit
            // and the width in bits. So MCLK at 0,1 is bit 0 alone, and REF_MCLK_FREQ's FREQ at
            // 0,6 covers bits 0 to 5. Field names such as CAL, FREQ and FDIV repeat across
            // registers, so a field is picked out only by its register and field name together.
            AddRegisterField("REF_GCR", "REF_LOOUT", 4, 1);
            AddRegisterField("REF_GCR", "RVCO", 3, 1);
            AddRegisterField("REF_GCR", "CAL", 2, 1);
            AddRegisterField("REF_GCR", "RPLL", 1, 1);
            AddRegisterField("REF_GCR", "MCLK", 0, 1);
            //REF_MCLK_FREQ
            AddRegisterField("REF_MCLK_FREQ", "FREQ", 0, 6);
            //REF_ISE
            AddRegisterField("REF_ISE", "CAL", 2, 1);
            AddRegisterField("REF_ISE", "RECAL", 1, 1);
            AddRegisterField("REF_ISE", "MCLK_READY", 0, 1);
            //REF_ISM
            AddRegisterField("REF_ISM", "CAL", 2, 1);
            AddRegisterField("REF_ISM", "RECAL", 1, 1);
            AddRegisterField("REF_ISM", "MCLK_READY", 0, 1);
            //REF_PLL_MDIV
            AddRegisterField("REF_PLL_MDIV", "MDIV", 0, 7);
            //REF_RVCO_BIAS_CAL
            AddRegisterField("REF_RVCO_BIAS_CAL", "BIAS", 0, 5);
            //REF_RVCO_FREQ_CAL
            AddRegisterField("REF_RVCO_FREQ_CAL", "TIMEOUT", 15, 1);
            AddRegisterField("REF_RVCO_FREQ_CAL", "FREQ", 0, 9);
            //REF_RVCO_AMP_CAL
            AddRegisterField("REF_RVCO_AMP_CAL", "AMP", 0, 6);
            //REF_LO_DIV
            AddRegisterField("REF_LO_DIV", "ODIV", 0, 4);
            //REF_LO_BUF
            AddRegisterField("REF_LO_BUF", "PWR_CTRL", 0, 4);
            //REF_MCLK_DIV
            AddRegisterField("REF_MCLK_DIV", "RDIV", 0, 2);
            #endregion
            #region SYN
            // SYN_GCR is 16 bits wide, but only bits 0 to 3, 5 to 7 and 10 are named; the other
            // bits have no field here.
            AddRegisterField("SYN_GCR", "SYN_MCLK", 10, 1);
            AddRegisterField("SYN_GCR", "LO2_OUTPUT", 7, 1);
            AddRegisterField("SYN_GCR", "LO1_OUTPUT", 6, 1);
            AddRegisterField("SYN_GCR", "LOCK_DETECT", 5, 1);
            AddRegisterField("SYN_GCR", "SPLL_CAL", 3, 1);
            AddRegisterField("SYN_GCR", "SPLL_EVCO_INV", 2, 1);
            AddRegisterField("SYN_GCR", "SPLL_EVCO", 1, 1);
            AddRegisterField("SYN_GCR", "SPLL", 0, 1);
            // SRC and FREQ share one byte. With the default 0x26, bit 7 is 0, so SRC reads 0 and
            // FREQ reads 0x26. Changing one field has to keep the other field's bits.
            AddRegisterField("SYN_MCLK_FREQ", "SRC", 7, 1);
            AddRegisterField("SYN_MCLK_FREQ", "FREQ", 0, 7);
            // SYN_ISE, SYN_ISM and SYN_ISR_RD use one bit layout (6, 5, 3, 2, 1), with bits 0 and
            // 4 unnamed. Keep the three lists in step when changing any one of them.
            AddRegisterField("SYN_ISE", "SYN_MCLK_READY", 6, 1);
            AddRegisterField("SYN_ISE", "SPLL_CAL", 5, 1);
            AddRegisterField("SYN_ISE", "SPLL_OUTLOCK", 3, 1);
            AddRegisterField("SYN_ISE", "SPLL_INLOCK", 2, 1);
            AddRegisterField("SYN_ISE", "SPLL_RECAL", 1, 1);
            AddRegisterField("SYN_ISM", "SYN_MCLK_READY", 6, 1);
            AddRegisterField("SYN_ISM", "SPLL_CAL", 5, 1);
            AddRegisterField("SYN_ISM", "SPLL_OUTLOCK", 3, 1);
            AddRegisterField("SYN_ISM", "SPLL_INLOCK", 2, 1);
            AddRegisterField("SYN_ISM", "SPLL_RECAL", 1, 1);
            AddRegisterField("SYN_SDIV", "SDIV", 0, 7);
            AddRegisterField("SPLL_CON", "RES", 4, 1);
            AddRegisterField("SPLL_CON", "MODE", 0, 3);
            // Worked split of the default 0x8307: EN at bit 15 is 1, BIAS in bits 8 to 10 is 3,
            // GAIN in bits 6 to 7 is 0, and SET in bits 0 to 5 is 0x07.
            AddRegisterField("SPLL_BLEED", "EN", 15, 1);
            AddRegisterField("SPLL_BLEED", "BIAS", 8, 3);
            AddRegisterField("SPLL_BLEED", "GAIN", 6, 2);
            AddRegisterField("SPLL_BLEED", "SET", 0, 6);
            AddRegisterField("SPLL_CP", "BIAS", 8, 3);
            AddRegisterField("SPLL_CP", "GAIN", 6, 2);
            AddRegisterField("SPLL_CP", "CPI", 0, 6);
            AddRegisterField("SPLL_PD", "PD_PULSE_WIDTH", 0, 3);
            AddRegisterField("SPLL_IDIV", "IDIV", 0, 11);
            // FDIV is 16 bits in SPLL_FDIV0 and 8 bits in SPLL_FDIV1, so a lookup of FDIV must say
            // which register it means.
            AddRegisterField("SPLL_FDIV0", "FDIV", 0, 16);
            AddRegisterField("SPLL_FDIV1", "FDIV", 0, 8);
            // Worked split of the default 0x0B, which is binary 00001011: LD at bit 7 is 0, LD_OE
            // at bit 5 is 0, TOL in bits 3 to 4 is 1, and PERIOD in bits 0 to 2 is 3.
            AddRegisterField("SPLL_LOCK_DETECT", "LD", 7, 1);
            AddRegisterField("SPLL_LOCK_DETECT", "LD_OE", 5, 1);
            AddRegisterField("SPLL_LOCK_DETECT", "TOL", 3, 2);
            AddRegisterField("SPLL_LOCK_DETECT", "PERIOD", 0, 3);
            AddRegisterField("SPLL_RDIV", "RDIV", 0, 10);
            AddRegisterField("SPLL_EVCO_SETTLE", "TIME", 0, 8);
            // These four fields fill all 16 bits: FLCK at 15, EN at 14, FLCK_CPI in 8 to 13, and
            // PERIOD in 0 to 7.
            AddRegisterField("SPLL_EVCO_FLCK", "FLCK", 15, 1);
            AddRegisterField("SPLL_EVCO_FLCK", "EN", 14, 1);
            AddRegisterField("SPLL_EVCO_FLCK", "FLCK_CPI", 8, 6);
            AddRegisterField("SPLL_EVCO_FLCK", "PERIOD", 0, 8);
            AddRegisterField("SCP_UPDN_CAL", "UPDN", 0, 7);
            AddRegisterField("SCP_ABS_CAL", "ABS", 0, 4);
            // With the default 0x0102, FREQ in bits 0 to 8 is 258 and the three flag bits are 0.
            // REF_RVCO_FREQ_CAL has the same default but puts TIMEOUT at bit 15, not 13, so
            // positions cannot be copied between the two.
            AddRegisterField("SVCO_FREQ_CAL", "VCOSEL", 15, 1);
            AddRegisterField("SVCO_FREQ_CAL", "CALSEL", 14, 1);
            AddRegisterField("SVCO_FREQ_CAL", "TIMEOUT", 13, 1);
            AddRegisterField("SVCO_FREQ_CAL", "FREQ", 0, 9);
            AddRegisterField("SVCO_AMP_CAL", "AMP", 0, 7);
            AddRegisterField("OUTPUT_DIV", "ODIV", 0, 4);
            AddRegisterField("LOOUT1_BUF", "LO_PWR_CTRL", 0, 4);
            AddRegisterField("LOOUT2_BUF", "LO_PWR_CTRL", 0, 4);
            AddRegisterField("LO_CTRL", "TERM", 0, 1);
            #endregion
            #region REG_RD
            // The status read-backs are the only _RD entries given fields. Every other _RD
            // register can only be used as a whole value.
            AddRegisterField("REF_ISR_RD", "CAL", 2, 1);
            AddRegisterField("REF_ISR_RD", "RECAL", 1, 1);
            AddRegisterField("REF_ISR_RD", "MCLK_READY", 0, 1);
            #endregion
            #region SYN_RD
            AddRegisterField("SYN_ISR_RD", "SYN_MCLK_READY", 6, 1);
            AddRegisterField("SYN_ISR_RD", "SPLL_CAL", 5, 1);
            AddRegisterField("SYN_ISR_RD", "SPLL_OUTLOCK", 3, 1);
            AddRegisterField("SYN_ISR_RD", "SPLL_INLOCK", 2, 1);
            AddRegisterField("SYN_ISR_RD", "SPLL_RECAL", 1, 1);
            #endregion
        }

        #endregion
    }
}
