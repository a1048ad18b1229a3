/*
 * Exercises the settings and limit models: FreqCalculationModel's range flags, the update event
 * each settings class raises, and CheckLimits on the three limit classes, which sets one
 * out-of-limit flag for each value. Several tests lean on the defaults of a freshly built model.
 */
using System.Collections.Generic;
using CALVILIX.Models;
using Xunit;

namespace CALVILIX.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void FreqCalculationModel_IsInRangeInsideAndOnABoundOnly()
        {
            // 4099 equals Max_Freq and still counts as in range, while 4099.5 does not, so the
            // upper bound is inclusive and IsFreqOutRange is the opposite of IsFreqInRange there.
            var model = new FreqCalculationModel { Min_Freq = 2700, Max_Freq = 4099, Freq = 3000 };
            Assert.True(model.IsFreqInRange);

            model.Freq = 4099;
            Assert.True(model.IsFreqInRange);

            model.Freq = 4099.5;
            Assert.False(model.IsFreqInRange);
            Assert.True(model.IsFreqOutRange);
        }

        [Fact]
        public void EachModel_RaisesItsUpdateEventWithTheChangedNameOnlyOnAChange()
        {
            var names = new List<string>();
            var other = new OtherSettings();
            other.OthersUpdatedEvent += (o, e) => names.Add(e.PropertyName);
            var rpll = new RPLLSettings();
            rpll.RPLLUpdatedEvent += (o, e) => names.Add(e.PropertyName);
            var spll = new SPLLSettings();
            spll.SPLLUpdatedEvent += (o, e) => names.Add(e.PropertyName);

            // The second assignment of each equal value must raise nothing; the first must raise,
            // so the defaults differ from 6, 30 and false.
            other.SDiv = 6;
            other.SDiv = 6;
            rpll.MDiv = 30;
            rpll.MDiv = 30;
            spll.IsDecimalRounded = false;
            spll.IsDecimalRounded = false;

            Assert.Equal(new[] { "SDiv", "MDiv", "IsDecimalRounded" }, names);
        }

        [Fact]
        public void OtherLimits_FlagEachValueOutsideItsInclusiveRange()
        {
            var limits = new OtherLimitValues();
            var settings = new OtherSettings { MclkIn = 40, SDiv = 3 };

            // MclkIn 40 passes and 40.5 fails, so 40 is an included bound; SDiv fails at 3 and
            // passes at 4, so the range takes 4 but not 3.
            limits.CheckLimits(settings);
            Assert.False(limits.MclkIn_OutLimit);
            Assert.True(limits.SDiv_OutLimit);

            settings.MclkIn = 40.5;
            settings.SDiv = 4;
            limits.CheckLimits(settings);
            Assert.True(limits.MclkIn_OutLimit);
            Assert.False(limits.SDiv_OutLimit);
        }

        [Fact]
        public void SPLLLimits_FlagEachValueOutsideItsInclusiveRange()
        {
            var limits = new SPLLLimitValues();
            var settings = new SPLLSettings();

            // A fresh SPLLSettings passes every check, then VCOFreq 4200, FDiv 0.6 and SynMclkIn
            // 120.5 each fall outside while IDiv, left unchanged, stays in.
            limits.CheckLimits(settings);
            Assert.False(limits.VCOFreq_OutLimit || limits.FDiv_OutLimit || limits.SynMclkIn_OutLimit);

            settings.VCOFreq = 4200;
            settings.FDiv = 0.6;
            settings.SynMclkIn = 120.5;
            limits.CheckLimits(settings);
            Assert.True(limits.VCOFreq_OutLimit);
            Assert.True(limits.FDiv_OutLimit);
            Assert.True(limits.SynMclkIn_OutLimit);
            Assert.False(limits.IDiv_OutLimit);
        }

        [Fact]
        public void RPLLLimits_SwitchTheRPLLWindowWithTheInductor()
        {
            var limits = new RPLLLimitValues();
            var settings = new RPLLSettings();

            limits.CheckLimits(settings);
            Assert.False(limits.RPLLFreq_OutLimit);

            // Inductor 0 moves the window to 570 to 700 MHz with a matching description, and the
            // default RPLL frequency, in range before, falls outside it.
            limits.SelectedExternalL1Inductor = 0;
            Assert.Equal(570, limits.Min_RPLLFreq);
            Assert.Equal(700, limits.Max_RPLLFreq);
            Assert.Equal("570 - 700MHz", limits.ExternalL1InductorDescription);
            limits.CheckLimits(settings);
            Assert.True(limits.RPLLFreq_OutLimit);

            // CheckLimits must be called again for the flags to follow the new MDiv.
            settings.MDiv = 3;
            limits.CheckLimits(settings);
            Assert.True(limits.MDiv_OutLimit);
        }
    }
}
