/*
 * Keeps per-index font names, charsets and slot values, registering each font into a shared
 * FontInfoCollection and falling back to a default index when a lookup misses.
 */
using ZenbeMex.Fonts;

internal sealed class FontNameCache
{
    private int defaultIndex;
    private readonly FontInfoCollection fonts;
    private readonly IndexedList2<string> names = new IndexedList2<string>();
    private readonly IndexedList2<int> charsets = new IndexedList2<int>();
    private readonly IndexedList2<FontSlot2> flags = new IndexedList2<FontSlot2>();

    internal FontNameCache(FontInfoCollection fonts, int defaultIndex)
    {
        this.fonts = fonts;
        this.defaultIndex = defaultIndex;
    }

    internal void Register(int index, FontInfo font, FontSlot2 slot)
    {
        fonts.AddFont(font);
        names[index] = font.Name;
        charsets[index] = font.Charset;
        flags[index] = slot;
    }

    /// <summary>
    /// Falls back from index to defaultIndex to 0; if all are null a default font is registered
    /// under the requested index and its name returned, so later lookups of that index hit
    /// directly.
    /// </summary>
    internal string GetFontName(int index)
    {
        string result = names[index];
        if (result == null)
        {
            result = names[defaultIndex];
        }
        if (result == null)
        {
            result = names[0];
        }
        if (result == null)
        {
            Register(index, new FontInfo(FontProperties.CreateDefault()), default(FontSlot2));
            result = names[index];
        }
        return result;
    }

    internal FontSlot2 GetFontFlags(int index)
    {
        // The presence check, not the value, decides the fallback, so a stored default(FontSlot2)
        // is returned as is.
        FontSlot2 result = flags.GetValueOrDefault(index, default(FontSlot2));
        if (!flags.ContainsKey(index))
        {
            result = flags.GetValueOrDefault(defaultIndex, default(FontSlot2));
        }
        return result;
    }

    internal int GetCharset(int index)
    {
        // int.MinValue marks an index with no registered charset.
        return charsets.GetValueOrDefault(index, int.MinValue);
    }

    internal int GetDefaultIndex()
    {
        return defaultIndex;
    }

    internal void SetDefaultIndex(int index)
    {
        defaultIndex = index;
    }
}
