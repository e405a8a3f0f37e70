/*
 * Maps a format name to one of two info providers and returns that provider's info items, or null
 * when the name matches neither.
 */
using System;
static class FormatFactory
{
    public static InfoItem[] CreateFormats(Glyph[] glyphs, string formatName)
    {
        InfoProviderBase provider = CreateProvider(glyphs, formatName);
        if (provider != null) 
        {
            return provider.GetInfoItems();
        }
        return null;
    }
    private static InfoProviderBase CreateProvider(Glyph[] glyphs, string formatName)
    {
        // The name is upper-cased before comparison, so a StringTable entry containing lower-case
        // letters could never match.
        string name = formatName.ToUpper();
        if (name == StringTable.Get(2013450696))
        {
            return new RecordInfoProvider(glyphs);
        }
        if (name == StringTable.Get(2013450684))
        {
            return new AlternateInfoProvider(glyphs);
        }
        return null;
    }
}
