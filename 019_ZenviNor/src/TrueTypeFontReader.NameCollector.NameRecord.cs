internal sealed partial class TrueTypeFontReader
{
    private sealed partial class NameCollector
    {
        /// <summary>
        /// One candidate string from a font's name records, with the platform and English flag that
        /// SelectBest ranks it by.
        /// </summary>
        internal sealed class NameRecord
        {
            public string Text;

            public ushort PlatformId;

            /// <summary>
            /// Set from IsEnglishName; SelectBest prefers records with this flag.
            /// </summary>
            public bool IsEnglish;

            public NameRecord(string text, ushort platformId, bool isEnglish)
            {
                Text = text;
                PlatformId = platformId;
                IsEnglish = isEnglish;
            }
        }
    }
}
