/*
 * Checks the ES9400 register map against the in-memory board: Reset zeroes addresses 48 and 121, a
 * write by name reaches the register's address and reads back, an unknown name gives false, each
 * combo list fits the field it fills, and each read-back register has a writable twin. Each test
 * builds its own PE0003Board, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIX.Helpers;
using CALVILIX.Models;
using ES0003U.Business;
using Xunit;

namespace CALVILIX.Tests
{
    public class ES9400CBusRegistersTests
    {
        [Fact]
        public void Reset_WritesZeroToBothGeneratorResetAddresses()
        {
            var board = new PE0003Board();
            // Nonzero seeds make the test show that Reset writes zeros; without them it would pass
            // on the board's default of 0 for addresses never written.
            board.Write(48, 0x5A);
            board.Write(121, 0xA5);

            new ES9400CBusRegisters(board).Reset();

            board.Read(48, out int syn);
            board.Read(121, out int reff);
            Assert.Equal(0, syn);
            Assert.Equal(0, reff);
        }

        [Fact]
        public void Write_ReachesTheRegisterAddressAndReadsBack()
        {
            var board = new PE0003Board();
            var cbus = new ES9400CBusRegisters(board);

            Assert.True(cbus.Write("SPLL_IDIV", (ushort)0x0123));

            // Reading the board directly at 57 checks the name-to-address mapping apart from the
            // round trip through cbus.Read.
            board.Read(57, out int atAddress);
            Assert.Equal(0x0123, atAddress);
            Assert.True(cbus.Read("SPLL_IDIV", out ushort read));
            Assert.Equal(0x0123, read);
        }

        [Fact]
        public void UnknownName_GivesFalse()
        {
            var cbus = new ES9400CBusRegisters(new PE0003Board());

            // Find gives null for a name not in the map, so both byte overloads return false
            // without reaching the board.
            Assert.False(cbus.Write("NO_SUCH_REG", (byte)1));
            Assert.False(cbus.Read("NO_SUCH_REG", out byte _));
        }

        [Fact]
        public void EveryComboAPageFills_FitsTheFieldItWrites()
        {
            var fields = new ES9400CBusRegisters(new PE0003Board()).Registers.ToDictionary(o => o.Name, o => o.Fields);
            var helper = new HelperComboBoxControls();
            var combos = new (List<string> List, string Register, string Field)[]
            {
                (helper.ComboRefLoDivOdiv, "REF_LO_DIV", "ODIV"),
                (helper.ComboRefLoBufPwrCtrl, "REF_LO_BUF", "PWR_CTRL"),
                (helper.ComboRefMclkDivRdiv, "REF_MCLK_DIV", "RDIV"),
                (helper.ComboSpllConRes, "SPLL_CON", "RES"),
                (helper.ComboSpllConMode, "SPLL_CON", "MODE"),
                (helper.ComboSpllBleedBias, "SPLL_BLEED", "BIAS"),
                (helper.ComboSpllBleedSpllGain, "SPLL_BLEED", "GAIN"),
                (helper.ComboSpllBleedSet, "SPLL_BLEED", "SET"),
                (helper.ComboSpllCpBias, "SPLL_CP", "BIAS"),
                (helper.ComboSpllCpGain, "SPLL_CP", "GAIN"),
                (helper.ComboSpllCpCpi, "SPLL_CP", "CPI"),
                (helper.ComboSpllPdPdPulseWidth, "SPLL_PD", "PD_PULSE_WIDTH"),
                (helper.ComboSpllLockDetectTol, "SPLL_LOCK_DETECT", "TOL"),
                (helper.ComboSpllLockDetectPeriod, "SPLL_LOCK_DETECT", "PERIOD"),
                (helper.ComboSpllEvcoFlckFlckCpi, "SPLL_EVCO_FLCK", "FLCK_CPI"),
                (helper.ComboOutputDivOdiv, "OUTPUT_DIV", "ODIV"),
                (helper.ComboLO1OutbufLOPwrCtrl, "LOOUT1_BUF", "LO_PWR_CTRL"),
                (helper.ComboLO2OutbufLOPwrCtrl, "LOOUT2_BUF", "LO_PWR_CTRL"),
            };

            // A field of width w has the unshifted mask 2^w - 1 and holds Mask + 1 values; a 2-bit
            // field, mask 3, takes a list of at most 4 entries. A register or field name missing
            // from the map throws KeyNotFoundException and fails the test.
            var tooWide = combos.Where(c => c.List.Count > fields[c.Register][c.Field].Mask + 1)
                .Select(c => c.Register + "." + c.Field);

            // Asserting on the "REGISTER.FIELD" names makes a failure list each combo that is too
            // long.
            Assert.Empty(tooWide);
        }

        [Fact]
        public void EveryReadBackRegister_IsItsWritableTwinsNamePlusRD()
        {
            var registers = new ES9400CBusRegisters(new PE0003Board()).Registers;
            var names = new HashSet<string>(registers.Select(o => o.Name));
            // The two interrupt status registers are read-only, with no writable twin.
            var statusOnly = new[] { "REF_ISR_RD", "SYN_ISR_RD" };

            // An orphan is an "r" register outside the two status ones whose name lacks the _RD
            // suffix, or whose name without its last three characters is no register;
            // SPLL_IDIV_RD, for example, would need SPLL_IDIV.
            var orphans = registers.Where(o => o.Type == "r" && !statusOnly.Contains(o.Name))
                .Where(o => !o.Name.EndsWith("_RD", StringComparison.Ordinal) || !names.Contains(o.Name.Substring(0, o.Name.Length - 3)))
                .Select(o => o.Name);

            Assert.Empty(orphans);
        }
    }
}
