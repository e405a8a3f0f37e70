/// <summary>
/// Computes how many glyphs the new font starts with, after FontStyleBuilder.ResetState. A source
/// without tables, without CFF data, or at revision 0 gets only an empty glyph and a result of 1.
/// Such a source throws FontFormatException if its names include the decoded reference entry. A
/// non-CFF program, or one without a primary font or charstrings, also yields the single empty
/// glyph. Otherwise a glyph resolved with colour 0 is added and mapped from code 65535, the
/// optional table is noted, and the glyph map's glyphs are added, returning 1 plus their count.
/// </summary>
internal sealed class ReferenceSetHandler : FontSubsetter
{
    private bool hasOptionalTable;

    private ushort emptyGlyphIndex;

    protected override ushort GetMaxGlyphId(FontFile5 font)
    {
        FontFile5 sourceFont = this.source as FontFile5;
        FontStyleBuilder.ResetState(font);
        if (sourceFont.GetTables() == null
            || sourceFont.GetTables().GetCffData() == null
            || sourceFont.GetRevision() == 0)
        {
            if (sourceFont.GetTables() != null && HasReferenceSet(sourceFont))
            {
                throw new FontFormatException(string.Format(
                    StringDecoder.DecodeString(312507005),
                    StringDecoder.DecodeString(312507875),
                    StringDecoder.DecodeString(312501899)));
            }

            FontMetricsHelper.AddEmptyGlyph(font);
            this.usesEmptyGlyph = true;
            return 1;
        }

        CffFont cffFont = sourceFont.GetFontProgram() as CffFont;
        bool useEmptyGlyph = false;
        if (cffFont == null)
        {
            useEmptyGlyph = true;
        }
        else if (cffFont.GetPrimaryFont() == null
            || cffFont.GetPrimaryFont().GetCharStrings() == null
            || cffFont.GetPrimaryFont().GetCharStrings().GetCount() == 0)
        {
            useEmptyGlyph = true;
        }

        if (useEmptyGlyph)
        {
            FontMetricsHelper.AddEmptyGlyph(font);
            this.usesEmptyGlyph = true;
            return 1;
        }

        cffFont.GetRevision();
        ushort glyphCount = 0;
        CachedPage page = this.ResolveStyle(new PackedColor(0u), font);
        this.emptyGlyphIndex = font.AddGlyph(page);
        font.GetTables().GetCmap().SetMapping(65535u, this.emptyGlyphIndex);
        glyphCount++;
        if (sourceFont.GetTables().GetOptionalTable() != null)
        {
            this.hasOptionalTable = true;
        }

        glyphCount += font.AddGlyphs(this.glyphMap);
        return glyphCount;
    }

    private static bool HasReferenceSet(FontFile5 font)
    {
        foreach (NamedDescriptor descriptor in font.GetTables().GetNames())
        {
            if (descriptor.GetSourceName() == StringDecoder.DecodeString(312507875))
            {
                return true;
            }
        }

        return false;
    }
}
