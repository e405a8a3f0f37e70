/// <summary>
/// Builds a TrueType subset of the source font. CreateSubsetForCodepoints creates a TTF document
/// from the source, raises one pen record field and fills in extents when the source has none. It
/// then builds a glyph map from the given codepoints (or from a null set), renumbers glyphs and
/// rewrites the record table. After that it copies a fixed list of tables from the source to the
/// subset, writes the glyph count and sets a mode bit. glyphMap is replaced on every call and read
/// by the later steps, so GetMaxGlyphId and CopyGlyphData depend on the map being built first.
/// </summary>
internal class FontSubsetter : FontStyleBuilder
{
    /// <summary>
    /// Set to true only inside GetMaxGlyphId, when the glyph map has no nodes and a placeholder
    /// empty glyph is added.
    /// </summary>
    protected bool usesEmptyGlyph;
    /// <summary>
    /// Replaced on each CreateSubsetForCodepoints call; GetMaxGlyphId, CopyGlyphData and subclasses
    /// read it afterwards.
    /// </summary>
    protected FontSubset glyphMap;

    public override FontFile5 GetMetadata()
    {
        // Passes a null codepoint collection, so FontSubset alone decides which glyphs a full
        // subset keeps.
        return CreateSubsetForCodepoints((System.Collections.Generic.ICollection<uint>)null);
    }

    public FontFile5 CreateSubsetForCodepoints(System.Collections.Generic.ICollection<uint> codepoints)
    {
        FontFile5 sourceFont = source as FontFile5;
        FontFile5 subset = (FontFile5)DocumentBase.Create(FontFormat.TTF, source, new FlagState2(true));
        // Puts a floor of 255 under the line join value: for example 3 becomes 255, while 255 or
        // higher is left unchanged.
        if (subset.GetTables().GetPenRecord().GetLineJoin() < 255)
        {
            subset.GetTables().GetPenRecord().SetLineJoin(255);
        }

        ApplyExtents(subset);
        if (codepoints != null)
        {
            glyphMap = BuildGlyphMap(sourceFont, codepoints);
        }
        else
        {
            glyphMap = BuildGlyphMap(sourceFont);
        }

        // The count is taken before glyph data and tables are copied, and SetGlyphCountLimits
        // writes it only at the very end.
        ushort glyphCount = GetMaxGlyphId(subset);
        CopyGlyphData(subset);
        // AppendSubtable skips any pair where either table is null, so a source that lacks some of
        // these tables still produces a subset.
        AppendSubtable(sourceFont.GetTables().GetPenRecord(), subset.GetTables().GetPenRecord());
        AppendSubtable(sourceFont.GetTables().GetGlyphCountTable(), subset.GetTables().GetGlyphCountTable());
        AppendSubtable(sourceFont.GetTables().GetHeaderTable(), subset.GetTables().GetHeaderTable());
        AppendSubtable(sourceFont.GetTables().GetLayoutTable(), subset.GetTables().GetLayoutTable());
        AppendSubtable(sourceFont.GetTables().GetExtentsTable(), subset.GetTables().GetExtentsTable());
        AppendSubtable(sourceFont.GetTables().GetNamingTable(), subset.GetTables().GetNamingTable());
        AppendSubtable(sourceFont.GetTables().GetPostScriptTable(), subset.GetTables().GetPostScriptTable());
        AppendSubtable(sourceFont.GetTables().GetGlyphDefinitionTable(), subset.GetTables().GetGlyphDefinitionTable());
        AppendSubtable(sourceFont.GetTables().GetPositioningTable(), subset.GetTables().GetPositioningTable());
        SetGlyphCountLimits(subset, glyphCount);
        SetSubsetFlag(subset);
        return subset;
    }

    private FontSubset BuildGlyphMap(FontFile5 font)
    {
        return BuildGlyphMap(font, (System.Collections.Generic.ICollection<uint>)null);
    }

    private FontSubset BuildGlyphMap(FontFile5 font, System.Collections.Generic.ICollection<uint> codepoints)
    {
        return new FontSubset(font, codepoints);
    }

    protected void CopyGlyphData(FontFile5 font)
    {
        RecordTable table = font.GetTables().GetRecordTable();
        // A compact map relinks each key in the existing table. Otherwise every entry is removed,
        // and a single new entry spanning the map's first to last code receives all key-to-index
        // pairs.
        if (glyphMap.IsCompact())
        {
            foreach (uint key in glyphMap.GetKeys())
            {
                uint mapped = glyphMap.MapIndex(key);
                table.RelinkRange(key, mapped);
            }
        }
        else
        {
            RecordTable.RecordBase[] entries = table.GetAllEntries();
            foreach (RecordTable.RecordBase entry in entries)
            {
                table.RemoveEntry(entry.GetPlatformId(), entry.GetEncodingId());
            }

            table.AddEntry(glyphMap.GetFirstCode(), glyphMap.GetLastCode(), 4);
            NameRecord2[] records = table.GetEntries(glyphMap.GetFirstCode(), glyphMap.GetLastCode());
            // Only the first record returned for the new range receives the mappings.
            NameRecord2 record = records[0];
            foreach (uint key in glyphMap.GetKeys())
            {
                uint mapped = glyphMap.MapIndex(key);
                record.SetRange(key, mapped);
            }
        }
    }

    protected virtual ushort GetMaxGlyphId(FontFile5 font)
    {
        // The location table is reset and the record table is relinked at 65535 before any glyph
        // is counted or renumbered.
        font.GetTables().GetLocationTable().Reset();
        font.GetTables().GetRecordTable().RelinkOffset(65535u);
        // An empty map still yields a one-glyph font: the added empty glyph, with a returned count
        // of 1.
        if (glyphMap.CountNodes() == 0)
        {
            FontMetricsHelper.AddEmptyGlyph(font);
            usesEmptyGlyph = true;
            return (ushort)1;
        }

        ushort glyphCount = font.ApplySubset(glyphMap);
        return glyphCount;
    }

    protected override void ApplyExtents(FontFile5 font)
    {
        FontFile5 sourceFont = source as FontFile5;
        // Extents are computed here only when the source has tables but no extents table;
        // otherwise the extents table is copied from the source later.
        if (sourceFont.GetTables() != null)
        {
            if (sourceFont.GetTables().GetExtentsTable() == null)
            {
                double minimum, maximum;
                GetScaleRange(source, out minimum, out maximum);
                // The minimum becomes the ascent and the absolute maximum becomes the descent,
                // both truncated to ushort; for example, minimum 800.7 and maximum -200.2 give
                // ascent 800 and descent 200.
                font.GetTables().GetExtentsTable().SetAscent((ushort)minimum);
                font.GetTables().GetExtentsTable().SetDescent((ushort)System.Math.Abs(maximum));
            }
        }
    }

    protected override void GetScaleRange(DataSource data, out double minimum, out double maximum)
    {
        FontFile5 font = data as FontFile5;
        FontMetricsHelper.ComputeExtents(font, out minimum, out maximum);
    }

    protected void AppendSubtable(ResourceSerializer sourceTable, ResourceSerializer targetTable)
    {
        if (sourceTable == null || targetTable == null)
        {
            return;
        }

        targetTable.CopyFrom(sourceTable);
    }

    protected void SetGlyphCountLimits(FontFile5 font, ushort glyphCount)
    {
        PenRecord penRecord = font.GetTables().GetPenRecord();
        // The same glyph count goes into the pen record flags and into the glyph count table.
        penRecord.SetFlags(glyphCount);
        font.GetTables().GetGlyphCountTable().SetGlyphCount(glyphCount);
    }

    protected virtual void SetSubsetFlag(FontFile5 font)
    {
        FrameState state = font.GetTables().GetFrameState();
        // ORs in bit 4096 and keeps the other bits; for example, mode 3 becomes 4099, and a mode
        // that already has the bit set is unchanged.
        state.SetMode((ushort)(state.GetMode() | 4096));
    }
}
