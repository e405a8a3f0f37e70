internal sealed partial class StringSequence
{
    private sealed class Quoter
    {
        public static EntryConverterFunc<string, string> cachedQuote;
        public static readonly Quoter Instance = new Quoter();

        public Quoter()
        {
        }

        /// <summary>
        /// Wraps value between two copies of the StringTable delimiter that ParserBase.QuoteToken
        /// also uses. A null value gives just the two delimiters, since concatenation treats null
        /// as empty.
        /// </summary>
        internal string Quote(string value)
        {
            return StringTable.GetString(1522931961) + value + StringTable.GetString(1522931961);
        }
    }
}
