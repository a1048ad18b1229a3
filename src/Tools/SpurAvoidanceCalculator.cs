/*
 * Picks PLL settings for a target output frequency and turns them into register words. SpurCalc
 * first lists the output dividers that put the frequency times the divider inside the VCO range
 * and picks an M/P table by frequency band. MPcomb then walks divider and M/P pairs, scoring each
 * by the smallest of three spur scores, and keeps the first pair above SPUR_THRESHOLD or, failing
 * that, the best one seen. Frequencies derives the VCO, comparison and N values in the shared
 * _spurFreqSetting, and SpurCalc encodes them into the SpurRegValue result.
 */
using CALVILIX.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIX.Tools
{
    /// <summary>
    /// The lookup lists are built once in the constructor. SpurRegValue and SpurFreqValue are null
    /// until SpurCalc has run, and every later call replaces both.
    /// </summary>
    public class SpurAvoidanceCalculator
    {
        public SpurAvoidanceCalculator()
        {
            Initialize();
        }

        #region Private_Fields_Methods

        /// <summary>
        /// Inclusive bounds that Divider applies to freq times divider: a divider is kept only if
        /// that product lands in 2720..4080.
        /// </summary>
        private const int VCO_MIN_BOUND = 2720;
        private const int VCO_MAX_BOUND = 4080;
        /// <summary>
        /// MPcomb accepts a combination only when its smallest score is strictly greater than this.
        /// </summary>
        private const int SPUR_THRESHOLD = 5500; // SPUR TEST LIMIT = 5.5 GHz
        private const int SPUR_FRAC_TAB_LEN = 10;
        /// <summary>
        /// Paired with SpurFracNumTab by index: entry i is the fraction SpurFracNumTab[i] /
        /// SpurFracDenumTab[i] that BoundarySpur tests, so index 3 is -1/3 and index 7 is 2/5. Both
        /// arrays must hold SPUR_FRAC_TAB_LEN entries.
        /// </summary>
        private int[] SpurFracDenumTab = new int[] { 1, 2, 3, 3, 4, 4, 5, 5, 5, 5 };
        private int[] SpurFracNumTab = new int[] { 0, 1, 1, -1, 1, -1, 1, 2, -2, -1 };

        private double _mclkIn;
        private double _targetFreq;
        private bool _is16Bits;
        /// <summary>
        /// Working result shared along the call chain. SpurCalc creates it, MPcomb sets M, P, OD,
        /// Out and Freq, Frequencies fills in the derived fields, and SpurCalc reads it back to
        /// build the register words.
        /// </summary>
        private SpurFreqValue _spurFreqSetting;
        private SpurRegValue _spurRegValue;

        /// <summary>
        /// Candidate output dividers in register order. A divider's index in this list is the value
        /// GetOutputDividerRegSetting writes, so reordering the list changes the register codes.
        /// </summary>
        private List<int> _outputDividers;

        /// <summary>
        /// GetRefVals picks one M/P list per frequency band. Order matters, because MPcomb returns
        /// the first combination that clears the threshold.
        /// </summary>
        private List<RefSettings> _refSettingsTable_499;
        private List<RefSettings> _refSettingsTable_729;
        private List<RefSettings> _refSettingsTable_998;
        private List<RefSettings> _refSettingsTable_Others;

        public SpurRegValue SpurRegValue 
        { 
            get { return _spurRegValue; } 
        }

        public SpurFreqValue SpurFreqValue 
        {
            get { return _spurFreqSetting; } 
        }

        private void Initialize()
        {
            _outputDividers = new List<int>() { 1, 2, 3, 4, 6, 8, 12, 16, 20, 28, 40, 56 };

            #region RefSettings_Ref_499.2

            // The 499 and 998 lists hold the same five pairs in the same order, and so do the 729
            // and Others lists; the two groups differ only in search order.
            _refSettingsTable_499 = new List<RefSettings>();
            _refSettingsTable_499.Add(new RefSettings(27, 9));
            _refSettingsTable_499.Add(new RefSettings(27, 10));
            _refSettingsTable_499.Add(new RefSettings(26, 9));
            _refSettingsTable_499.Add(new RefSettings(25, 8));
            _refSettingsTable_499.Add(new RefSettings(25, 9));

            #endregion RefSettings_Ref_499.2

            #region RefSettings_Ref_729.6

            _refSettingsTable_729 = new List<RefSettings>();
            _refSettingsTable_729.Add(new RefSettings(25, 8));
            _refSettingsTable_729.Add(new RefSettings(25, 9));
            _refSettingsTable_729.Add(new RefSettings(26, 9));
            _refSettingsTable_729.Add(new RefSettings(27, 9));
            _refSettingsTable_729.Add(new RefSettings(27, 10));

            #endregion RefSettings_Ref_729.6

            #region RefSettings_Ref_998.4

            _refSettingsTable_998 = new List<RefSettings>();
            _refSettingsTable_998.Add(new RefSettings(27, 9));
            _refSettingsTable_998.Add(new RefSettings(27, 10));
            _refSettingsTable_998.Add(new RefSettings(26, 9));
            _refSettingsTable_998.Add(new RefSettings(25, 8));
            _refSettingsTable_998.Add(new RefSettings(25, 9));

            #endregion RefSettings_Ref_998.4

            #region RefSettings_Others

            _refSettingsTable_Others = new List<RefSettings>();
            _refSettingsTable_Others.Add(new RefSettings(25, 8));
            _refSettingsTable_Others.Add(new RefSettings(25, 9));
            _refSettingsTable_Others.Add(new RefSettings(26, 9));
            _refSettingsTable_Others.Add(new RefSettings(27, 9));
            _refSettingsTable_Others.Add(new RefSettings(27, 10));

            #endregion RefSettings_Others
        }

        /// <summary>
        /// Returns every listed divider d with freq * d inside the VCO bounds, in list order. For
        /// freq 500, divider 6 gives 3000 and divider 8 gives 4000, so the result is [6, 8];
        /// divider 4 gives 2000 and divider 12 gives 6000, both outside. An empty result leaves
        /// MPcomb nothing to try.
        /// </summary>
        private List<int> Divider(double freq)
        {
            int i = 0;
            int size = _outputDividers.Count;

            List<int> divider_records = new List<int>();

            for (i = 0; i < size; i++)
            {
                double vco = freq * _outputDividers[i];
                if (vco >= VCO_MIN_BOUND && vco <= VCO_MAX_BOUND)
                {
                    divider_records.Add(_outputDividers[i]);
                }
            }

            return divider_records;
        }

        /// <summary>
        /// Takes the remainder after truncating the quotient toward zero, so the result keeps the
        /// sign of val1: modulo(7, 2) is 1 and modulo(-3, 2) is -1 (quotient -1). The quotient is
        /// cast to int, so it must fit in that range.
        /// </summary>
        private double modulo(double val1, double mod_val)
        {
            int val_int = (int)(val1 / mod_val);
            return val1 - val_int * mod_val;
        }

        /// <summary>
        /// Scores how close freq sits to a multiple of the comparison frequency refval * M / P.
        /// Adding 1 before taking the remainder maps offsets of -1..+1 onto 0..2, so a near hit
        /// scores |offset| * 1000 and anything farther scores 1e6. With refval 20, M 25 and P 8 the
        /// comparison frequency is 62.5: freq 500 leaves 501 mod 62.5 = 1 and scores 0, while freq
        /// 530 leaves 31 and scores 1e6.
        /// </summary>
        private double ClockSpur(double freq, double M, double P, double refval)
        {
            double spur_val;
            double comp = refval * M / P;
            double f = modulo(freq + 1.0, comp);
            if (f <= 2.0)
            {
                spur_val = Math.Abs(f - 1.0) * 1e3;
            }
            else
            {
                spur_val = 1e6;
            }
            return spur_val;
        }

        /// <summary>
        /// Applies the same test to four times freq against multiples of refval * M / 2. The +4
        /// shift accepts offsets of -4..+4, and |f - 4| * 250 maps them to 0..1000 on either side
        /// of a multiple, as ClockSpur does. With refval 20 and M 25 the step is 250, and freq 500
        /// gives 2004 mod 250 = 4, a score of 0.
        /// </summary>
        private double VCOSpur(double freq, double M, double P, double refval)
        {
            // check if reference frequency is too high for VCO spur check 
            double spur_val;
            double res = refval * M / 2.0;
            double freq4 = freq * 4.0;
            double f = modulo(freq4 + 4.0, res); /* Fix for bug 77540  changed -2.0 to +4.0 */
            if (f <= 8.0)
            {
                spur_val = Math.Abs(f - 4.0) * 250;
            }
            else
            {
                spur_val = 1e6;
            }
            return spur_val;
        }

        private static double abs_lf(double val)
        {
            if (val < 0)
            {
                val = -val;
            }
            return val;
        }

        /// <summary>
        /// Builds floor from int truncation. Truncation already rounds positive values down, so
        /// only non-integral negatives need one more step down: floor(-2.3) is -3. Inputs must fit
        /// in an int.
        /// </summary>
        private static double floor(double val)
        {
            int res = (int)val;
            if (res != val)
            {
                if (val < 0)
                {
                    res--;
                }
            }
            return res;
        }

        /// <summary>
        /// Mirror of floor. Truncation already rounds negative values up, so only non-integral
        /// positives step up: ceil(2.3) is 3 and ceil(-2.3) is -2.
        /// </summary>
        private static double ceil(double val)
        {
            int res = (int)val;
            if (res != val)
            {
                if (val > 0)
                {
                    res++;
                }
            }
            return res;
        }

        /// <summary>
        /// Rounds half away from zero by working on the magnitude and then restoring the sign:
        /// round(2.5) is 3, round(-2.5) is -3 and round(-0.4) is 0.
        /// </summary>
        private static double round(double val)
        {
            double r_val;
            int sign = 1;
            if (val < 0)
            {
                val = -val;
                sign = -1;
            }
            val = val + 0.5;
            int res = (int)val;
            r_val = (double)res * (double)sign; /* bug 25813 */
            return r_val;
        }

        /// <summary>
        /// Scores how close the VCO frequency freq * OD, divided by the comparison frequency, lies
        /// to the fractions in the two Spur tables. The result is a frequency distance times 1000,
        /// so a low score means a near hit and 1e6 means no fraction lies within tolerance.
        /// </summary>
        private double BoundarySpur(double freq, double M, double P, double OD, double refval, int fifth_spur_test)
        {
            double spur_val;
            /* code for boundary spur (FRAC mode) */
            double comp = refval * M / P;
            // thr times comp is always 2.5, so thr is that fixed frequency distance expressed in
            // fraction units; each table entry scales it further below.
            double thr = 2.5 / comp;
            double f = freq * OD;
            double vco_div_comp = f / comp;
            // Rounds to the nearest integer, so vco_div_comp_frac lies in -0.5..0.5 and small
            // offsets on either side of an integer look alike.
            double vco_div_comp_int = floor(vco_div_comp + 0.5);
            double vco_div_comp_frac = vco_div_comp - vco_div_comp_int;

            double[] frac_val_tmp = new double[SPUR_FRAC_TAB_LEN]; /* fixed size 10 */
            double[] fbit_tmp = new double[SPUR_FRAC_TAB_LEN];
            double[] delta_fm_tmp = new double[SPUR_FRAC_TAB_LEN];
            double[] delta_frac_ok = new double[SPUR_FRAC_TAB_LEN];
            double[] factor = new double[SPUR_FRAC_TAB_LEN];
            double[] factor_rate = new double[SPUR_FRAC_TAB_LEN];
            double bs_val;
            int i;
            int fbit = 0;
            int hit;

            for (i = 0; i < SPUR_FRAC_TAB_LEN; i++) /* fix for bug 20781 */
            {
                frac_val_tmp[i] = vco_div_comp_frac;
            }
            // Entry 1 is the 1/2 fraction, so it uses the plain fractional part in 0..1 instead. A
            // quotient of 48.51 has a signed fraction of -0.49, far from 1/2, but a plain fraction
            // of 0.51, right beside it.
            frac_val_tmp[1] = vco_div_comp - (int)vco_div_comp;

            for (i = 0; i < SPUR_FRAC_TAB_LEN; i++)
            {
                factor_rate[i] = 1;
            }
            // Entry 0, the 0/1 integer crossing, gets a window 2.2 times wider. The factor loop
            // below makes entries with denominator 5 ten times narrower.
            factor_rate[0] = 2.2;

            for (i = 0; i < SPUR_FRAC_TAB_LEN; i++)
            {
                factor[i] = 1;
            }

            for (i = 0; i < SPUR_FRAC_TAB_LEN; i++)
            {
                if (SpurFracDenumTab[i] == 5)
                {
                    factor[i] = 10;
                }
            }

            for (i = 0; i < SPUR_FRAC_TAB_LEN; i++)
            {
                hit = 0;

                // An entry is a hit when its distance from the fraction is within thr *
                // factor_rate / (den * factor). For comp 62.5, thr is 0.04: entry 0 allows 0.088,
                // entry 1 allows 0.02 and the 2/5 entry allows 0.0008.
                if (abs_lf((double)SpurFracNumTab[i] / (double)SpurFracDenumTab[i] - frac_val_tmp[i]) <= ((thr * factor_rate[i]) / (SpurFracDenumTab[i] * (double)factor[i]))) /* fix for bug 20781 */
                {
                    hit = 1;
                }

                // fbit ends up as 1 if any entry hit.
                fbit |= hit;
                /* code for boundary spur (Frac mode) */
                /* Fix for Bug 77407., Negative numbers are not handled correctly in SpurFracNumTab[] */
                fbit_tmp[i] = hit;
                // Multiplying by hit zeroes the distance for non-hits. For hits it is the fraction
                // gap turned back into a frequency distance by multiplying by comp.
                delta_fm_tmp[i] = abs_lf(hit * comp * ((double)SpurFracNumTab[i] / (double)SpurFracDenumTab[i] - frac_val_tmp[i])); /* fix for bug 20781 */
            }

            // Hits are weighted by their denominator and non-hits are pushed up by 1e6, so the
            // minimum below always prefers a hit. With no hit at all, every entry is 1e6.
            if (fbit > 0)
            {
                for (i = 0; i < SPUR_FRAC_TAB_LEN; i++)
                {
                    delta_frac_ok[i] = delta_fm_tmp[i] * SpurFracDenumTab[i];
                    if (fbit_tmp[i] == 0)
                    {
                        delta_frac_ok[i] = delta_frac_ok[i] + 1e6;
                    }
                }
            }
            else
            {
                for (i = 0; i < SPUR_FRAC_TAB_LEN; i++)
                {
                    delta_frac_ok[i] = 1e6;
                }
            }

            // start from 0%,100% frac crossover 
            bs_val = delta_frac_ok[0];
            for (i = 1; i < SPUR_FRAC_TAB_LEN; i++)
            {
                if (bs_val > delta_frac_ok[i])
                {
                    bs_val = delta_frac_ok[i];
                }
            }

            // Example: refval 20, M 25, P 8, freq 500 and OD 6 give 3000 / 62.5 = 48 exactly, an
            // entry 0 hit at distance 0, so the score is 0.
            spur_val = bs_val * 1e3;
            return spur_val;
        }

        /// <summary>
        /// Tries every divider, and for each one every M/P pair in table order. A pair's score is
        /// the minimum of its boundary, VCO and clock scores, so one close spur of any kind rules
        /// it out. The first score above SPUR_THRESHOLD wins and returns at once. The second pass
        /// walks the same pairs and also remembers the highest score seen, so when nothing clears
        /// the threshold the result is the least bad pair.
        /// </summary>
        private void MPcomb(double freq, List<RefSettings> refValTable, List<int> divider_records, double refval)
        {
            /* If more than one divider exists in the records, then select the best M, P combo for that particular 
               divider. e.g., select the M,P combo based on min boundary spur, then vco spur, then clock spur e.t.c
               and check if it has maximum spurs lower than 5.5 GHz. 
               For all the dividers check first with maximum fraction spur method (1st loop). If this fails then
               do a 12.5%, 87.5% Fraction boundary spur method (2nd loop) */
            double spur_val;
            // max starts at -1, so the first non-negative score in the second pass is recorded as
            // the best so far.
            double max = -1;


            // With no dividers neither pass runs. M, P and OD then stay at the 0 SpurCalc gave
            // them, and Frequencies divides by that P.
            int divider_records_size = divider_records.Count;
            int ref_val_table_size = refValTable.Count;


            /* 1st stage spur search */
            for (int divider_index = 0; divider_index < divider_records_size; divider_index++)
            {
                for (int ref_val_table_index = 0; ref_val_table_index < ref_val_table_size; ref_val_table_index++)
                {
                    RefSettings settings = refValTable[ref_val_table_index];
                    double mdiv = settings.MDiv;
                    double sdiv = settings.SDiv;

                    double boundary_spur = BoundarySpur(freq, mdiv, sdiv, divider_records[divider_index], refval, 0);
                    double vco_spur = VCOSpur(freq, mdiv, sdiv, refval);
                    double clock_spur = ClockSpur(freq, mdiv, sdiv, refval);

                    spur_val = boundary_spur;
                    if (spur_val > vco_spur)
                    {
                        spur_val = vco_spur;
                    }

                    if (spur_val > clock_spur)
                    {
                        spur_val = clock_spur;
                    }

                    // The test is strictly greater, so a score of exactly 5500 does not qualify.
                    // Out and Freq both receive the requested frequency; only M, P and OD are
                    // chosen here.
                    if (spur_val > SPUR_THRESHOLD)
                    {
                        _spurFreqSetting.Freq = freq;
                        _spurFreqSetting.Out = freq;
                        _spurFreqSetting.M = mdiv; /* mmin is the selected REF divider which has the least boundary spurs, or vco spurs or clock spurs */
                        _spurFreqSetting.P = sdiv; /* pmin is the selected SEL divider which has the least boundary spurs, or vco spurs or clock spurs */
                        _spurFreqSetting.OD = divider_records[divider_index];
                        return;
                    }
                }
            }

            /* 2nd stage spur search */
            for (int divider_index = 0; divider_index < divider_records_size; divider_index++)
            {
                for (int ref_val_table_index = 0; ref_val_table_index < ref_val_table_size; ref_val_table_index++)
                {
                    RefSettings settings = refValTable[ref_val_table_index];
                    double mdiv = settings.MDiv;
                    double sdiv = settings.SDiv;

                    double boundary_spur = BoundarySpur(freq, mdiv, sdiv, divider_records[divider_index], refval, 1);
                    double vco_spur = VCOSpur(freq, mdiv, sdiv, refval);
                    double clock_spur = ClockSpur(freq, mdiv, sdiv, refval);

                    spur_val = boundary_spur;

                    if (spur_val > vco_spur)
                    {
                        spur_val = vco_spur;
                    }

                    if (spur_val > clock_spur)
                    {
                        spur_val = clock_spur;
                    }

                    if (spur_val > SPUR_THRESHOLD)
                    {
                        _spurFreqSetting.Freq = freq;
                        _spurFreqSetting.Out = freq;
                        _spurFreqSetting.M = mdiv; /* mmin is the selected REF divider which has the least boundary spurs, or vco spurs or clock spurs */
                        _spurFreqSetting.P = sdiv; /* pmin is the selected SEL divider which has the least boundary spurs, or vco spurs or clock spurs */
                        _spurFreqSetting.OD = divider_records[divider_index];
                        return;
                    }
                    else if (spur_val > max)
                    {
                        max = spur_val;
                        _spurFreqSetting.Out = freq;
                        _spurFreqSetting.Freq = freq;
                        _spurFreqSetting.M = mdiv; /* mmin is the selected REF divider which has the least boundary spurs, or vco spurs or clock spurs */
                        _spurFreqSetting.P = sdiv; /* pmin is the selected SEL divider which has the least boundary spurs, or vco spurs or clock spurs */
                        _spurFreqSetting.OD = divider_records[divider_index];
                    }
                }
            }
        }

        /// <summary>
        /// Derives the rest of the plan from Ref and the chosen M, P and OD, so it must run after
        /// MPcomb. With Ref 20, M 26, P 9, Out 500 and OD 6 it gives RVCO 520, Comp 57.78, SVCO
        /// 3000 and N = 3000 / 57.78 = 51.923.
        /// </summary>
        private void Frequencies()
        {
            _spurFreqSetting.Ref = _mclkIn;
            _spurFreqSetting.RVCO = _spurFreqSetting.Ref * _spurFreqSetting.M;
            _spurFreqSetting.Comp = _spurFreqSetting.RVCO / _spurFreqSetting.P;
            _spurFreqSetting.SVCO = _spurFreqSetting.Out * _spurFreqSetting.OD;
            _spurFreqSetting.N = _spurFreqSetting.SVCO / _spurFreqSetting.Comp;

            _spurFreqSetting.Is16Bits = _is16Bits;
        }

        #endregion Private_Fields_Methods

        /// <summary>
        /// Runs the full calculation and replaces both results. The steps must stay in this order,
        /// because each one reads what the previous one wrote into _spurFreqSetting.
        /// </summary>
        public void SpurCalc(double mclkIn, double targetFreq, bool is16Bits)
        {
            _mclkIn = mclkIn;
            _targetFreq = targetFreq;
            _is16Bits = is16Bits;


            // A fresh instance on every call, so no divider choice from an earlier call survives
            // when MPcomb finds no candidate.
            _spurFreqSetting = new SpurFreqValue();

            // create divider table 
            List<int> divider_records = Divider(targetFreq);

            // Get reference settings associated with frequency
            List<RefSettings> ref_vals = GetRefVals(targetFreq);

            // iterate the M,P combination to determine spur table value 
            MPcomb(targetFreq, ref_vals, divider_records, mclkIn);

            // Steps to calculate integer and fractional control words after getting M, P, OD 
            Frequencies();


            // Write Divider Settings here for spur avoidance mode
            SpurRegValue spurValue = new SpurRegValue();
            // Each setting is truncated to an int and masked to its field width: Ref keeps its low
            // 8 bits, and M and P keep their low 7. Values wider than that lose their high bits.
            spurValue.Reg_REF_MCLK_FREQ = (int)_spurFreqSetting.Ref & 0xFF;
            spurValue.Reg_REF_PLL_MDIV = (int)_spurFreqSetting.M & 0x7F;
            // Comp's integer part goes in the low 7 bits, and bit 7 is always set. For example,
            // Comp 57.78 gives 57 | 128 = 185.
            int val = (int)_spurFreqSetting.Comp;
            val &= 0x7f; /* Fix for bug 23186 */
            val |= (1 << 7); /* Fix for bug 23186 */
            spurValue.Reg_SYN_MCLK_FREQ = val;

            spurValue.Reg_SYN_SDIV = (int)_spurFreqSetting.P & 0x7F;
            // The integer word is N rounded half away from zero, so the fractional part below can
            // be negative: N 51.923 gives 52.
            spurValue.Reg_SPLL_IDIV = (int)round(_spurFreqSetting.N);

            spurValue.Reg_OUTPUT_DIV = GetOutputDividerRegSetting((int)_spurFreqSetting.OD);

            double f_31_0; /* Fix for bug 22213 */
            // N - round(N) lies in -0.5..0.5, and multiplying by 2^24 scales it into a 24-bit
            // word. Continuing the example, -0.0769 becomes -1290555.08.
            f_31_0 = _spurFreqSetting.N - round(_spurFreqSetting.N);
            f_31_0 = f_31_0 * 16777216.0;

            // Forces an odd word. The floor is kept when it is odd; otherwise the ceiling is
            // taken, and if that is still even (the value was already an even integer) 1 is added.
            // Here floor -1290556 is even, so ceil -1290555 is taken and, being odd, kept. Because
            // modulo keeps the sign, negatives test as 0 or -1 and the even check still holds.
            double t = floor(f_31_0);

            if (modulo(t, 2) == 0)
            {
                t = ceil(f_31_0);
                if (modulo(t, 2) == 0)
                {
                    t = t + 1;
                }
            }
            f_31_0 = t;

            // A negative fraction is stored as its 24-bit two's complement: -1290555 + 16777216 =
            // 15486661.
            if (f_31_0 < 0)
            {
                f_31_0 += 16777216;
            }

            /* bug fix 24520 */
            int val_31_0 = (int)f_31_0;

            // In 16-bit mode, the top 16 of the 24 bits go to FDIV0 and FDIV1 is 0: 15486661 >> 8
            // = 60494. Otherwise FDIV1 takes bits 16..23 (236) and FDIV0 takes bits 0..15 (20165).
            if (_is16Bits)
            {
                /* Set to 0 if there are only 16 bits to write to SPLL_FDIV (total = 24 bits ) */
                val_31_0 >>= 8;
                spurValue.Reg_SPLL_FDIV1 = 0x0000;
            }
            else
            {
                /* Fix for bug 24520 */
                spurValue.Reg_SPLL_FDIV1 = ((val_31_0 >> 16) & 0x00ff);
            }

            /* Fix for bug 24520 */
            spurValue.Reg_SPLL_FDIV0 = (val_31_0 & 0x00ffff);

            _spurRegValue = spurValue;
        }

        /// <summary>
        /// Maps a divider to its index in _outputDividers, masked to 4 bits: 6 gives 4 and 8 gives
        /// 5. A divider not in the list, including 0 when no candidate was found, yields 0, the
        /// same code as divider 1.
        /// </summary>
        private int GetOutputDividerRegSetting(int divider)
        {
            int val = 0;
            int i = 0;
            int len = _outputDividers.Count;

            for (i = 0; i < len; i++)
            {
                if (_outputDividers[i] == divider)
                {
                    val = i;
                    break;
                }
            }

            return val & 0x0F;
        }

        /// <summary>
        /// Picks the M/P list by band, using strict upper bounds: 499.1 uses the 499 list, exactly
        /// 499.2 moves to the 729 list, and 998.4 or more uses Others.
        /// </summary>
        private List<RefSettings> GetRefVals(double freq)
        {
            if (freq < 499.2)
            {
                return _refSettingsTable_499;
            }
            else if (freq < 729.6)
            {
                return _refSettingsTable_729;
            }
            else if (freq < 998.4)
            {
                return _refSettingsTable_998;
            }
            else
            {
                return _refSettingsTable_Others;
            }
        }
    }

    /// <summary>
    /// Register words from SpurCalc, already masked and encoded for writing.
    /// </summary>
    public class SpurRegValue
    {
        public int Reg_REF_MCLK_FREQ { get; set; }

        public int Reg_REF_PLL_MDIV { get; set; }

        public int Reg_SYN_MCLK_FREQ { get; set; }

        public int Reg_SYN_SDIV { get; set; }

        public int Reg_SPLL_IDIV { get; set; }

        public int Reg_SPLL_FDIV1 { get; set; }

        public int Reg_SPLL_FDIV0 { get; set; }

        public int Reg_OUTPUT_DIV { get; set; }
    }

    /// <summary>
    /// Chosen and derived PLL frequencies and dividers, filled in by MPcomb and Frequencies. M, P
    /// and OD are whole numbers held as doubles.
    /// </summary>
    public class SpurFreqValue
    {
        public double Ref { get; set; }

        public double Out { get; set; }

        public double M { get; set; }

        public double P { get; set; }

        public double OD { get; set; }

        public double RVCO { get; set; }

        public double SVCO { get; set; }

        public double Comp { get; set; }

        public double N { get; set; }

        public double Freq { get; set; }

        public bool Is16Bits { get; set; }
    }

    /// <summary>
    /// One reference-path pair: ClockSpur and Frequencies multiply the reference by MDiv and divide
    /// by SDiv to get the comparison frequency.
    /// </summary>
    public class RefSettings
    {
        public int MDiv { get; set; }

        public int SDiv { get; set; }

        public RefSettings(int mDiv, int sDiv)
        {
            MDiv = mDiv;
            SDiv = sDiv;
        }
    }
}
