/*
 * Lays out the transmit power settings in two tiers. Tier 1 shows only the maximum measurement
 * interval. Tier 2 is one list item, labelled with the TXP short name and the measurement name.
 * Its attributes come from three groups: an unnamed group with the interval and burst detection,
 * Averaging with the enabled flag and count, and Advanced with all traces enabled. Tags are turned
 * into strings because the builders look attributes up in attributeDictionary by string key. The
 * collection dictionaries go unused, since the measurement has no repeated collections.
 */
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.Wlan.TxP.Internal
{
    internal class SettingsPanel : IMeasurementSettingsPanelMultipleMeasurements

    {
        private const string AveragingTier2GroupLabel = "Averaging";
        private const string AdvancedGroup = "Advanced";

        /// <summary>
        /// A jagged array of rows of columns; here there is one row holding one tag.
        /// </summary>
        private static readonly AttributeTag[][] Tier1Tags =
        {
            new[] {AttributeTag.TransmitPowerMaximumMeasurementInterval},
        };

        private static readonly AttributeTag[] Tier2AveragingTags =
        {
            AttributeTag.TransmitPowerAveragingEnabled,
            AttributeTag.TransmitPowerAveragingCount,
        };

        private static readonly AttributeTag[] Tier2TagsWithNoGroupName =
        {
            AttributeTag.TransmitPowerMaximumMeasurementInterval,
            AttributeTag.TransmitPowerBurstDetectionEnabled,
        };

        private static readonly AttributeTag[] Tier2AdvancedTags =
        {
            AttributeTag.TransmitPowerAllTracesEnabled,
        };

        /// <summary>
        /// The string.Empty key holds the tags with no group name, while the other two keys are
        /// group labels.
        /// </summary>
        private static readonly Dictionary<string, IList<string>> Tier2TagsByGroup =
            new Dictionary<string, IList<string>>
            {
                [string.Empty]        = Tier2TagsWithNoGroupName.Select(x => x.ToString()).ToList(),
                [AveragingTier2GroupLabel] = Tier2AveragingTags.Select(x => x.ToString()).ToList(),
                [AdvancedGroup]       = Tier2AdvancedTags.Select(x => x.ToString()).ToList(),
            };

        public IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            return tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(Tier1Tags.Select(row => row.Select(column => column.ToString())),
                attributeDictionary);
        }

        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(
            ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary,
            Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // The delegate only runs when called. Because it captures attributeDictionary by
            // reference, it reads whatever the dictionary holds at that time, not at panel
            // creation.
            ViewModelAttributeListCreatorDelegate onCreateViewModelAttrList =
                () =>
                {
                    var viewModelAttributes = new List<IViewModelAttribute>();
                    viewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary, Tier2TagsByGroup));
                    return viewModelAttributes;
                };

            // The whole measurement is a single tier-2 item.
            return new[] { InstrumentPanelsTierTwoListItemFactory.CreateInstrumentPanelsTierTwoListItem(Strings.TXP, Measurement.MeasurementName, onCreateViewModelAttrList) };
        }
    }
}
