/*
 * Checks SpurAvoidanceCalculator for a 38.4 MHz reference and a 450 MHz output against the M, P,
 * OD and N it picks itself, then the register words built from them, the 16-bit fraction mode and
 * the dollar-hex display of SpurAvoidanceValue.
 */
using System;
using CALVILIX.Models;
using CALVILIX.Tools;
using Xunit;

namespace CALVILIX.Tests
{
    public class SpurAvoidanceCalculatorTests
    {
        /// <summary>
        /// Reg_OUTPUT_DIV is used as an index into this table, whose entry must equal the chosen
        /// output divider OD.
        /// </summary>
        private static readonly int[] OutputDividers = { 1, 2, 3, 4, 6, 8, 12, 16, 20, 28, 40, 56 };

        [Fact]
        public void SpurCalc_WordsFollowTheChosenMPAndOD()
        {
            var calculator = new SpurAvoidanceCalculator();
            calculator.SpurCalc(38.4, 450, false);
            var freq = calculator.SpurFreqValue;
            var reg = calculator.SpurRegValue;

            // The VCO runs at output times OD, inside 2720 to 4080, and N is its ratio to the
            // comparison frequency 38.4 times M over P, matched to 9 decimals.
            Assert.Equal(450 * freq.OD, freq.SVCO);
            Assert.InRange(freq.SVCO, 2720, 4080);
            double comp = 38.4 * freq.M / freq.P;
            Assert.Equal(freq.SVCO / comp, freq.N, 9);

            // SYN_MCLK_FREQ sets bit 7 (0x80) over the integer part of the comparison frequency,
            // and 38 matches the 38.4 reference without its fraction.
            Assert.Equal(38, reg.Reg_REF_MCLK_FREQ);
            Assert.Equal(freq.M, reg.Reg_REF_PLL_MDIV);
            Assert.Equal(freq.P, reg.Reg_SYN_SDIV);
            Assert.Equal(0x80 | (int)comp, reg.Reg_SYN_MCLK_FREQ);
            Assert.Equal(freq.OD, OutputDividers[reg.Reg_OUTPUT_DIV]);
            // IDIV is N rounded half away from zero, which leaves N less IDIV between -0.5 and
            // 0.5.
            Assert.Equal((int)Math.Round(freq.N, MidpointRounding.AwayFromZero), reg.Reg_SPLL_IDIV);

            // The 24-bit fraction word, above one half read as negative, gives back N less IDIV.
            double fraction = ((reg.Reg_SPLL_FDIV1 << 16) | reg.Reg_SPLL_FDIV0) / 16777216.0;
            if (fraction > 0.5) fraction -= 1;
            // The tolerance is one step of the 24-bit word, 2^-24, plus 1e-12 for floating-point
            // error.
            Assert.InRange(Math.Abs(fraction - (freq.N - reg.Reg_SPLL_IDIV)), 0, 1 / 16777216.0 + 1e-12);
        }

        [Fact]
        public void SpurCalc_In16BitsKeepsTheTop16BitsOfTheFractionInFDIV0()
        {
            var calculator = new SpurAvoidanceCalculator();
            calculator.SpurCalc(38.4, 450, false);
            // FDIV1 holds the top 8 bits and FDIV0 the low 16 of the 24-bit word.
            int word24 = (calculator.SpurRegValue.Reg_SPLL_FDIV1 << 16) | calculator.SpurRegValue.Reg_SPLL_FDIV0;

            calculator.SpurCalc(38.4, 450, true);

            Assert.Equal(0, calculator.SpurRegValue.Reg_SPLL_FDIV1);
            // The 16-bit word is the 24-bit one shifted right by 8, so the low 8 bits are dropped,
            // not rounded, and FDIV1 is 0.
            Assert.Equal(word24 >> 8, calculator.SpurRegValue.Reg_SPLL_FDIV0);
        }

        [Fact]
        public void SpurAvoidanceValue_ShowsEachWordAsDollarHex()
        {
            var value = new SpurAvoidanceValue();

            // 38 shows as $26 and 35 as $0023: IDIV and FDIV0 take four hex digits, the others
            // two, and SYN_SDIV, never set, shows $00.
            value.SetValue(new SpurRegValue { Reg_REF_MCLK_FREQ = 38, Reg_SPLL_IDIV = 35, Reg_SPLL_FDIV0 = 0xE38F, Reg_SPLL_FDIV1 = 0xB8, Reg_OUTPUT_DIV = 5 });

            Assert.Equal("$26", value.Reg_REF_MCLK_FREQ);
            Assert.Equal("$0023", value.Reg_SPLL_IDIV);
            Assert.Equal("$E38F", value.Reg_SPLL_FDIV0);
            Assert.Equal("$B8", value.Reg_SPLL_FDIV1);
            Assert.Equal("$05", value.Reg_OUTPUT_DIV);
            Assert.Equal("$00", value.Reg_SYN_SDIV);
        }
    }
}
