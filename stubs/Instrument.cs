// Stands in for the instrument and its driver, which are not rebuilt here: the power record of
// the last acquisition, and the trace and results taken from it.
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    public static class StaticModeOperations
    {
        /// <summary>
        /// The acquired power, in dBm a sample; empty when nothing was acquired.
        /// </summary>
        public static float[] Record { get; set; } = Array.Empty<float>();

        public static float[] FetchTxPAnalogWaveform() => Record;

        /// <summary>
        /// The result of the given tag over the record: the mean of the samples' linear power,
        /// given back in dBm, or the largest sample; NaN when nothing was acquired.
        /// </summary>
        public static double FetchResult(string tag)
        {
            if (Record.Length == 0)
            {
                return double.NaN;
            }
            return Enum.Parse<AttributeTag>(tag) switch
            {
                AttributeTag.TransmitPowerAveragePowerMean => 10 * Math.Log10(Record.Average(sample => Math.Pow(10, sample / 10.0))),
                AttributeTag.TransmitPowerPeakPowerMaximum => Record.Max(),
                _ => throw new ArgumentException($"{tag} is no result of the instrument.", nameof(tag)),
            };
        }
    }

    public static class TraceFactory
    {
        /// <summary>
        /// The marker collection, the index and the lexicon key are taken and not acted on.
        /// </summary>
        public static ITrace CreateTxPTrace(IDriverAttribute waveformAttribute, IDriverAttribute acquisitionLengthAttribute,
            IEnumerable<IDriverAttribute> availabilityAttributes, bool isSpectrum, IMarkerCollection markerCollection, int index,
            string label, string lexiconKey)
        {
            return new Trace((WaveformAttribute)waveformAttribute, acquisitionLengthAttribute, availabilityAttributes, label);
        }

        private sealed class Trace : ITrace
        {
            private readonly WaveformAttribute waveformAttribute;
            private readonly IDriverAttribute acquisitionLengthAttribute;
            private readonly IEnumerable<IDriverAttribute> availabilityAttributes;

            public Trace(WaveformAttribute waveformAttribute, IDriverAttribute acquisitionLengthAttribute,
                IEnumerable<IDriverAttribute> availabilityAttributes, string label)
            {
                this.waveformAttribute = waveformAttribute;
                this.acquisitionLengthAttribute = acquisitionLengthAttribute;
                this.availabilityAttributes = availabilityAttributes;
                Label = label;
            }

            public string Label { get; }

            public bool IsAvailable => waveformAttribute.IsAvailable(availabilityAttributes);

            /// <summary>
            /// The fetched record, its samples spread evenly from time 0 over the acquisition length.
            /// </summary>
            public IReadOnlyList<(double Time, double Value)> Points
            {
                get
                {
                    var record = waveformAttribute.Fetch();
                    var sampleInterval = (double)acquisitionLengthAttribute.Value / record.Length;
                    return record.Select((sample, index) => (index * sampleInterval, (double)sample)).ToArray();
                }
            }
        }
    }
}
