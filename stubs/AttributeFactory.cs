// Stands in for the host framework's attribute factory, checkers and formatters; the host program
// is not rebuilt here.
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// The attributes keep what their callers give them; access, update behavior, indexes, folder
    /// and the flags are taken and not acted on.
    /// </summary>
    public static class AttributeFactory
    {
        public static IDriverAttribute CreateMeasurementEnabledAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier,
            int tracesEnabledIdentifier, Dictionary<string, int> indexes, bool isVisible, bool isResult, string name, string tag, string folder,
            IStateChecker stateChecker, bool defaultValue)
        {
            return new DriverAttribute<bool>(identifier, name, tag, stateChecker, defaultValue, Units.None, null, null);
        }

        public static IDriverAttribute CreateBooleanAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier,
            Dictionary<string, int> indexes, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker,
            bool defaultValue, bool isSaved)
        {
            return new DriverAttribute<bool>(identifier, name, tag, stateChecker, defaultValue, Units.None, null, null);
        }

        public static IDriverAttribute CreateBooleanEnumAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier,
            Dictionary<string, int> indexes, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker,
            bool defaultValue, bool isSaved)
        {
            return new DriverAttribute<bool>(identifier, name, tag, stateChecker, defaultValue, Units.None, null, null);
        }

        public static IDriverAttribute CreateIntegerAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier,
            Dictionary<string, int> indexes, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker,
            int defaultValue, DefaultMetricUnitsChecker unitsChecker, IRangeChecker<int> rangeChecker, bool isSaved)
        {
            return new DriverAttribute<int>(identifier, name, tag, stateChecker, defaultValue, unitsChecker.Units, rangeChecker, null);
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier,
            Dictionary<string, int> indexes, bool isVisible, bool isResult, string name, string tag, string folder, IStateChecker stateChecker,
            double defaultValue, DefaultMetricUnitsChecker unitsChecker, IRangeChecker<double> rangeChecker, IValueFormatter formatter, bool isSaved)
        {
            return new DriverAttribute<double>(identifier, name, tag, stateChecker, defaultValue, unitsChecker.Units, rangeChecker, formatter);
        }

        public static IDriverAttribute CreateFloatWaveformAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int identifier,
            Dictionary<string, int> indexes, bool isVisible, string name, string tag, string folder, IStateChecker stateChecker,
            Func<float[]> fetch, DefaultMetricUnitsChecker unitsChecker, Units timeUnits, double defaultValue)
        {
            return new WaveformAttribute(identifier, name, tag, stateChecker, defaultValue, unitsChecker.Units, fetch);
        }
    }

    public class DriverAttribute<T> : IDriverAttribute
    {
        private readonly IStateChecker stateChecker;
        private readonly IRangeChecker<T> rangeChecker;
        private readonly IValueFormatter formatter;
        private T value;

        public DriverAttribute(int identifier, string name, string tag, IStateChecker stateChecker, T defaultValue, Units units,
            IRangeChecker<T> rangeChecker, IValueFormatter formatter)
        {
            Identifier = identifier;
            Name = name;
            Tag = tag;
            Units = units;
            this.stateChecker = stateChecker;
            this.rangeChecker = rangeChecker;
            this.formatter = formatter;
            value = defaultValue;
        }

        public int Identifier { get; }

        public string Name { get; }

        public string Tag { get; }

        public Units Units { get; }

        public object Value
        {
            get => value;
            set
            {
                var newValue = (T)value;
                if (rangeChecker != null && !rangeChecker.IsInRange(newValue))
                {
                    throw new ArgumentOutOfRangeException(null, $"{Name}: {value} is out of range.");
                }
                this.value = newValue;
            }
        }

        public string FormattedValue => formatter != null
            ? formatter.Format(Convert.ToDouble(value), Units)
            : Convert.ToString(value, CultureInfo.InvariantCulture);

        public bool IsAvailable(IEnumerable<IDriverAttribute> attributes) => stateChecker.IsAvailable(attributes);
    }

    public sealed class WaveformAttribute : DriverAttribute<double>
    {
        public WaveformAttribute(int identifier, string name, string tag, IStateChecker stateChecker, double defaultValue, Units units,
            Func<float[]> fetch)
            : base(identifier, name, tag, stateChecker, defaultValue, units, null, null)
        {
            Fetch = fetch;
        }

        public Func<float[]> Fetch { get; }
    }

    public sealed class DefaultStateChecker : IStateChecker
    {
        public bool IsAvailable(IEnumerable<IDriverAttribute> attributes) => true;
    }

    /// <summary>
    /// Available while every attribute of the given tags is true.
    /// </summary>
    public class MeasurementResultStateChecker : IStateChecker
    {
        private readonly string[] enabledTags;

        public MeasurementResultStateChecker(params string[] enabledTags)
        {
            this.enabledTags = enabledTags;
        }

        public bool IsAvailable(IEnumerable<IDriverAttribute> attributes) =>
            enabledTags.All(tag => (bool)AttributeUtility.GetAttributeFromTag(attributes, tag).Value);
    }

    public sealed class MeasurementTraceStateChecker : MeasurementResultStateChecker
    {
        public MeasurementTraceStateChecker(string measurementEnabledTag, string traceEnabledTag)
            : base(measurementEnabledTag, traceEnabledTag)
        {
        }
    }

    public sealed class DefaultMetricUnitsChecker
    {
        public DefaultMetricUnitsChecker(Units units)
        {
            Units = units;
        }

        public Units Units { get; }
    }

    public interface IRangeChecker<T>
    {
        bool IsInRange(T value);
    }

    /// <summary>
    /// Minimum and maximum are inclusive; NaN is no value and so not out of range.
    /// </summary>
    public class DefaultRangeChecker<T> : IRangeChecker<T> where T : INumber<T>
    {
        private readonly T minimum;
        private readonly T maximum;

        public DefaultRangeChecker(T minimum, T maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        public bool IsInRange(T value) => !(value < minimum || value > maximum);
    }

    public sealed class DefaultDoubleRangeChecker : DefaultRangeChecker<double>
    {
        public DefaultDoubleRangeChecker(double minimum, double maximum)
            : base(minimum, maximum)
        {
        }
    }

    public sealed class DefaultIntegerRangeChecker : DefaultRangeChecker<int>
    {
        public DefaultIntegerRangeChecker(int minimum, int maximum)
            : base(minimum, maximum)
        {
        }
    }

    public interface IValueFormatter
    {
        string Format(double value, Units units);
    }

    public sealed class SecondsFormatter : IValueFormatter
    {
        public string Format(double value, Units units) => string.Format(CultureInfo.InvariantCulture, "{0} s", value);
    }

    /// <summary>
    /// Writes a logarithmic value, such as a power in dBm, with two decimals and its unit.
    /// </summary>
    public sealed class LogUnitsFormatter : IValueFormatter
    {
        public string Format(double value, Units units) =>
            string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}", value, units == Units.DecibelMilliWatts ? "dBm" : units.ToString());
    }
}
