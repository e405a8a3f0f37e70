/// <summary>
/// Maps a contiguous run of character codes to glyph indices. ProcessRecord skips two 16-bit
/// fields, reads the first code and the count, then reads one 16-bit glyph index per code before
/// handing the reader to the base. GetCharWidth returns that glyph index for a code in [first,
/// first + count) and 0 outside it; for example, first 32 and count 3 cover codes 32 to 34, and the
/// loop's last code, 35, yields 0 and is skipped. CreateHandler builds a GlyphTable entry for each
/// nonzero glyph, using advance width and left side bearing from entries, and records the entry
/// whose OldGlyphIndex is 0 as MissingGlyph.
/// </summary>
internal sealed class GlyphIndexMap : CodecSettings
{
    private ushort _beginMapping;
    private ushort _mappingCount;
    private ushort[] _mappings;

    [PortingHint(true)]
    internal override void ProcessRecord(BigEndianReader4 reader)
    {
        reader.ReadUInt16();
        reader.ReadUInt16();
        _beginMapping = reader.ReadUInt16();
        _mappingCount = reader.ReadUInt16();
        _mappings = new ushort[_mappingCount];
        for (int i = 0; i < _mappingCount; i++)
        {
            _mappings[i] = reader.ReadUInt16();
        }

        base.ProcessRecord(reader);
    }

    public override int GetCharWidth(char c)
    {
        if (((ushort)c) < _beginMapping)
        {
            return 0;
        }
        else if (((ushort)c) >= (_beginMapping + _mappingCount))
        {
            return 0;
        }
        else
        {
            return _mappings[c - _beginMapping];
        }
    }

    internal override GlyphTable CreateHandler(EntryTable2 entries)
    {
        GlyphTable result = new GlyphTable(((RecordTable2)GetOwner()).HasRecords());
        for (int c = _beginMapping; c <= _beginMapping + _mappingCount; c++)
        {
            int glyph = GetCharWidth((char)c);
            if (glyph != 0)
            {
                CodePair entry = entries.GetEntry(glyph);
                GlyphMetrics2 metrics = new GlyphMetrics2((char)c, glyph, entry.AdvanceWidth, entry.LeftSideBearing);
                result.Add(metrics);
                if (metrics.OldGlyphIndex == 0)
                {
                    result.MissingGlyph = metrics;
                }
            }
        }
        return result;
    }
}
