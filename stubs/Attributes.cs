// Stands in for the host framework's attribute types; the host program is not rebuilt here.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public enum AttributeTag
    {
        AcquisitionLength,
        TransmitPowerMeasurementEnabled,
        TransmitPowerMaximumMeasurementInterval,
        TransmitPowerBurstDetectionEnabled,
        TransmitPowerAveragingEnabled,
        TransmitPowerAveragingCount,
        TransmitPowerAllTracesEnabled,
        TransmitPowerNumAnalysisThreads,
        TransmitPowerAveragePowerMean,
        TransmitPowerPeakPowerMaximum,
        TransmitPowerTrace,
    }

    public enum AttributeAccess
    {
        ReadOnly,
        ReadWrite,
    }

    public enum UpdateBehavior
    {
        SafelyDuringAcquisition,
    }

    public enum Units
    {
        None,
        Second,
        DecibelMilliWatts,
    }

    public interface IDriverAttribute
    {
        int Identifier { get; }

        string Name { get; }

        string Tag { get; }

        Units Units { get; }

        /// <summary>
        /// Setting a value that the attribute's range checker refuses throws
        /// ArgumentOutOfRangeException and keeps the old value.
        /// </summary>
        object Value { get; set; }

        string FormattedValue { get; }

        bool IsAvailable(IEnumerable<IDriverAttribute> attributes);
    }

    public interface IStateChecker
    {
        bool IsAvailable(IEnumerable<IDriverAttribute> attributes);
    }

    public interface IRepeatedAttributesCollection
    {
    }

    public interface IMarkerCollection
    {
    }

    public sealed class MarkerCollection : IMarkerCollection
    {
    }

    public interface ITrace
    {
        string Label { get; }

        bool IsAvailable { get; }

        IReadOnlyList<(double Time, double Value)> Points { get; }
    }

    public static class AttributeUtility
    {
        /// <summary>
        /// Null when no attribute in the list has the tag.
        /// </summary>
        public static IDriverAttribute GetAttributeFromTag(IEnumerable<IDriverAttribute> attributes, string tag)
        {
            return attributes.FirstOrDefault(attribute => attribute.Tag == tag);
        }
    }
}
