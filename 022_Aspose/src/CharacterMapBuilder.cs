/*
 * Builds a character-to-glyph map for a font subset. Glyphs get new dense ids in the order they
 * are first requested, and TrueTypeFontProcessor later uses both sorted maps to write the font or
 * to compute a subset table. For alternate-format fonts, or in embedded-only mode, the constructor
 * fills the char map up front from the font's cmap instead.
 */
using System.Collections;
using System.IO;

/// <summary>
/// Maps characters to glyph indices of a font and writes the resulting font.
/// </summary>
internal sealed class CharacterMapBuilder
{
    private readonly FontInfo font;
    private bool isEmbedded;

    /// <summary>
    /// Maps Unicode chars to glyph ids; the lookup cache GetGlyphIndex consults first.
    /// </summary>
    private readonly SortedIntObjectList charToGlyph = new SortedIntObjectList();
    /// <summary>
    /// Maps the typeface's glyph value (the lookup's first value) to the new id assigned to it.
    /// </summary>
    private readonly SortedIntObjectList glyphMap = new SortedIntObjectList();

    public CharacterMapBuilder(FontInfo f1, bool EmbeddedOnly, bool IsEmbedded)
    {
        font = f1;
        isEmbedded = IsEmbedded;
        if (f1.UsesAltFormat() || EmbeddedOnly)
        {
            LoadEmbeddedMap();
        }
        else
        {
            // Seeds the maps with U+FFFF. Its glyph takes the next new id, which is 0 when the map
            // is empty, unless the lookup's second value is 0, in which case nothing is added.
            GetGlyphIndex('\uFFFF');
        }
    }

    public CharacterMapBuilder(FontInfo f1, bool EmbeddedOnly) : this(f1, EmbeddedOnly, false)
    {
    }

    #region METHODS

    public void MapGlyphIndex(int index)
    {
        glyphMap.Add(index, index);
    }

    public int GetGlyphIndex(char unicode)
    {
        object obj = charToGlyph[unicode];

        if (obj != null)
            return (int)obj;

        // char cannot be encoded in TrueType font, try to find a better alternative
        GlyphRecord rCharCode = font.GetTypeface().LookupChar(unicode);

        // A second value of 0 is kept only for U+0300..U+036F and U+0900..U+0954. Other chars
        // return -1 uncached, so every later call looks them up again.
        if (rCharCode.GetSecondValue() == 0)
        {
            // use combining char
            if (unicode < 0x300 || (unicode > 0x36f && unicode < 0x900) || (unicode > 0x954))
            {
                return -1; // ignore non-combining chars
            }
        }

        // Several chars resolving to the same typeface glyph share one new id.
        obj = glyphMap[rCharCode.GetFirstValue()];
        if (obj != null)
        {
            int gid = (int)obj;
            charToGlyph.Add(unicode, gid);

            return gid;
        }
        else
        {
            // The next id is the current entry count. For example, after glyphs 5 and 9 got ids 0
            // and 1, glyph 12 gets id 2.
            int newGid = glyphMap.GetCount();
            glyphMap.Add(rCharCode.GetFirstValue(), newGid);
            charToGlyph.Add(unicode, newGid);

            return newGid;
        }
    }

    public void WriteTable(Stream output, bool latin)
    {
        WriteTableWithOptions(output, latin, false);
    }

    public void WriteTableWithOptions(Stream output, bool latin, bool isEmbeddedAsCff)
    {
        TrueTypeFontProcessor t = new TrueTypeFontProcessor();
        // Embedded alternate-format fonts are exported as raw tables, and neither map is used.
        if (font.UsesAltFormat() && isEmbedded)
        {
            t.ExportRawTable(font, output);
            return;
        }

        t.WriteFont(font, charToGlyph, glyphMap, output, latin, isEmbeddedAsCff);
    }

    public Hashtable CreateGlyphTable()
    {
        TrueTypeFontProcessor t = new TrueTypeFontProcessor();

        return t.ComputeSubsetMap(font, glyphMap, font.GetUnitsPerEm());
    }

    public SortedIntObjectList GetCharToGlyphMap()
    {
        return charToGlyph;
    }

    public FontInfo GetFont()
    {
        return font;
    }

    private void LoadEmbeddedMap()
    {
        if (font.GetParent().GetCmap() is CmapFormat4Subtable cmapImage)
        {
            int length = cmapImage.GetSegCount();

            for (int i = 0; i < length; i++)
            {
                int startCode = cmapImage.GetStartCodes()[i];
                int endCode = cmapImage.GetEndCodes()[i];

                // Each segment's range is inclusive. For example, start 0x41 and end 0x43 add A, B
                // and C.
                for (int k = startCode; k <= endCode; k++)
                {
                    char code = (char)k;
                    GlyphRecord charCode = font.GetTypeface().LookupChar(code);
                    charToGlyph.Add(code, charCode.GetFirstValue());
                }
            }
        }
        else if (font.GetParent().GetCmap() is CmapFormat4 cmapFormat)
        {
            // The loop stops before char.MaxValue, so U+FFFF is never added here.
            for (char i = char.MinValue; i < char.MaxValue; i++)
            {
                int glyph = cmapFormat.MeasureChar(i);
                charToGlyph.Add(i, glyph);
            }
        }
    }
    #endregion
}
