/*
 * Describes the WLAN transmit power measurement to the host framework, building its configuration
 * attributes, results, traces, results formatter and settings panel through the sibling static
 * helpers. Several properties only return fields that the Create methods fill in.
 * CreateAttributes, CreateResults and CreateTraces must therefore run before
 * MeasurementEnabledAttribute, PrimaryResultsAttributes and DefaultVisibleTraces are read, and
 * until then those properties return null.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal
{
    internal class Measurement : BaseMeasurement
    {
        public static string MeasurementName => Strings.TransmitPower;

        /// <summary>
        /// MeasurementAttributes passes this value as the identifier of the enabled attribute, and
        /// MeasurementFactory exposes it without creating a measurement.
        /// </summary>
        public static int MeasurementEnabledAttributeIdentifier => 10489856;

        public override string Name => MeasurementName;

        public override string ShortName => Strings.TXP;

        public override bool SupportsCompositeMeasurement => true;
        public override IDriverAttribute MeasurementEnabledAttribute => measurementEnabledAttribute;

        public override IMeasurementSettingsPanel SettingsPanel => settingsPanel;

        public override IEnumerable<ITrace> DefaultVisibleTraces => defaultVisibleTraces;

        public override IEnumerable<IDriverAttribute> PrimaryResultsAttributes => primaryResultsAttributes;

        private readonly string measurementEnabledTag = AttributeTag.TransmitPowerMeasurementEnabled.ToString();

        private readonly IMeasurementSettingsPanel settingsPanel;
        /// <summary>
        /// Set by CreateAttributes to the entry in its new list whose tag is measurementEnabledTag.
        /// </summary>
        private IDriverAttribute measurementEnabledAttribute;

        private IEnumerable<ITrace> defaultVisibleTraces;
        /// <summary>
        /// Tags of the results shown as primary; CreateResults resolves each one to the matching
        /// attribute in its result list.
        /// </summary>
        private readonly IEnumerable<string> primaryResultsTags = new List<string>
        {
            AttributeTag.TransmitPowerAveragePowerMean.ToString()
        };
        private IEnumerable<IDriverAttribute> primaryResultsAttributes;

        /// <summary>
        /// Returned as strings by GetDataCaptureConfigurationAttributesTag.
        /// </summary>
        private static readonly AttributeTag[] AttributesForDataCaptureConfiguration =
        {
            AttributeTag.TransmitPowerMaximumMeasurementInterval
        };
        
        public Measurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection)
            : base(modeAttributes, modeMarkerCollection)
        {
            // The settings panel is the only member built here; the attribute, result and trace
            // fields wait for their Create calls.
            settingsPanel = new SettingsPanel();
        }

        public override IEnumerable<IDriverAttribute> CreateAttributes()
        {
            var attributes = MeasurementAttributes.CreateMeasurementAttributes();
            // Each call builds new attribute objects and repoints the field, so the property
            // always refers to the list from the most recent call.
            measurementEnabledAttribute = AttributeUtility.GetAttributeFromTag(attributes, measurementEnabledTag);
            return attributes;
        }
        public override IEnumerable<string> GetDataCaptureConfigurationAttributesTag()
        {
            return AttributesForDataCaptureConfiguration.Select(x=> x.ToString());
        }
        

        public override IEnumerable<IDriverAttribute> CreateResults()
        {
            var results = MeasurementResults.CreateMeasurementResults();
            // ToArray runs the lookup once, so the property holds attributes from this result list
            // instead of re-running the query later.
            primaryResultsAttributes = primaryResultsTags.Select(resultsTag =>
                AttributeUtility.GetAttributeFromTag(results, resultsTag)).ToArray();
            return results;
        }

        public override IMeasurementResultsFormatter CreateResultsFormatter()
        {
            return new MeasurementResultsFormatter();
        }

        public override IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections()
        {
            // Configuration and results are plain attribute lists, so no repeated collections are
            // returned.
            return Enumerable.Empty<IRepeatedAttributesCollection>();
        }

        public override IEnumerable<IRepeatedAttributesCollection> CreateResultCollections()
        {
            return Enumerable.Empty<IRepeatedAttributesCollection>();
        }

        public override IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection)
        {
            var result = MeasurementTraces.CreateMeasurementTraces(modeAttributes, measurementResultCollections, markerCollection);
            // Every trace created is visible by default; the same list is stored and returned.
            defaultVisibleTraces = result;
            return result;
        }
    }
}
