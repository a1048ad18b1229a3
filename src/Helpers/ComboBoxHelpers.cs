/*
 * Supplies the display text for the synthesizer's combo boxes and the index each one starts on. It
 * also converts between a combo's selected index and the number used as the register value.
 * Constructing HelperComboBoxControls builds every list once, and FillCombo then loads one list
 * into a WPF ComboBox and selects its default. The conversions pass the index through unchanged
 * except for the SPLL mode, so the order of each list is part of its meaning.
 * PropertyUpdatedEventArgs carries the name of a changed property to event handlers.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CALVILIX.Helpers
{
    public class ComboItemValue
    {
        private string Name { get; set; }
        private int Value { get; set; }

        public ComboItemValue()
        {

        }
    }

    public class PropertyUpdatedEventArgs : EventArgs
    {
        public string PropertyName { get; set; }
        public PropertyUpdatedEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }
    }

    public class HelperComboBoxControls
    {
        public List<string> ComboRefLoDivOdiv { get; set; }

        public List<string> ComboRefLoBufPwrCtrl { get; set; }

        public List<string> ComboRefMclkDivRdiv { get; set; }

        public List<string> ComboSpllConRes { get; set; }

        public List<string> ComboSpllConMode { get; set; }

        public List<string> ComboSpllBleedBias { get; set; }

        public List<string> ComboSpllBleedSpllGain { get; set; }

        public List<string> ComboSpllBleedSet { get; set; }

        public List<string> ComboSpllCpBias { get; set; }

        public List<string> ComboSpllCpGain { get; set; }

        public List<string> ComboSpllCpCpi { get; set; }

        public List<string> ComboSpllPdPdPulseWidth { get; set; }

        public List<string> ComboSpllLockDetectTol { get; set; }

        public List<string> ComboSpllLockDetectPeriod { get; set; }

        public List<string> ComboSpllEvcoFlckFlckCpi { get; set; }

        public List<string> ComboOutputDivOdiv { get; set; }

        public List<string> ComboLO1OutbufLOPwrCtrl { get; set; }

        public List<string> ComboLO2OutbufLOPwrCtrl { get; set; }

        public int DefaultComboRefLoDivOdivValue { get; set; }

        public int DefaultComboRefLoBufPwrCtrlValue { get; set; }

        public int DefaultComboRefMclkDivRdivValue { get; set; }

        public int DefaultComboSpllConResValue { get; set; }

        public int DefaultComboSpllConModeValue { get; set; }

        public int DefaultComboSpllBleedBiasValue { get; set; }

        public int DefaultComboSpllBleedSpllGainValue { get; set; }

        public int DefaultComboSpllBleedSetValue { get; set; }

        public int DefaultComboSpllCpBiasValue { get; set; }

        public int DefaultComboSpllCpGainValue { get; set; }

        public int DefaultComboSpllCpCpiValue { get; set; }

        public int DefaultComboSpllPdPdPulseWidthValue { get; set; }

        public int DefaultComboSpllLockDetectTolValue { get; set; }

        public int DefaultComboSpllLockDetectPeriodValue { get; set; }

        public int DefaultComboSpllEvcoFlckFlckCpiValue { get; set; }

        public int DefaultComboOutputDivOdivValue { get; set; }

        public int DefaultComboLO1OutbufLOPwrCtrlValue { get; set; }

        public int DefaultComboLO2OutbufLOPwrCtrlValue { get; set; }

        public List<string> ComboOutputDivODiv { get; set; }

        public int DefaultComboOutputDivODivValue { get; set; }

        public HelperComboBoxControls()
        {
            Initialize();
        }

        /// <summary>
        /// Each default is an index into its own list, and all of them are 0, so every combo opens
        /// on its first entry.
        /// </summary>
        private void Initialize()
        {
            DefaultComboRefLoDivOdivValue = 0;
            // Entries are not in numeric order: "3" sits last, at index 15, after the even
            // dividers. Because the selected position is what gets converted, reordering this list
            // changes which divider each label selects.
            ComboRefLoDivOdiv = new List<string>()
            {
                "1","2","4","6","8","10","12","14","16","18","20","22","24","26","28","3"
            };

            DefaultComboRefLoBufPwrCtrlValue = 0;
            // Entries 0 to 12 equal their own indexes, so the label shown is the same number as
            // the index that gets converted.
            ComboRefLoBufPwrCtrl = new List<string>()
            {
                "0","1","2","3","4","5","6","7","8","9","10","11","12"
            };

            DefaultComboRefMclkDivRdivValue = 0;
            ComboRefMclkDivRdiv = new List<string>()
            {
                "1","2","3","4"
            };

            DefaultComboSpllConResValue = 0;
            ComboSpllConRes = new List<string>()
            {
                "24-bit Fraction","16-bit Fraction"
            };

            DefaultComboSpllConModeValue = 0;
            // The bracketed numbers match ComboSpllConModeSelectedIndexToValue, which turns index
            // 1 into 2 and leaves 0 as 0.
            ComboSpllConMode = new List<string>()
            {
                "Integer-N(0)","Fractional-N(2)"
            };

            DefaultComboSpllBleedBiasValue = 0;
            ComboSpllBleedBias = new List<string>()
            {
                "50uA","100uA","200uA","400uA"
            };

            DefaultComboSpllBleedSpllGainValue = 0;
            ComboSpllBleedSpllGain = new List<string>()
            {
                "1","0.5","0.25","0.125"
            };

            DefaultComboSpllBleedSetValue = 0;
            ComboSpllBleedSet = new List<string>();
            // The loop runs to 0x3F and gives 64 entries from 12.5uA to 800uA. i = 0 gives
            // "12.5uA", and i = 1 gives "25uA" because a whole double prints without a decimal
            // part. The decimal separator follows the current culture.
            for (int i = 0; i <= 0x3F; i++)
            {
                double val = (i + 1) * 12.5;
                ComboSpllBleedSet.Add(string.Format("{0}uA", val));
            }

            DefaultComboSpllCpBiasValue = 0;
            ComboSpllCpBias = new List<string>()
            {
                "50uA","100uA","200uA","400uA","800uA","1600uA"
            };

            DefaultComboSpllCpGainValue = 0;
            ComboSpllCpGain = new List<string>()
            {
                "1","0.5","0.25","0.125"
            };

            DefaultComboSpllCpCpiValue = 0;
            ComboSpllCpCpi = new List<string>();
            // Builds 48 entries in 50uA steps, from 50uA at i = 0 to 2400uA at i = 47. The loop
            // below builds the same range.
            for (int i = 0; i <= 47; i++)
            {
                int val = (i + 1) * 50;
                ComboSpllCpCpi.Add(string.Format("{0}uA", val));
            }

            DefaultComboSpllPdPdPulseWidthValue = 0;
            ComboSpllPdPdPulseWidth = new List<string>()
            {
                "0.93ns","1.33ns","1.56ns","1.90ns","1.96ns","2.16ns","2.28ns","2.48ns"
            };

            DefaultComboSpllLockDetectTolValue = 0;
            ComboSpllLockDetectTol = new List<string>()
            {
                "1","2","3","4"
            };

            DefaultComboSpllLockDetectPeriodValue = 0;
            ComboSpllLockDetectPeriod = new List<string>()
            {
                "1","250","500","1000","2500","5000","10000","15000"
            };

            DefaultComboSpllEvcoFlckFlckCpiValue = 0;
            ComboSpllEvcoFlckFlckCpi = new List<string>();
            for (int i = 0; i <= 47; i++)
            {
                int val = (i + 1) * 50;
                ComboSpllEvcoFlckFlckCpi.Add(string.Format("{0}uA", val));
            }

            DefaultComboOutputDivOdivValue = 0;
            // Twelve entries with uneven steps, from "1" at index 0 to "56" at index 11, so a
            // label cannot be worked out from its index.
            ComboOutputDivOdiv = new List<string>()
            {
                "1","2","3","4","6","8","12","16","20","28","40","56"
            };

            
            DefaultComboLO1OutbufLOPwrCtrlValue = 0;
            ComboLO1OutbufLOPwrCtrl = new List<string>()
            {
                "0","1","2","3","4","5","6","7","8","9","10","11","12"
            };

            DefaultComboLO2OutbufLOPwrCtrlValue = 0;
            ComboLO2OutbufLOPwrCtrl = new List<string>()
            {
                "0","1","2","3","4","5","6","7","8","9","10","11","12"
            };
        }

        /// <summary>
        /// Items are added after whatever the combo already holds, so calling this twice lists
        /// every entry twice. curSel counts from the combo's first item, not from the first entry
        /// of values.
        /// </summary>
        public static void FillCombo(ref ComboBox combo, List<string> values, int curSel)
        {
            foreach (string str in values)
            {
                combo.Items.Add(str);
            }

            // Selecting after the loop means the index refers to entries that are already loaded.
            // The assignment can raise the combo's SelectionChanged handlers.
            combo.SelectedIndex = curSel;
        }


        /// <summary>
        /// Returns value unchanged; comboName has no effect on the result.
        /// </summary>
        public static int ComboSelectedIndexToValue(string comboName, int value)
        {
            return value;
        }

        /// <summary>
        /// Same pass-through as above in the other direction; comboName is not used.
        /// </summary>
        public static int ValueToComboSelectedIndex(string comboName, int value)
        {
            return value;
        }

        /// <summary>
        /// Index 1 ("Fractional-N(2)") becomes 2. Any other index, including 0 for Integer-N, is
        /// returned as it is.
        /// </summary>
        public static int ComboSpllConModeSelectedIndexToValue(int value)
        {
            int retVal = value;

            if (value == 1)
                retVal = 2;

            return retVal;
        }
        /// <summary>
        /// Reverses the mapping above: value 2 selects index 1 and 0 selects index 0. comboName is
        /// not used, and any other value, 1 included, comes back as the same index.
        /// </summary>
        public static int ValueToComboSpllConModeSelectedIndex(string comboName, int value)
        {
            int retVal = value;
            if (value == 2)
                retVal = 1;
            return retVal;
        }
    }
}
