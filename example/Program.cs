/*
 * Console driver that builds a Host, turns the measurement on and applies each command-line
 * argument in order. It then prints the settings, the results computed from the recorded power,
 * each trace with its points, and both settings-panel tiers. The culture is fixed before anything
 * is parsed. Enabling and the arguments must come before the results are fetched, so that values
 * and availability reflect them.
 */
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using System;
using System.Globalization;
using System.Linq;

namespace WlanTxP.Example
{
    /// <summary>
    /// Loads the plug-in as the host does and prints what it shows. Each argument is Tag=value for a
    /// setting or the mode's AcquisitionLength, or record=dBm,dBm,... for the acquired power.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Apply parses with Convert.ChangeType and float.Parse, which follow the current
            // culture. In a culture with a comma decimal, "AcquisitionLength=0.002" would fail,
            // and the comma would also clash with the comma that separates record samples.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var host = new Host();
            var measurement = host.Measurement;
            Console.WriteLine($"Export: {host.Export.MeasurementName} (mode {host.Export.ModeName})");
            Console.WriteLine($"Factory: {host.Factory.MeasurementName}, enabled attribute {host.Factory.MeasurementEnabledAttributeIdentifier}");
            Console.WriteLine($"Measurement: {measurement.Name} ({measurement.ShortName}), composite {measurement.SupportsCompositeMeasurement}");

            // As when a user picks the measurement.
            measurement.MeasurementEnabledAttribute.Value = true;
            // Arguments apply in order, so a later one for the same tag overrides an earlier one.
            // Each record argument replaces the whole record.
            foreach (var argument in args)
            {
                Apply(host, argument);
            }

            Console.WriteLine("Settings:");
            foreach (var setting in host.Settings)
            {
                Console.WriteLine($"  {setting.Name} [{setting.Tag}] = {setting.FormattedValue}");
            }
            Console.WriteLine($"Enabled attribute: {measurement.MeasurementEnabledAttribute.Tag}");
            Console.WriteLine($"Data capture: {string.Join(", ", measurement.GetDataCaptureConfigurationAttributesTag())}");

            var formatter = measurement.CreateResultsFormatter();
            Console.WriteLine("Results:");
            foreach (var result in host.Results)
            {
                // Each result's value is overwritten from the current record before it is
                // formatted. With an empty record the value is NaN.
                result.Value = StaticModeOperations.FetchResult(result.Tag);
                // Availability is judged against Host.Attributes, which holds the mode attribute
                // and the settings.
                var availability = result.IsAvailable(host.Attributes) ? "available" : "unavailable";
                // Contains uses default equality. For attribute classes that don't override
                // Equals, a result counts as primary only when this exact object is in
                // PrimaryResultsAttributes.
                var primary = measurement.PrimaryResultsAttributes.Contains(result) ? ", primary" : string.Empty;
                Console.WriteLine($"  {result.Name} = {formatter.Format(result)}, {availability}{primary}");
            }
            // Both collection lists are created again here only to be counted.
            Console.WriteLine($"Collections: {measurement.CreateAttributeCollections().Count()} of attributes, {measurement.CreateResultCollections().Count()} of results");

            foreach (var trace in host.Traces)
            {
                Console.WriteLine($"Trace: {trace.Label}, default visible {measurement.DefaultVisibleTraces.Contains(trace)}, available {trace.IsAvailable}");
                // Points are read only from an available trace. An unavailable trace prints its
                // header line and nothing else.
                foreach (var (time, power) in trace.IsAvailable ? trace.Points : [])
                {
                    Console.WriteLine($"  {time} s: {power} dBm");
                }
            }

            Console.WriteLine("Tier one:");
            // GroupBy keeps the order in which rows first appear. Tags [[A, B], [C]] give "row 0:
            // A, B" and then "row 1: C".
            foreach (var row in host.CreateTierOne().GroupBy(viewModel => viewModel.Row))
            {
                Console.WriteLine($"  row {row.Key}: {string.Join(", ", row.Select(viewModel => viewModel.Attribute.Name))}");
            }
            foreach (var item in host.CreateTierTwo())
            {
                Console.WriteLine($"Tier two: {item.ShortName} / {item.Name}");
                // Open builds the item's settings at this call. Groups print in the order they
                // first appear.
                foreach (var group in item.Open().GroupBy(viewModel => viewModel.Group))
                {
                    Console.WriteLine($"  [{group.Key}]");
                    foreach (var viewModel in group)
                    {
                        Console.WriteLine($"    {viewModel.Attribute.Name} = {viewModel.Attribute.FormattedValue}");
                    }
                }
            }
        }

        /// <summary>
        /// Reports a tag that the host doesn't hold, or a value that doesn't parse or is out of
        /// range, in one line, and goes on.
        /// </summary>
        private static void Apply(Host host, string argument)
        {
            // A limit of 2 keeps any further '=' in the value. For example, "record=-10,-12" gives
            // ["record", "-10,-12"], while "AcquisitionLength" with no '=' gives one part, and
            // reading parts[1] then throws IndexOutOfRangeException.
            var parts = argument.Split('=', 2);
            // Both the record path and the attribute path run inside this try. Only
            // FormatException, OverflowException, ArgumentOutOfRangeException and
            // IndexOutOfRangeException are reported and skipped; any other exception ends the
            // program.
            try
            {
                // The record key is checked first, so "record" is never looked up as a tag.
                if (parts[0] == "record")
                {
                    // The old record stays until every piece has parsed. For example, "-10,x"
                    // throws FormatException before the assignment, while "-10,-20" gives [-10,
                    // -20].
                    StaticModeOperations.Record = parts[1].Split(',').Select(float.Parse).ToArray();
                    return;
                }
                var attribute = AttributeUtility.GetAttributeFromTag(host.Attributes, parts[0]);
                if (attribute == null)
                {
                    Console.WriteLine($"{argument}: no setting {parts[0]}");
                    return;
                }
                // The text is converted to the type of the current value. AcquisitionLength holds
                // a double, so "0.002" becomes 0.002, and a bool setting accepts "true" or
                // "False". A refused range keeps the old value.
                attribute.Value = Convert.ChangeType(parts[1], attribute.Value.GetType());
            }
            catch (Exception exception) when (exception is FormatException or OverflowException or ArgumentOutOfRangeException or IndexOutOfRangeException)
            {
                Console.WriteLine($"{argument}: {exception.Message}");
            }
        }
    }
}
