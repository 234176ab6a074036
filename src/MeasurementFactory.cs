/*
 * Registered through ExportMeasurementFactory under "Transmit Power" for "Wlan". The factory
 * reports the name and enabled-attribute identifier from Measurement's static members without
 * creating a measurement. It builds a new Measurement on every CreateMeasurement call.
 */
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP
{
    [ExportMeasurementFactory("Transmit Power", "Wlan")]
    public sealed class MeasurementFactory : IMeasurementFactory
    {
        public string MeasurementName => Measurement.MeasurementName;


        public int MeasurementEnabledAttributeIdentifier => Measurement.MeasurementEnabledAttributeIdentifier;


        public IMeasurement CreateMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection)
        {
            return new Measurement(modeAttributes, modeMarkerCollection);
        }

    }
}
