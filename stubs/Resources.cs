// Stands in for the host framework's string resources; the host program is not rebuilt here.
namespace NationalInstruments.InstrumentFramework.RFSigAn.Resources
{
    public static class Strings
    {
        public static string TransmitPower => "Transmit Power";

        public static string TXP => "TXP";

        public static string TraceLabel => "Trace";
    }

    public static class ConfigurationLexicon
    {
        public static string TXPTrace => "TXPTrace";
    }
}
