using System.Collections;
using System.IO;

internal sealed class GlyphIndexMapper
{
    private readonly FontDescriptor2 _font;
    private bool _copyWholeFont;
    private readonly FontOptions _charToIndexMapping = new FontOptions();
    private readonly FontOptions _glyphIndexMapping = new FontOptions();

    public GlyphIndexMapper(FontDescriptor2 font, bool useCharacterMap, bool copyWholeFont)
    {
        _font = font;
        _copyWholeFont = copyWholeFont;

        // The non-short-circuit | always calls ckey(), and either flag switches to preloading the
        // character map.
        if (font.ckey() | useCharacterMap)
        {
            CollectCharacterMap();
            return;
        }

        GetGlyphIndex('\uFFFF');
    }

    public void AddIdentityMapping(int glyphIndex)
    {
        _glyphIndexMapping.wjt(glyphIndex, glyphIndex);
    }

    public int GetGlyphIndex(char character)
    {
        object obj = _charToIndexMapping[character];
        int index;
        if (obj != null)
        {
            index = (int)obj;
        }
        else
        {
            GlyphMetrics2 glyph = _font.Glyphs.aehx(character);
            // Zero-width glyphs below 3000 give -1 except in 768-879 and 2304-2388, so 769 is kept
            // and 65 is rejected. The -1 is not cached.
            if (glyph.AdvanceWidth == 0 && character < 3000)
            {
                if (character < 768 || (character > 879 && character < 2304) || character > 2388)
                    return -1;
            }

            // Several characters that share one old glyph reuse its first new index.
            obj = _glyphIndexMapping[glyph.OldGlyphIndex];
            if (obj != null)
            {
                index = (int)obj;
                _charToIndexMapping.wjt(character, index);
            }
            else
            {
                index = _glyphIndexMapping.wjw();
                _glyphIndexMapping.wjt(glyph.OldGlyphIndex, index);
                _charToIndexMapping.wjt(character, index);
            }
        }

        return index;
    }

    public void Save(Stream stream, bool saveByte2MapEntries)
    {
        Save(stream, saveByte2MapEntries, false);
    }

    public void Save(Stream stream, bool saveByte2MapEntries, bool useExtendedFormat)
    {
        var processor = new FontFileProcessor();

        // A whole-table copy needs both ckey() and the constructor's copyWholeFont flag; otherwise
        // both maps go to WriteFont.
        if (_font.ckey() && _copyWholeFont)
        {
            processor.CopyGlyphTable(_font, stream);
            return;
        }

        processor.WriteFont(_font, _charToIndexMapping, _glyphIndexMapping, stream, saveByte2MapEntries, useExtendedFormat);
    }

    public Hashtable BuildFontTable()
    {
        var processor = new FontFileProcessor();
        return processor.GetCharacterMap(_font, _glyphIndexMapping, _font.EmHeight);
    }

    public FontOptions GetCharToIndexMap()
    {
        return _charToIndexMapping;
    }

    public FontDescriptor2 GetFont()
    {
        return _font;
    }

    private void CollectCharacterMap()
    {
        var ranges = _font.ckeu().atmq() as CoverageRangeTable;
        if (ranges != null)
        {
            int count = ranges.bxer();
            for (int i = 0; i < count; i++)
            {
                int start = ranges.bxet()[i];
                int end = ranges.bxes()[i];
                // Ranges are inclusive at both ends.
                for (int code = start; code <= end; code++)
                {
                    char character = (char)code;
                    GlyphMetrics2 glyph = _font.Glyphs.aehx(character);
                    _charToIndexMapping.wjt(character, glyph.OldGlyphIndex);
                }
            }

            return;
        }

        var fallback = _font.ckeu().atmq() as FallbackCharMap;
        if (fallback != null)
        {
            // The bound stops at 65534, because incrementing a char past 65535 would wrap to zero
            // and the loop would never end.
            for (char character = '\0'; character < 65535; character++)
            {
                int glyphIndex = fallback.__nb4ffb9fb6c1b377e12865611(character);
                _charToIndexMapping.wjt(character, glyphIndex);
            }
        }
    }
}
