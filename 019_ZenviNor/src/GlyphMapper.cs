/*
 * Maps characters to compact glyph indices for one text layout, and records which source glyphs
 * are used and which are still waiting to be laid out. GetGlyphIndex caches each character's index
 * in charToGlyph. A source glyph seen for the first time gets the current used count as its index
 * and is queued in pendingGlyphs. BuildGlyphMap passes that queue to the resource reader and then
 * clears it, so each call handles only glyphs added since the previous call. Save writes either
 * the full item data or the mapped subset through the same reader.
 */
using System.IO;

using System.Collections;

internal sealed class GlyphMapper
{
    private readonly TextLayout5 textLayout;
    private readonly ResourceFileReader reader;
    private readonly SortedKeyValueList charToGlyph = new SortedKeyValueList();
    private readonly SortedKeyValueList usedGlyphs = new SortedKeyValueList();
    private int nextGlyph;
    private readonly SortedKeyValueList pendingGlyphs = new SortedKeyValueList();
    private readonly Hashtable glyphMap = new Hashtable();
    private bool useAutoFind;
    public GlyphMapper(TextLayout5 layout, bool mapAll, bool autoFind)
    {
        textLayout = layout;
        useAutoFind = autoFind;
        reader = new ResourceFileReader(layout.GetHost());
        // Compact layouts, or a mapAll request, preload the whole character map. Otherwise U+FFFF
        // is mapped first so that it has the chance to take compact index 0.
        if (layout.GetIsCompact() || mapAll)
            LoadFullMap();
        else
            GetGlyphIndex('\uFFFF');
    }
    /// <summary>
    /// Marks a source glyph as used, mapping it to itself rather than to a compact index, and
    /// queues it unless it is already pending. Repeated calls are ignored.
    /// </summary>
    public void RecordGlyph(int glyph)
    {
        if (usedGlyphs.HasKey(glyph))
            return;
        usedGlyphs.Add(glyph, glyph);
        if (pendingGlyphs.HasKey(glyph))
            return;
        pendingGlyphs.Add(glyph, glyph);
    }

    public int GetGlyphIndex(char wchar)
    {
        object fontIndex1 = charToGlyph[wchar];
        int num = fontIndex1 == null ? 0 : 1;
        if (num != 0)
            return (int)fontIndex1;
        CharacterInfo font = textLayout.GetWidthMap().GetCharacter(wchar);
        // Characters whose width entry has a zero start offset return -1, except for U+0300–U+036F
        // (combining diacritical marks) and U+0900–U+0954.
        if (font.GetStartOffset() == 0)
            if (!(wchar >= '\u0300' && wchar <= '\u036F' || wchar >= '\u0900' && wchar <= '\u0954'))
                return -1;
        object fontIndex2 = usedGlyphs[font.GetIndex()];
        if (fontIndex2 != null)
        {
            int num1;
            // A second character that resolves to the missing glyph gets its own compact index.
            // nextGlyph moves forward to the next source index whose entry is also the missing
            // character, and that index is registered under a new number. For example, with 5
            // glyphs already used, it becomes index 5.
            if (font == textLayout.GetWidthMap().GetMissingCharacter() && nextGlyph < (int)ushort.MaxValue)
            {
                num1 = usedGlyphs.GetCount();
                do
                {
                    nextGlyph++;
                }
                while (textLayout.GetWidthMap().GetCharacterAt(nextGlyph) != textLayout.GetWidthMap().GetMissingCharacter());
                usedGlyphs.Add(nextGlyph, num1);
                pendingGlyphs.Add(nextGlyph, num1);
                charToGlyph.Add(wchar, num1);
            }
            else
            {
                num1 = (int)fontIndex2;
                charToGlyph.Add(wchar, num1);
            }
            return num1;
        }
        // A new source glyph takes the used count before insertion as its index. For example, with
        // 3 glyphs used it becomes 3, and it is queued for the next BuildGlyphMap.
        int fontIndex3 = usedGlyphs.GetCount();
        usedGlyphs.Add(font.GetIndex(), fontIndex3);
        pendingGlyphs.Add(font.GetIndex(), fontIndex3);
        charToGlyph.Add(wchar, fontIndex3);
        return fontIndex3;
    }
    public void Save(Stream stream, bool leadingZeros)
    {
        // Forwards to the three-argument overload with pad set to false.
        Save(stream, leadingZeros, false);
    }
    public void Save(Stream stream, bool autoFind, bool pad)
    {
        // For a compact layout with auto-find enabled, the reader exports the item data as a whole
        // and the maps are not used.
        if (textLayout.GetIsCompact() && useAutoFind)
        {
            reader.ExportItemData(textLayout, stream);
            return;
        }
        reader.SaveItem(textLayout, charToGlyph, usedGlyphs, stream, autoFind, pad);
    }
    public Hashtable BuildGlyphMap()
    {
        // The base value passed is the number of glyphs handled before this batch minus one. For
        // example, with 10 used and 4 pending it is 5. The same glyphMap instance collects results
        // across calls.
        if (pendingGlyphs.GetCount() != 0)
            reader.BuildLayout(textLayout, pendingGlyphs, textLayout.GetScale(), usedGlyphs.GetCount() - pendingGlyphs.GetCount() - 1, glyphMap);
        pendingGlyphs.Clear();
        return glyphMap;
    }
    public SortedKeyValueList GetCharToGlyph()
    {
        return charToGlyph;
    }
    public TextLayout5 GetFont()
    {
        return textLayout;
    }
    private void LoadFullMap()
    {
        Format4CmapSubtable mapping;
        // For a format 4 subtable, every code from each segment's start to its end, both
        // inclusive, is mapped to its source glyph index.
        if ((mapping = textLayout.GetScheme().GetCharacterMap() as Format4CmapSubtable) != null)
        {
            int count = mapping.GetSegmentCount();
            for (int index = 0; index < count; ++index)
            {
                int num1 = mapping.GetStartCodes()[index];
                int num2 = mapping.GetEndCodes()[index];
                for (int index1 = num1; index1 <= num2; ++index1)
                {
                    char wchar = (char)index1;
                    CharacterInfo font = textLayout.GetWidthMap().GetCharacter(wchar);
                    charToGlyph.Add(wchar, font.GetIndex());
                }
            }
            return;
        }
        CharacterMap2 mapping1 = textLayout.GetScheme().GetCharacterMap() as CharacterMap2;
        if (mapping1 == null)
            return;
        // The loop stops before U+FFFF, which also keeps the char counter from wrapping past its
        // maximum. If the map is neither type, nothing is loaded.
        for (char c = '\0'; c < ushort.MaxValue; ++c)
        {
            int num = mapping1.MapCharacter(c);
            charToGlyph.Add(c, num);
        }
    }
}
