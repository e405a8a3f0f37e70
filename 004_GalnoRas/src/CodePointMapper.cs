/// <summary>
/// Walks a string code point by code point and records each one in a font renderer cache created at
/// construction, so the cache holds an index for every character and for the component glyphs
/// listed for it. The Thai and Lao "am" vowels have their two parts mapped first, and then the
/// combined code point itself. When mapping toward Unicode, code points up to U+FFFF go through
/// bracket mirroring before lookup. GetTable hands back the filled cache.
/// </summary>
internal sealed class CodePointMapper
{
    private const int ThaiSaraAm = 0x0E33;
    private const int ThaiNikhahit = 0x0E4D;
    private const int ThaiSaraAa = 0x0E32;
    private const int LaoAm = 0x0EB3;
    private const int LaoNiggahita = 0x0ECD;
    private const int LaoAa = 0x0EB2;

    private static readonly SortedValueList<int[]> components;

    private readonly FontCacheBase table;

    public CodePointMapper(FontDescriptor2 font)
    {
        table = font.CreateRenderer(false, false, true);
    }

    public void MapString(string text, bool isToUnicode)
    {
        CodePointEnumerator enumerator = new CodePointEnumerator(text);
        while (enumerator.MoveNext())
        {
            this.MapCodePoint(enumerator.Current, isToUnicode);
        }
    }

    public FontCacheBase GetTable()
    {
        return this.table;
    }

    private void MapCodePoint(int character, bool isToUnicode)
    {
        // Neither branch returns, so the combined character is still mapped after its parts.
        // Example: U+0E33 maps U+0E4D, then U+0E32, then U+0E33 itself.
        if (character == ThaiSaraAm)
        {
            this.MapCodePoint(ThaiNikhahit, isToUnicode);
            this.MapCodePoint(ThaiSaraAa, isToUnicode);
        }
        else if (character == LaoAm)
        {
            this.MapCodePoint(LaoNiggahita, isToUnicode);
            this.MapCodePoint(LaoAa, isToUnicode);
        }

        // Values above char.MaxValue, such as U+1F600, cannot be cast to char, so they skip
        // mirroring and are mapped unchanged.
        int mapped = (isToUnicode && character <= char.MaxValue) ? BracketMirror.GetMirrorBracket((char)character) : character;

        this.MapGlyph(mapped);
    }

    private void MapGlyph(int glyph)
    {
        // The index obtained for the base glyph becomes the mapping target for each of its
        // components.
        int unicode = table.GetCachedIndex(glyph);

        int[] glyphs = GetComponents(glyph);

        if (glyphs != null)
        {
            foreach (int g2 in glyphs)
            {
                this.RegisterGlyph(g2, unicode);
            }
        }
    }

    private void RegisterGlyph(int glyph, int unicode)
    {
        // A component already in the glyph map is only looked up, so its existing mapping stays. A
        // new component is pointed at the base glyph's index.
        if (table.GetContext().GetGlyphMap().ContainsKey(glyph))
        {
            this.table.GetCachedIndex(glyph);
        }
        else
        {
            table.SetMapping(glyph, unicode);
        }
    }

    /// <summary>
    /// A null result means the glyph has no components, and MapGlyph then records nothing beyond
    /// the base glyph.
    /// </summary>
    private static int[] GetComponents(int glyph)
    {
        return components[glyph];
    }
}
