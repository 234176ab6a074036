/*
 * Builds the two read-only results of the transmit power measurement, the average power mean and
 * the peak power maximum. Both are doubles in dBm, indexed by signal, result, segment and chain,
 * all at 0. Each result is given a MeasurementResultStateChecker built from the
 * measurement-enabled tag, so its state is tied to that setting. A new list is built on every
 * call, and Measurement picks Average Power Mean from it as the primary result.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal
{
    internal sealed class MeasurementResults
    {
        private static readonly string MeasurementFolder = "Transmit Power";

        private static readonly string MeasurementEnabledTag = AttributeTag.TransmitPowerMeasurementEnabled.ToString();

        public static IEnumerable<IDriverAttribute> CreateMeasurementResults()
        {
            var results = new List<IDriverAttribute>();
            // The default is NaN rather than a power value. The range is open at both ends because
            // a level in dBm can be any sign, and LogUnitsFormatter handles the log-scale display.
            results.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489865,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0,
                        ["WLANResult"] = 0,
                        ["WLANSegmentResult"] = 0,
                        ["WLANChainResult"] = 0
                    },
                    true,
                    true,
                    "Average Power Mean",
                    AttributeTag.TransmitPowerAveragePowerMean.ToString(),
                    MeasurementFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN,
                    new DefaultMetricUnitsChecker(Units.DecibelMilliWatts),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter(),
                    true));
            // Set up the same way as the average power mean; only the identifier, name and tag
            // differ.
            results.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.SafelyDuringAcquisition,
                    10489873,
                    new Dictionary<string, int>
                    {
                        ["WLANSignal"] = 0,
                        ["WLANResult"] = 0,
                        ["WLANSegmentResult"] = 0,
                        ["WLANChainResult"] = 0
                    },
                    true,
                    true,
                    "Peak Power Maximum",
                    AttributeTag.TransmitPowerPeakPowerMaximum.ToString(),
                    MeasurementFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN,
                    new DefaultMetricUnitsChecker(Units.DecibelMilliWatts),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter(),
                    true));

            // Measurement finds entries in this list by tag, so their order does not matter there.
            return results;
        }
    }
}
