/*
 * Adds nothing to BaseMeasurementResultsFormatter; all formatting comes from the base class.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal
{
    internal class MeasurementResultsFormatter : BaseMeasurementResultsFormatter
    {
        public MeasurementResultsFormatter()
        {
        }
    }
}
