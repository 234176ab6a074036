/*
 * Builds the seven configuration attributes of the transmit power measurement. Each one is
 * read-write, marked safe to update during acquisition, filed under the "Transmit Power" folder
 * and indexed by WLANSignal 0. Every call creates new attribute objects, so lists from separate
 * calls share nothing. Measurement, MeasurementTraces and SettingsPanel find these attributes by
 * their tag strings, not by their position in the list, so a tag change here must be matched in
 * those files.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal
{
    internal static class MeasurementAttributes
    {
        private const string MeasurementFolder = "Transmit Power";

        public static IEnumerable<IDriverAttribute> CreateMeasurementAttributes()
        {
            var attributes = new List<IDriverAttribute>();
            // The identifier comes from Measurement, so it matches the one MeasurementFactory
            // reports. Its tag is the one that Measurement and MeasurementTraces resolve, and that
            // the result and trace state checkers are given.
            attributes.Add(
                AttributeFactory.CreateMeasurementEnabledAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    Measurement.MeasurementEnabledAttributeIdentifier,
                    10489862,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    Measurement.MeasurementName,
                    AttributeTag.TransmitPowerMeasurementEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    false));

            // The default is 0.001 s and values are checked as seconds. The range runs from
            // double.Epsilon, the smallest positive double, to infinity, so any positive interval
            // passes while zero and negative values fall outside it. Measurement lists this tag
            // for data-capture configuration, and SettingsPanel shows it in tier 1.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489858,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    "Maximum Measurement Interval",
                    AttributeTag.TransmitPowerMaximumMeasurementInterval.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    0.001,
                    new DefaultMetricUnitsChecker(Units.Second),
                    new DefaultDoubleRangeChecker(double.Epsilon, double.PositiveInfinity),
                    new SecondsFormatter(),
                    true));

            // The argument after the state checker, which holds the default in the numeric
            // attributes, is true here.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489859,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    "Burst Detection Enabled",
                    AttributeTag.TransmitPowerBurstDetectionEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    true,
                    true));

            // The same slot is false here. SettingsPanel shows this attribute next to Averaging
            // Count in its Averaging group.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489860,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    "Averaging Enabled",
                    AttributeTag.TransmitPowerAveragingEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    false,
                    true));

            // The default is 10 and the range is 1 to int.MaxValue, so a count of zero or less
            // falls outside it.
            attributes.Add(
                AttributeFactory.CreateIntegerAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489861,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    "Averaging Count",
                    AttributeTag.TransmitPowerAveragingCount.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    10,
                    new DefaultMetricUnitsChecker(Units.None),
                    new DefaultIntegerRangeChecker(1, int.MaxValue),
                    true));

            // MeasurementTraces looks this tag up together with the enabled tag, both for the
            // trace state checker and for the attributes that decide whether the trace is
            // available.
            attributes.Add(
                AttributeFactory.CreateBooleanAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489862,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    "All Traces Enabled",
                    AttributeTag.TransmitPowerAllTracesEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    true,
                    true));

            // The default is 1 and the range is 1 to 10. SettingsPanel lists this tag in none of
            // its groups.
            attributes.Add(
                AttributeFactory.CreateIntegerAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489863,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0
                    },
                    true,
                    false,
                    "Num Analysis Threads",
                    AttributeTag.TransmitPowerNumAnalysisThreads.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    1,
                    new DefaultMetricUnitsChecker(Units.None),
                    new DefaultIntegerRangeChecker(1, 10),
                    true));

            // Entries are returned in creation order, with the enabled attribute first.
            return attributes;
        }
    }
}
