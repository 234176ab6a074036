// Stands in for the host framework's settings panel types, with the host's panel builders; the
// host program is not rebuilt here.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    public interface IMeasurementSettingsPanel
    {
    }

    public interface IMeasurementSettingsPanelMultipleMeasurements : IMeasurementSettingsPanel
    {
        IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);

        IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);
    }

    public interface ITierOneSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rowsOfTags,
            Dictionary<string, IDriverAttribute> attributeDictionary);
    }

    public interface ITierTwoSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary,
            Dictionary<string, IList<string>> tagsByGroup);
    }

    /// <summary>
    /// A setting as a panel shows it: its row in tier one, or its group in tier two ("" for none)
    /// and its row within that group.
    /// </summary>
    public interface IViewModelAttribute
    {
        IDriverAttribute Attribute { get; }

        int Row { get; }

        string Group { get; }
    }

    public interface IInstrumentPanelsTierTwoListItem
    {
        string ShortName { get; }

        string Name { get; }

        /// <summary>
        /// Creates the item's list of settings.
        /// </summary>
        IEnumerable<IViewModelAttribute> Open();
    }

    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();

    public static class InstrumentPanelsTierTwoListItemFactory
    {
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string shortName, string name,
            ViewModelAttributeListCreatorDelegate onCreateViewModelAttributeList)
        {
            return new TierTwoListItem(shortName, name, onCreateViewModelAttributeList);
        }

        private sealed class TierTwoListItem : IInstrumentPanelsTierTwoListItem
        {
            private readonly ViewModelAttributeListCreatorDelegate onCreateViewModelAttributeList;

            public TierTwoListItem(string shortName, string name, ViewModelAttributeListCreatorDelegate onCreateViewModelAttributeList)
            {
                ShortName = shortName;
                Name = name;
                this.onCreateViewModelAttributeList = onCreateViewModelAttributeList;
            }

            public string ShortName { get; }

            public string Name { get; }

            public IEnumerable<IViewModelAttribute> Open() => onCreateViewModelAttributeList();
        }
    }

    /// <summary>
    /// The host's builder of both tiers: each tag's setting is looked up in the attribute dictionary.
    /// </summary>
    public sealed class SettingsPanelBuilder : ITierOneSettingsPanelBuilder, ITierTwoSettingsPanelBuilder
    {
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rowsOfTags,
            Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            return rowsOfTags.SelectMany((tags, row) => tags.Select(tag => new ViewModelAttribute(attributeDictionary[tag], row, null))).ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary,
            Dictionary<string, IList<string>> tagsByGroup)
        {
            return tagsByGroup.SelectMany(group =>
                group.Value.Select((tag, row) => new ViewModelAttribute(attributeDictionary[tag], row, group.Key))).ToList();
        }

        private sealed class ViewModelAttribute : IViewModelAttribute
        {
            public ViewModelAttribute(IDriverAttribute attribute, int row, string group)
            {
                Attribute = attribute;
                Row = row;
                Group = group;
            }

            public IDriverAttribute Attribute { get; }

            public int Row { get; }

            public string Group { get; }
        }
    }
}
