/*
 * Loads the WlanTxP assembly, finds its one type marked with ExportMeasurementFactoryAttribute,
 * creates that factory and builds the measurement on a single mode attribute and a marker
 * collection. The constructor runs in a fixed order: settings are created first, then joined after
 * the mode attribute into Attributes, then results, then traces over Attributes with the same
 * marker collection. The two tier methods pass the measurement's settings panel one shared
 * builder, a dictionary of the settings by tag and the collections dictionary.
 */
using NationalInstruments.InstrumentFramework.RFmx.Mode;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WlanTxP.Example
{
    /// <summary>
    /// The host's part: finds the exported factory in the plug-in, creates the measurement on the
    /// mode's attributes and joins its settings, results, trace and settings panel.
    /// </summary>
    public sealed class Host
    {
        public ExportMeasurementFactoryAttribute Export { get; }

        public IMeasurementFactory Factory { get; }

        public IMeasurement Measurement { get; }

        /// <summary>
        /// Only the measurement's own attributes. SettingsByTag is built from these, so the mode's
        /// AcquisitionLength tag is not in the panels' dictionary.
        /// </summary>
        public IEnumerable<IDriverAttribute> Settings { get; }

        /// <summary>
        /// The mode's attributes together with the measurement's settings.
        /// </summary>
        public IEnumerable<IDriverAttribute> Attributes { get; }

        /// <summary>
        /// ToList fixes the result objects, so the values Program writes into them are the ones
        /// that later enumerations see.
        /// </summary>
        public IEnumerable<IDriverAttribute> Results { get; }

        public IEnumerable<ITrace> Traces { get; }

        private readonly SettingsPanelBuilder panelBuilder = new SettingsPanelBuilder();
        /// <summary>
        /// Nothing in this class adds to it, so both tiers receive it empty.
        /// </summary>
        private readonly Dictionary<string, IRepeatedAttributesCollection> attributeCollections = new Dictionary<string, IRepeatedAttributesCollection>();

        public Host()
        {
            // Single throws InvalidOperationException when no type, or more than one type, carries
            // the attribute.
            var factoryType = Assembly.Load("WlanTxP").GetTypes()
                .Single(type => type.GetCustomAttribute<ExportMeasurementFactoryAttribute>() != null);
            Export = factoryType.GetCustomAttribute<ExportMeasurementFactoryAttribute>();
            // CreateInstance needs a public parameterless constructor on the factory type.
            Factory = (IMeasurementFactory)Activator.CreateInstance(factoryType);

            // The acquisition length defaults to 0.001 s. Its range starts at double.Epsilon, so
            // setting 0 or a negative length is refused, while any positive length is accepted.
            var modeAttributes = new[]
            {
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.SafelyDuringAcquisition,
                    0,
                    new Dictionary<string, int>(),
                    true,
                    false,
                    "Acquisition Length",
                    AttributeTag.AcquisitionLength.ToString(),
                    "Mode",
                    new DefaultStateChecker(),
                    0.001,
                    new DefaultMetricUnitsChecker(Units.Second),
                    new DefaultDoubleRangeChecker(double.Epsilon, double.PositiveInfinity),
                    new SecondsFormatter(),
                    true)
            };
            // The same marker collection is given to CreateMeasurement and to CreateTraces below.
            var markerCollection = new MarkerCollection();
            Measurement = Factory.CreateMeasurement(modeAttributes, markerCollection);
            Settings = Measurement.CreateAttributes().ToList();
            // The mode attribute comes first, so GetAttributeFromTag, which returns the first
            // match, finds it before any setting with the same tag.
            Attributes = modeAttributes.Concat(Settings).ToList();
            Results = Measurement.CreateResults().ToList();
            // Traces receive the mode attribute together with the settings, so they can read the
            // acquisition length.
            Traces = Measurement.CreateTraces(Attributes, Measurement.CreateResultCollections(), markerCollection).ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateTierOne() =>
            SettingsPanel.CreateTier1ViewModelAttributes(panelBuilder, SettingsByTag, attributeCollections);

        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwo() =>
            SettingsPanel.CreateTierTwoListItems(panelBuilder, SettingsByTag, attributeCollections);

        /// <summary>
        /// The cast throws InvalidCastException if the measurement's panel does not implement the
        /// multiple-measurements interface.
        /// </summary>
        private IMeasurementSettingsPanelMultipleMeasurements SettingsPanel =>
            (IMeasurementSettingsPanelMultipleMeasurements)Measurement.SettingsPanel;

        /// <summary>
        /// Rebuilt on each access over the same attribute objects, so values set earlier are shown.
        /// ToDictionary throws ArgumentException if two settings share a tag.
        /// </summary>
        private Dictionary<string, IDriverAttribute> SettingsByTag => Settings.ToDictionary(setting => setting.Tag);
    }
}
