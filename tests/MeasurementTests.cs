/*
 * Checks, through one Host, that the exported transmit power measurement loads under its names and
 * that its settings start at their defaults and refuse out-of-range values. It also checks that
 * results and the single trace become available only once enabled, and that the settings panel
 * lays out its two tiers. Each test changes state only through the Host's attributes or the static
 * record, then reads back what the measurement reports.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using System.Linq;
using WlanTxP.Example;
using Xunit;

namespace WlanTxP.Tests
{
    /// <summary>
    /// One class, so that the tests that give the instrument a record don't run side by side.
    /// </summary>
    public class MeasurementTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts from a fresh Host
        /// with default settings, and enabling the measurement in one test does not carry into
        /// another.
        /// </summary>
        private readonly Host host = new Host();

        /// <summary>
        /// Attributes are looked up by the enum member's name as a string, so a tag must match its
        /// enum name exactly.
        /// </summary>
        private IDriverAttribute Attribute(AttributeTag tag) => AttributeUtility.GetAttributeFromTag(host.Attributes, tag.ToString());

        [Fact]
        public void HostLoadsTheExportedTransmitPowerMeasurement()
        {
            Assert.Equal(("Transmit Power", "Wlan"), (host.Export.MeasurementName, host.Export.ModeName));
            Assert.Equal(("Transmit Power", "TXP"), (host.Measurement.Name, host.Measurement.ShortName));
            Assert.True(host.Measurement.SupportsCompositeMeasurement);
        }

        [Fact]
        public void SettingsStartAtTheirDefaults()
        {
            var expected = new (AttributeTag, object)[]
            {
                (AttributeTag.TransmitPowerMeasurementEnabled, false),
                (AttributeTag.TransmitPowerMaximumMeasurementInterval, 0.001),
                (AttributeTag.TransmitPowerBurstDetectionEnabled, true),
                (AttributeTag.TransmitPowerAveragingEnabled, false),
                (AttributeTag.TransmitPowerAveragingCount, 10),
                (AttributeTag.TransmitPowerAllTracesEnabled, true),
                (AttributeTag.TransmitPowerNumAnalysisThreads, 1),
            };
            // The comparison is ordered, so the settings must appear in exactly this sequence, and
            // a tag that is not an AttributeTag member makes Enum.Parse throw.
            Assert.Equal(expected, host.Settings.Select(setting => (Enum.Parse<AttributeTag>(setting.Tag), setting.Value)));

            var enabled = host.Measurement.MeasurementEnabledAttribute;
            // Assert.Same requires one shared object, so setting the measurement's enabled
            // attribute is seen through host.Attributes too, which later tests rely on.
            Assert.Same(Attribute(AttributeTag.TransmitPowerMeasurementEnabled), enabled);
            Assert.Equal(host.Factory.MeasurementEnabledAttributeIdentifier, enabled.Identifier);
            Assert.Equal(new[] { "TransmitPowerMaximumMeasurementInterval" }, host.Measurement.GetDataCaptureConfigurationAttributesTag());
        }

        [Fact]
        public void SettingsRefuseValuesOutOfTheirRanges()
        {
            // Each case pairs a value just outside the range with one just inside it: an interval
            // of 0.0 against 0.002, an averaging count of 0 against 1, and 11 analysis threads
            // against 10.
            var cases = new (AttributeTag, object Refused, object Taken)[]
            {
                (AttributeTag.TransmitPowerMaximumMeasurementInterval, 0.0, 0.002),
                (AttributeTag.TransmitPowerAveragingCount, 0, 1),
                (AttributeTag.TransmitPowerNumAnalysisThreads, 11, 10),
            };
            foreach (var (tag, refused, taken) in cases)
            {
                var setting = Attribute(tag);
                var before = setting.Value;
                Assert.Throws<ArgumentOutOfRangeException>(() => setting.Value = refused);
                // A refused assignment must leave the prior value, so the averaging count stays at
                // its default of 10.
                Assert.Equal(before, setting.Value);
                setting.Value = taken;
                Assert.Equal(taken, setting.Value);
            }
        }

        [Fact]
        public void ResultsAreInDbmAndAvailableOnlyWhileTheMeasurementIsEnabled()
        {
            var mean = AttributeUtility.GetAttributeFromTag(host.Results, AttributeTag.TransmitPowerAveragePowerMean.ToString());
            Assert.Equal(new[] { mean }, host.Measurement.PrimaryResultsAttributes);
            Assert.Equal(new[] { "Average Power Mean", "Peak Power Maximum" }, host.Results.Select(result => result.Name));
            Assert.All(host.Results, result =>
            {
                // Results start as NaN, which compares equal to itself through Equals.
                Assert.Equal(double.NaN, result.Value);
                Assert.False(result.IsAvailable(host.Attributes));
            });

            host.Measurement.MeasurementEnabledAttribute.Value = true;
            Assert.All(host.Results, result => Assert.True(result.IsAvailable(host.Attributes)));
            mean.Value = -3.0;
            // The formatter shows two decimals and the dBm unit, so -3.0 becomes "-3.00 dBm".
            Assert.Equal("-3.00 dBm", host.Measurement.CreateResultsFormatter().Format(mean));
        }

        [Fact]
        public void TraceShowsTheRecordOverTheAcquisitionLength()
        {
            // The record is static and shared, and its three samples become the trace points.
            StaticModeOperations.Record = new[] { -12.5f, -3f, -20f };
            Attribute(AttributeTag.AcquisitionLength).Value = 0.003;

            var trace = Assert.Single(host.Traces);
            Assert.Equal(host.Traces, host.Measurement.DefaultVisibleTraces);
            // The three samples spread evenly over 0.003 s, one every 0.001 s. Rounding to 12
            // places absorbs floating error in times such as 2 × 0.001.
            Assert.Equal(new[] { (0.0, -12.5), (0.001, -3.0), (0.002, -20.0) }, trace.Points.Select(point => (Math.Round(point.Time, 12), point.Value)));
        }

        [Fact]
        public void TraceIsAvailableOnlyWhileTheMeasurementAndAllTracesAreEnabled()
        {
            var trace = Assert.Single(host.Traces);
            Assert.False(trace.IsAvailable);

            host.Measurement.MeasurementEnabledAttribute.Value = true;
            Assert.True(trace.IsAvailable);

            // Turning off all traces hides the trace even while the measurement stays enabled.
            Attribute(AttributeTag.TransmitPowerAllTracesEnabled).Value = false;
            Assert.False(trace.IsAvailable);
        }

        [Fact]
        public void SettingsPanelShowsTierOneAndTheGroupedTierTwo()
        {
            var tierOne = Assert.Single(host.CreateTierOne());
            // Tier one holds only the maximum measurement interval, on row 0.
            Assert.Equal(("Maximum Measurement Interval", 0), (tierOne.Attribute.Name, tierOne.Row));

            var item = Assert.Single(host.CreateTierTwo());
            Assert.Equal(("TXP", "Transmit Power"), (item.ShortName, item.Name));
            var expected = new[]
            {
                ("", AttributeTag.TransmitPowerMaximumMeasurementInterval),
                ("", AttributeTag.TransmitPowerBurstDetectionEnabled),
                ("Averaging", AttributeTag.TransmitPowerAveragingEnabled),
                ("Averaging", AttributeTag.TransmitPowerAveragingCount),
                ("Advanced", AttributeTag.TransmitPowerAllTracesEnabled),
            };
            // An empty group means the setting sits outside any group, and NumAnalysisThreads is
            // left out of tier two.
            Assert.Equal(expected, item.Open().Select(viewModel => (viewModel.Group, Enum.Parse<AttributeTag>(viewModel.Attribute.Tag))));
        }
    }
}
