/*
 * Builds the only trace of the transmit power measurement. It is a read-only float waveform in dBm
 * over seconds, read through StaticModeOperations.FetchTxPAnalogWaveform. The trace is paired with
 * the mode's acquisition length attribute and with two attributes that govern its availability.
 * The mode attributes passed in must therefore hold the acquisition length, measurement-enabled
 * and all-traces-enabled tags.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal
{
    internal sealed class MeasurementTraces
    {
        private static readonly string MeasurementTraceEnabledTag = AttributeTag.TransmitPowerAllTracesEnabled.ToString();
        private static readonly string MeasurementEnabledTag = AttributeTag.TransmitPowerMeasurementEnabled.ToString();

        public static IEnumerable<ITrace> CreateMeasurementTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection modeMarkerCollection)
        {
            // The list has a single entry, and Measurement keeps this same list as its default
            // visible traces.
            return new List<ITrace>
                   {
                       TraceFactory.CreateTxPTrace(CreateAnalogWaveformAttribute(),
                        AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.AcquisitionLength.ToString()),
                        CreateAttributesDeterminingTraceAvailability(modeAttributes), false, modeMarkerCollection,
                        -1,
                        Strings.TraceLabel,
                        ConfigurationLexicon.TXPTrace)
                   };
        }

        private static IDriverAttribute CreateAnalogWaveformAttribute()
        {
            // The checker is built from both the measurement-enabled and the all-traces-enabled
            // tag.
            var stateChecker = new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag);

            // Indexed by signal and result only, unlike the scalar results, which also carry
            // segment and chain indexes; the default value is NaN.
            return AttributeFactory.CreateFloatWaveformAttribute(
                AttributeAccess.ReadOnly,
                UpdateBehavior.SafelyDuringAcquisition,
                0,
                new Dictionary<string, int>
                {
                    ["WLANSignal"] = 0,
                    ["WLANResult"] = 0
                },
                true,
                "TxP Trace",
                AttributeTag.TransmitPowerTrace.ToString(),
                string.Empty,
                stateChecker,
                StaticModeOperations.FetchTxPAnalogWaveform,
                new DefaultMetricUnitsChecker(Units.DecibelMilliWatts),
                Units.Second,
                double.NaN);
        }

        private static IEnumerable<IDriverAttribute> CreateAttributesDeterminingTraceAvailability(IEnumerable<IDriverAttribute> modeAttributes)
        {
            // The attributes are looked up in the mode attributes, not in this measurement's own
            // list, and are returned enabled first, then all traces.
            return new List<IDriverAttribute>
                   {
                       AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementEnabledTag),
                       AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementTraceEnabledTag)
                   };
        }
        
    }
}
