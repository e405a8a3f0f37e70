/*
 * Gathers several independent helpers for document conversion: a keyword handler that writes cell
 * borders, a histogram of vertical gaps between paragraphs, a style-index renumberer, a Markdown
 * table cell, an encoder that repacks offset-indexed glyph-like records into three byte streams,
 * an elliptic-curve definition built from hex constants, and small wrappers for pens, optional
 * pairs, bounds, default control flags, locale keys, bit-shift rescaling of pixel samples and
 * warning attributes. Apart from RecordEncoder's own methods, the types share no calls or state;
 * each is driven by its base class or its caller. StyleIdRemapper has a fixed order: it builds its
 * id map before any remapping and renumbers lists before styles. RecordEncoder fills its three
 * output streams in record order, so their contents line up with one another.
 */
using System;

/// <summary>
/// Field-instruction parser that handles three extra keywords by writing cell borders. Any other
/// keyword is left to the base parser, which is signalled by returning false.
/// </summary>
internal sealed class KeyedDispatchHandler2 : FieldInstructionParser
{
    internal KeyedDispatchHandler2(FieldHandlerContext context) : base(context)
    {

    }

    protected override bool TryHandleOther(string keyword, DocumentWriter3 writer, CellProperties properties)
    {
        // Keywords match by exact string equality against looked-up constants. The first form
        // passes the properties unchanged. The other two cast them to ColumnPropertySource and
        // differ only in border type, so callers must pass that type for those keywords.
        if (keyword == StringTable2.Lookup(-2076357347))
        {
            CellBorderWriter.WriteBorders(writer, properties);
            return true;
        }
        else if (keyword == StringTable2.Lookup(-2076357225))
        {
            CellBorderWriter.WriteBorders(writer, (ColumnPropertySource)properties, BorderType2.Default);
            return true;
        }
        else if (keyword == StringTable2.Lookup(-2076357247))
        {
            CellBorderWriter.WriteBorders(writer, (ColumnPropertySource)properties, BorderType2.Alternate);
            return true;
        }
        return false;
    }
}

/// <summary>
/// Mutable holder for two OffsetValue bounds, with a get and a set overload for each side. The
/// constructor takes the first value, then the second.
/// </summary>
internal sealed class BoundaryPair
{
    private OffsetValue second;

    private OffsetValue first;

    internal BoundaryPair(OffsetValue first, OffsetValue second)
    {
        this.first = first;
        this.second = second;
    }

    internal void First(OffsetValue value)
    {
        first = value;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal OffsetValue First()
    {
        return first;
    }

    internal void Second(OffsetValue value)
    {
        second = value;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal OffsetValue Second()
    {
        return second;
    }

    public override string ToString()
    {
        // Both sides are formatted through one looked-up format string: the first value fills
        // placeholder 0 and the second fills placeholder 1.
        return string.Format(StringTable2.Lookup(-2076811950), First().ToString(), Second().ToString());
    }
}

internal sealed partial class GapHistogram
{
    /// <summary>
    /// Count per key of rounded gap and alignment. A missing key is inserted with a count of 1; an
    /// existing key is updated in place through the concurrent dictionary.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<Pair3<decimal, BlockAlignment>, uint> counts;

    /// <summary>
    /// The whole histogram is built here. Only groups with at least two children contribute, since
    /// a gap needs a pair. Groups listed in the descriptor's extras are skipped, and a null extras
    /// list counts as not containing the group.
    /// </summary>
    public GapHistogram(GroupDescriptor descriptor)
    {
        counts = new System.Collections.Concurrent.ConcurrentDictionary<Pair3<decimal, BlockAlignment>, uint>();
        foreach (ParagraphBoundsGroup group in descriptor.GetItems())
        {
            if (group.GetChildren().Count >= 2)
            {
                if (!(descriptor.GetExtras()?.Contains(group) ?? false))
                {
                    // OfType drops children that are not Paragraph2, so gaps are measured between
                    // consecutive paragraphs even when other children sat between them. The owner
                    // page is passed along for the alignment test.
                    System.Collections.Generic.List<Paragraph2> paragraphs = System.Linq.Enumerable.ToList<Paragraph2>(System.Linq.Enumerable.OfType<Paragraph2>((System.Collections.IEnumerable)group.GetChildren()));
                    this.CountGaps((System.Collections.Generic.IList<Paragraph2>)paragraphs, descriptor.GetOwner());
                }
            }
        }
    }

    /// <summary>
    /// The key is the gap rounded to two decimal places, plus the alignment of the upper paragraph.
    /// Converting to decimal before rounding makes keys compare exactly. For example, a gap of
    /// 12.3456 becomes 12.35, and gaps that differ only after the second decimal share a bucket.
    /// </summary>
    [return: ElementNames(new string[] { "Distance", "Alignment" })]
    private static Pair3<decimal, BlockAlignment> CreateKey(Paragraph2 paragraph, float distance, PageLayout2 page)
    {
        decimal rounded = System.Math.Round((decimal)distance, 2);
        BlockAlignment alignment = GetAlignment(paragraph, page);
        return new Pair3<decimal, BlockAlignment>(rounded, alignment);
    }

    /// <summary>
    /// Classifies horizontal placement from Bounds (not EffectiveBounds), taking each edge as a
    /// fraction of page width. With width 600: 200–400 gives 0.33/0.67, Center; 100–500 gives
    /// 0.17/0.83, Full; 100–300 gives 0.17/0.5, Left; 200–500 gives 0.33/0.83, Right. An edge at
    /// exactly 0.25 counts as being in the left margin, and exactly 0.75 as in the right.
    /// </summary>
    private static BlockAlignment GetAlignment(Paragraph2 paragraph, PageLayout2 page)
    {
        System.Drawing.RectangleF bounds = paragraph.Bounds();
        float left = bounds.Left / page.GetWidth();
        bounds = paragraph.Bounds();
        float right = bounds.Right / page.GetWidth();
        BlockAlignment alignment;
        if (left > 0.25f && right < 0.75f)
        {
            alignment = BlockAlignment.Center;
        }
        else if (left <= 0.25f && right >= 0.75f)
        {
            alignment = BlockAlignment.Full;
        }
        else if (left <= 0.25f)
        {
            alignment = BlockAlignment.Left;
        }
        else
        {
            alignment = BlockAlignment.Right;
        }
        return alignment;
    }

    /// <summary>
    /// Walks adjacent pairs. Each gap is the next paragraph's effective top minus the current
    /// paragraph's effective bottom, so overlapping paragraphs give a negative gap, which is still
    /// counted. A list with fewer than two paragraphs adds nothing.
    /// </summary>
    private void CountGaps(System.Collections.Generic.IList<Paragraph2> paragraphs, PageLayout2 page)
    {
        for (int i = 0; i < paragraphs.Count - 1; i++)
        {
            Paragraph2 current = paragraphs[i];
            float gap = paragraphs[i + 1].EffectiveBounds().Top - current.EffectiveBounds().Bottom;
            {
                Pair3<decimal, BlockAlignment> key = CreateKey(current, gap, page);
                // A key that is absent starts at 1. An existing key goes through the increment
                // delegate, which is stored in a static field after its first creation so that
                // later calls reuse it.
                counts.AddOrUpdate(key, 1u, GapHistogram.DelegateCache.IncrementDelegate ?? (GapHistogram.DelegateCache.IncrementDelegate = new System.Func<Pair3<decimal, BlockAlignment>, uint, uint>(GapHistogram.DelegateCache.Instance.IncrementCount)));
            }
        }
    }

    [System.Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Shared instance whose increment method backs the cached delegate.
        /// </summary>
        public static readonly GapHistogram.DelegateCache Instance = new GapHistogram.DelegateCache();

        public static System.Func<Pair3<decimal, BlockAlignment>, uint, uint> IncrementDelegate;

        public DelegateCache()
        {

        }
    }
}

/// <summary>
/// Renumbers style indices above 14 into a dense run starting at 15, ordered by old index. It then
/// rewrites each reference reached by the visitor, followed by list references and style
/// cross-references. Indices of 14 or less are never changed.
/// </summary>
internal sealed class StyleIdRemapper : StyleVisitorBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.DocumentBase document;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ChangeList idMap = new ChangeList();

    /// <summary>
    /// Next new index to hand out. After AssignNewIds it is one past the last index assigned, and
    /// RemapStyleId also uses it as a fallback.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int nextStyleId = 15;

    private StyleIdRemapper()
    {

    }

    /// <summary>
    /// Each call uses a fresh remapper, so the map and the counter never carry over from one
    /// document to the next.
    /// </summary>
    internal static void Remap(ZenbeMex.DocumentBase document)
    {
        StyleIdRemapper remapper = new StyleIdRemapper();
        remapper.Run(document);
    }

    /// <summary>
    /// Remaps only when property key 50 is present; property sets without that key are left
    /// untouched.
    /// </summary>
    protected override void RemapStyleIds(FontProperties properties)
    {
        if (properties.ContainsKey(50))
        {
            properties.SetStyleId(this.RemapStyleId(properties.GetStyleId()));
        }
    }

    /// <summary>
    /// Same pattern with key 1000. The value read through GetDepth is handled as a style index.
    /// </summary>
    protected override void RemapStyleIds(ParagraphFormatData2 properties)
    {
        if (properties.ContainsKey(1000))
        {
            properties.SetDepth(this.RemapStyleId(properties.GetDepth()));
        }
    }

    /// <summary>
    /// Same pattern with key 4005, through GetIndent and SetIndent.
    /// </summary>
    protected override void RemapStyleIds(TableProperties properties)
    {
        if (properties.ContainsKey(4005))
        {
            properties.SetIndent(this.RemapStyleId(properties.GetIndent()));
        }
    }

    /// <summary>
    /// Both settings values are remapped unconditionally; values of 14 or less come back unchanged
    /// because of RemapStyleId's guard.
    /// </summary>
    protected override void RemapStyleIds(DocumentSettingsState settings)
    {
        settings.CharacterSpacingControl = this.RemapStyleId(settings.CharacterSpacingControl);
        settings.DefaultStyleId = this.RemapStyleId(settings.DefaultStyleId);
    }

    /// <summary>
    /// Order matters. The id map must exist before the visit calls RemapStyleId. Lists are remapped
    /// before styles because RemapLists checks level indices with FindByIstd under the old
    /// numbering, which RemapStyles then replaces.
    /// </summary>
    private void Run(ZenbeMex.DocumentBase document)
    {
        this.document = document;
        this.AssignNewIds();
        VisitDocument(document);
        RemapLists();
        RemapStyles();
    }

    /// <summary>
    /// Fills a sparse array indexed by old istd, so new numbers follow ascending istd rather than
    /// collection order. Example: styles 3, 20 and 17 give 17→15 and 20→16, while 3 keeps its
    /// index. If two styles share an istd, the later one overwrites the earlier in the array and
    /// only that one gets a map entry.
    /// </summary>
    private void AssignNewIds()
    {
        ZenbeMex.Style[] stylesById = new ZenbeMex.Style[document.Styles.GetMaxIstd() + 1];
        foreach (ZenbeMex.Style style in document.Styles)
        {
            stylesById[style.GetIstd()] = style;
        }
        foreach (ZenbeMex.Style style in stylesById)
        {
            if (style != null && style.GetIstd() > 14)
            {
                idMap[style.GetIstd()] = nextStyleId;
                nextStyleId++;
            }
        }
    }

    /// <summary>
    /// Base, next and linked references are read before the style's own index changes, so they are
    /// mapped from old values. A linked index that matches no style becomes 12287. Rebuild runs
    /// once, after every style has been updated.
    /// </summary>
    private void RemapStyles()
    {
        foreach (ZenbeMex.Style style in document.Styles)
        {
            int baseIstd = this.RemapStyleId(style.GetBaseIstd());
            int nextIstd = this.RemapStyleId(style.GetNextIstd());
            int linkedIstd = document.Styles.FindByIstd(style.GetLinkedIstd(), false) != null ? this.RemapStyleId(style.GetLinkedIstd()) : 12287;
            if (style.GetIstd() > 14)
            {
                style.SetIstd(this.RemapStyleId(style.GetIstd()), false);
            }
            style.SetBaseIstd(baseIstd);
            style.SetNextIstd(nextIstd);
            style.SetLinkedIstd(linkedIstd);
        }
        document.Styles.Rebuild();
    }

    /// <summary>
    /// List styles are remapped directly. Each level style is first checked for existence under its
    /// old index, and a level style that matches no style is set to 12287.
    /// </summary>
    private void RemapLists()
    {
        foreach (ListDefinition3 list in document.Lists.GetListDefinitions())
        {
            list.SetStyleIstd(this.RemapStyleId(list.GetStyleIstd()));
            foreach (ZenbeMex.Lists.ListLevel level in list.GetLevels())
            {
                level.SetStyleIstd(document.Styles.FindByIstd(level.GetStyleIstd(), false) != null ? this.RemapStyleId(level.GetStyleIstd()) : 12287);
            }
        }
    }

    /// <summary>
    /// Maps one old index. Values of 14 or less pass through. Otherwise the map entry is used; when
    /// the map gives a negative value, the result is nextStyleId if istd is below it, else istd
    /// itself. Example: after 15 and 16 are assigned (nextStyleId 17), an index 16 whose map value
    /// is negative maps to 17, and such an index 40 stays 40.
    /// </summary>
    internal int RemapStyleId(int istd)
    {
        if (istd <= 14)
        {
            return istd;
        }
        int mapped = idMap[istd];
        if (mapped < 0)
        {
            mapped = istd < nextStyleId ? nextStyleId : istd;
        }
        return mapped;
    }
}

/// <summary>
/// Markdown table cell delimited by '|'. It parses one cell's text and recognizes delimiter-row
/// content such as :---:, recording the alignment it describes. Other cells read their alignment
/// from the cell at the same column in the ancestor table's cell list.
/// </summary>
internal sealed class TableDividerCell : BlockContainer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.ParagraphAlignment alignment = ZenbeMex.ParagraphAlignment.Center;

    public TableDividerCell()
    {

    }

    /// <summary>
    /// Cells whose column index is at or beyond the table's cell count are not written, so surplus
    /// cells in a row are dropped.
    /// </summary>
    internal override void Write(MarkdownWordWriter writer)
    {
        CellList cells = (CellList)(object)FindAncestor(BlockType.Table);
        if (GetColumnIndex() >= cells.GetCount())
        {
            return;
        }
        base.Write(writer);
    }

    /// <summary>
    /// Accepts a line only when the base parse succeeds and at least one '|' marker was found. A
    /// cell with an opening marker, no closing marker and blank content is rejected, so a lone '|'
    /// followed only by whitespace does not form a cell. Accepted content is stored untrimmed.
    /// </summary>
    internal override bool TryAppendLine(string line, int start)
    {
        if (!TryParseLine(line, start))
        {
            return false;
        }
        if (GetOpenMarker().Length == 0 && GetCloseMarker().Length == 0)
        {
            return false;
        }
        if (GetOpenMarker().Length != 0 && GetCloseMarker().Length == 0 && GetContent().Trim().Length == 0)
        {
            return false;
        }
        this.GetLines().Add(GetContent());
        return true;
    }

    internal override bool CanContain(Block2 block)
    {
        BlockType type = block.GetBlockType();
        // The unsigned cast maps BlockType byte values 1 through 6 onto 0..5 and wraps 0 to a
        // large number, so only values 1–6 pass. The base check must also agree.
        return (uint)((byte)type - 1) <= 5u && base.CanContain(block);
    }

    /// <summary>
    /// True when the trimmed content is dashes, with an optional colon at either end and at least
    /// one dash. A leading colon sets Left; a trailing colon then turns Left into Center, or
    /// otherwise sets Right. Examples: ':---' Left, '---:' Right, ':-:' Center, '---' keeps the
    /// current value, while ':', '' and '-:-' return false. The field can change even when the
    /// result is false.
    /// </summary>
    internal bool IsSeparatorRow()
    {
        bool hasDash = false;
        string text = GetContent().Trim();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c != '-')
            {
                if (c == ':')
                {
                    if (i == 0)
                    {
                        alignment = ZenbeMex.ParagraphAlignment.Left;
                        continue;
                    }
                    if (i == text.Length - 1)
                    {
                        alignment = alignment == ZenbeMex.ParagraphAlignment.Left ? ZenbeMex.ParagraphAlignment.Center : ZenbeMex.ParagraphAlignment.Right;
                        continue;
                    }
                    return false;
                }
            }
            else
            {
                hasDash = true;
                continue;
            }
            return false;
        }
        return hasDash;
    }

    protected override bool IsDelimiter(char c)
    {
        return c == '|';
    }

    protected override string GetContinuationPrefix(string line, int start)
    {
        return string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMarkerLength()
    {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool AllowsLazyContinuation()
    {
        return true;
    }

    /// <summary>
    /// Finds the first '|' between start and end inclusive and returns everything from it through
    /// end, or an empty string when there is none. Example: line 'ab|c' with start 0 and end 3
    /// gives '|c'. End must lie inside the line.
    /// </summary>
    protected override string ExtractMarker(string line, int start, int end)
    {
        int position = start;
        for (; position <= end && !IsDelimiter(line[position]); position++)
        {

        }
        if (position > end)
        {
            return string.Empty;
        }
        return line.Substring(position, end - position + 1);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetLength()
    {
        // Adds prefix, opening marker and content, plus at most one character of the closing
        // marker however long it is.
        return GetPrefix().Length + GetOpenMarker().Length + GetContent().Length + System.Math.Min(GetCloseMarker().Length, 1);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockType GetBlockType()
    {
        return BlockType.Cell;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockLevel GetLevel()
    {
        return BlockLevel.Leaf;
    }

    /// <summary>
    /// Looks up the cell at this column in the ancestor table's cell list and returns that cell's
    /// alignment. It falls back to this cell's own field when there is no table or the column is
    /// out of range. The cast assumes the cell found is a TableDividerCell.
    /// </summary>
    internal ZenbeMex.ParagraphAlignment GetAlignment()
    {
        CellList cells = (CellList)(object)FindAncestor(BlockType.Table);
        if (cells == null || GetColumnIndex() >= cells.GetCount())
        {
            return alignment;
        }
        return ((TableDividerCell)(object)cells.GetCells()[GetColumnIndex()]).alignment;
    }
}

/// <summary>
/// Re-encodes an offset-indexed record stream into three byte arrays. Main holds record headers,
/// contour counts, flags and packed coordinates; aux holds compressed push values; extra holds the
/// remaining instruction bytes.
/// </summary>
internal static class RecordEncoder
{
    /// <summary>
    /// Reads the offset index from one stream, sized by its package entry, and only forwards strict
    /// to that reader. Each record is then sought in a second stream. N offsets describe N−1
    /// records; equal neighbours mark an empty record, which is written as a single 0 int. The
    /// streams are turned into arrays before the finally blocks dispose them.
    /// </summary>
    internal static PackageData SerializeDocumentPart(PackageReader reader, bool strict)
    {
        reader.OpenStream(StringTable2.Lookup(-2076911042));
        int i;
        PackageData data;
        IntList offsets;
        System.IO.MemoryStream mainStream, extraStream, auxStream;
        OffsetIndex offsetIndex = OffsetIndex.Read(reader.GetReader(), reader.GetEntries()[StringTable2.Lookup(-2076911042)].Size, strict);
        data = new PackageData();
        mainStream = new System.IO.MemoryStream();

        try
        {
            extraStream = new System.IO.MemoryStream();
            try
            {
                auxStream = new System.IO.MemoryStream();
                try
                {
                    StreamSet streams = new StreamSet(mainStream, auxStream, extraStream);
                    reader.OpenStream(StringTable2.Lookup(-2076911061));
                    EndianBinaryReader binaryReader;
                    // Captured once, so each record offset is measured from where the second
                    // stream stood after it was opened.
                    int basePosition = (int)reader.GetStream().Position;
                    binaryReader = reader.GetReader();
                    offsets = offsetIndex.GetOffsets();
                    for (i = 0; i < offsets.GetCount() - 1; i++)
                    {
                        if (i + 1 < offsets.GetCount() && offsets[i] == offsets[i + 1])
                        {
                            streams.GetMainWriter().WriteInt(0);
                        }
                        else
                        {
                            binaryReader.BaseStream.Position = (long)(basePosition + offsetIndex.GetOffsets()[i]);
                            WriteNode(LayoutRecord2.Read(binaryReader), streams);
                        }
                    }
                    data.SetMainData(mainStream.ToArray());
                    data.SetAuxData(auxStream.ToArray());
                    data.SetExtraData(extraStream.ToArray());
                    return data;
                }
                finally
                {
                    ((System.IDisposable)auxStream).Dispose();
                }
            }
            finally
            {
                ((System.IDisposable)extraStream).Dispose();
            }
        }
        finally
        {
            ((System.IDisposable)mainStream).Dispose();
        }
    }

    /// <summary>
    /// A kind of 0 or above is written as a leaf, and a negative kind as a group of components. The
    /// casts assume the record read is of the matching type.
    /// </summary>
    internal static void WriteNode(LayoutRecord2 record, StreamSet streams)
    {
        if (record.GetKind() >= 0)
        {
            WriteLeaf((GlyphMetricsTable)(object)record, streams);
            return;
        }
        WriteGroup((ExtendedRecordReader)(object)record, streams);
    }

    /// <summary>
    /// The group header and then each component go to main in order. Instructions follow only when
    /// present, and their parts are spread across all three streams.
    /// </summary>
    internal static void WriteGroup(ExtendedRecordReader group, StreamSet streams)
    {
        group.WriteTo(streams.GetMainWriter());
        foreach (GlyphComponent component in group.GetComponents())
        {
            component.WriteTo(streams.GetMainWriter());
        }
        if (group.HasInstructions())
        {
            WriteBytes(group.GetInstructions(), streams);
        }
    }

    /// <summary>
    /// Writes the kind first; a zero glyph stops there. For each contour it then writes the end
    /// point's index for the first contour and the distance between end indices after that, because
    /// the counter starts at −1 and restarts at 0. Example: contours of 3 and 4 points have end
    /// indices 2 and 6, written as 2 and 4.
    /// </summary>
    internal static void WriteLeaf(GlyphMetricsTable glyph, StreamSet streams)
    {
        streams.GetMainWriter().WriteInt((int)glyph.GetKind());
        if (glyph.IsZero())
        {
            return;
        }
        int i;
        byte[] flags;
        int j;
        int pointsInContour = -1;
        foreach (GlyphEntry2 point in glyph.GetGlyphs())
        {
            pointsInContour++;
            if (point.IsEndOfContour())
            {
                VarintCodec.WriteCount((int)(ushort)pointsInContour, streams.GetMainWriter());
                pointsInContour = 0;
            }
        }
        // One flag byte per point, derived from its x and y, with bit 128 marking points that are
        // not on the curve. All flags are written before any coordinate.
        flags = new byte[glyph.GetGlyphs().Length];
        {
            GlyphEntry2 entry;
            for (i = 0; i < flags.Length; i++)
            {
                entry = glyph.GetGlyphs()[i];
                flags[i] = TripletEncoder.GetFlag((int)entry.GetX(), (int)entry.GetY());
                if (!entry.IsOnCurve())
                {
                    flags[i] |= 128;
                }
                streams.GetMainWriter().WriteByte(flags[i]);
            }
            {
                // Coordinates go through a bit writer on main's base stream. Flush runs so that
                // buffered bits are written before the trailing byte block.
                BitStreamWriter bits = new BitStreamWriter(streams.GetMainWriter().GetBaseStream(), true);
                for (j = 0; j < glyph.GetGlyphs().Length; j++)
                {
                    TripletEncoder.WritePoint(bits, flags[j], glyph.GetGlyphs()[j]);
                }
                bits.Flush();
                // The glyph's GetFlags bytes are encoded the same way as a group's instructions.
                WriteBytes(glyph.GetFlags(), streams);
            }
        }
    }

    /// <summary>
    /// Splits a byte block. The leading push values are read out; main gets their count and the
    /// number of bytes left after them; aux gets the push values, compressed; extra gets the
    /// leftover bytes unchanged. Both counts are cast to ushort before writing.
    /// </summary>
    internal static void WriteBytes(byte[] instructions, StreamSet streams)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream(instructions);
        try
        {
            EndianBinaryReader reader = new EndianBinaryReader(stream);
            IntList pushValues = PushDataReader.Read(reader);
            VarintCodec.WriteCount((int)(ushort)pushValues.GetCount(), streams.GetMainWriter());
            ushort remaining = (ushort)(stream.Length - stream.Position);
            VarintCodec.WriteCount((int)remaining, streams.GetMainWriter());
            WriteCompressedRun(pushValues, streams.GetAuxWriter());
            byte[] code = reader.ReadBytes((int)remaining);
            streams.GetExtraWriter().Write(code, 0, code.Length);
        }
        finally
        {
            ((System.IDisposable)stream).Dispose();
        }
    }

    /// <summary>
    /// Compresses values where one value repeats at every second position, and writes all other
    /// values as plain shorts. When i, i+2 and i+4 match, it writes the value, the value at i+1, a
    /// hop code, and the value at i+3. Code 252 means the run reaches i+6 and also writes the value
    /// at i+5; code 251 means the run stops. Example: a,b,a,c,a writes a, b, 251, c, and
    /// a,b,a,c,a,d,a writes a, b, 252, c, d.
    /// </summary>
    internal static void WriteCompressedRun(IntList values, RecordWriter5 writer)
    {
        int i = 0;
        while (i < values.GetCount())
        {
            int value = values[i];
            // Here the value two positions back already equals this one, so the value itself is
            // omitted. Only the hop code, the next value and, for 252, the value three positions
            // on are written, and the index skips past the implied repeats.
            if (i - 2 >= 0 && i + 2 < values.GetCount() && values[i - 2] == value && values[i + 2] == value)
            {
                byte hopCode = i + 4 < values.GetCount() && values[i + 4] == value ? (byte)252 : (byte)251;
                writer.WriteByte(hopCode);
                ShortCodec.WriteShort((short)values[i + 1], writer);
                i += 3;
                if (hopCode == 252)
                {
                    ShortCodec.WriteShort((short)values[i], writer);
                    i += 2;
                }
            }
            else if (i + 4 < values.GetCount() && values[i + 2] == value && values[i + 4] == value)
            {
                ShortCodec.WriteShort((short)value, writer);
                ShortCodec.WriteShort((short)values[i + 1], writer);
                byte hopCode = i + 6 < values.GetCount() && values[i + 6] == value ? (byte)252 : (byte)251;
                writer.WriteByte(hopCode);
                ShortCodec.WriteShort((short)values[i + 3], writer);
                i += 5;
                if (hopCode == 252)
                {
                    ShortCodec.WriteShort((short)values[i], writer);
                    i += 2;
                }
            }
            else
            {
                ShortCodec.WriteShort((short)values[i++], writer);
            }
        }
    }
}

/// <summary>
/// Defines an elliptic curve over the modulus taken from PackedFieldElement. Coefficients a and b
/// and the group order are parsed from hex strings, and the cofactor is one. Coordinate system 2 is
/// the only one reported as supported.
/// </summary>
internal sealed class StyleSetFactory : CurveBase
{
    public static readonly BigNumber DefaultModulus = PackedFieldElement.Modulus;

    private static readonly FieldElement[] UnitElements = new FieldElement[] { new PackedFieldElement(BigNumber.One) };

    protected readonly CurvePoint infinity;

    public StyleSetFactory() : base(DefaultModulus, true)
    {
        // The point at infinity has null coordinates and is created once per curve instance.
        infinity = new CurvePoint((ExpressionContext)this, (FieldElement)null, (FieldElement)null);
        coefficientA = FromBigNumber(new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077949900))));
        coefficientB = FromBigNumber(new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077949883))));
        order = new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077949802)));
        cofactor = BigNumber.One;
        coordinateSystem = 2;
    }

    /// <summary>
    /// Cloning constructs a new instance, which parses the constants again.
    /// </summary>
    protected override ExpressionContext CloneCurve()
    {
        return new StyleSetFactory();
    }

    public override bool SupportsCoordinateSystem(int coordinateSystem)
    {
        if (coordinateSystem == 2)
        {
            return true;
        }
        return false;
    }

    public BigNumber GetDefaultMode()
    {
        return DefaultModulus;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Expression3 GetInfinity()
    {
        return infinity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFieldSize()
    {
        return DefaultModulus.GetBitLength();
    }

    public override FieldElement FromBigNumber(BigNumber value)
    {
        return new PackedFieldElement(value);
    }

    protected internal override Expression3 CreateRawPoint(FieldElement x, FieldElement y)
    {
        return new CurvePoint((ExpressionContext)this, x, y);
    }

    protected internal override Expression3 CreateRawPoint(FieldElement x, FieldElement y, FieldElement[] z)
    {
        return new CurvePoint((ExpressionContext)this, x, y, z);
    }

    /// <summary>
    /// Packs each point's raw x limbs and then its y limbs, five each, so one point takes ten
    /// uints. Three points give a 30-entry table, with point i starting at offset 10·i. The points
    /// must hold PackedFieldElement coordinates for the casts to succeed.
    /// </summary>
    public override BatchResult CreateLookupTable(Expression3[] points, int offset, int length)
    {
        uint[] table = new uint[length * 5 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            Expression3 point = points[offset + i];
            NatArithmetic.Copy(((PackedFieldElement)(object)point.GetRawX()).Limbs, 0, table, position);
            position += 5;
            NatArithmetic.Copy(((PackedFieldElement)(object)point.GetRawY()).Limbs, 0, table, position);
            position += 5;
        }
        return new StyleSetFactory.PackedTable(this, table, length);
    }

    /// <summary>
    /// Fills a fresh limb array directly with random data; the non-zero variant below excludes
    /// zero.
    /// </summary>
    public override FieldElement RandomFieldElement(RandomSource3 random)
    {
        uint[] limbs = NatArithmetic.Create();
        FieldArithmetic2.GenerateRandom(random, limbs);
        return new PackedFieldElement(limbs);
    }

    public override FieldElement RandomNonZeroFieldElement(RandomSource3 random)
    {
        uint[] limbs = NatArithmetic.Create();
        FieldArithmetic2.GenerateNonZero(random, limbs);
        return new PackedFieldElement(limbs);
    }

    /// <summary>
    /// Keeps the packed limbs together with the owning curve and the number of points.
    /// </summary>
    private sealed class PackedTable : ItemListBase
    {
        private readonly StyleSetFactory curve;

        private readonly uint[] table;

        private readonly int count;

        internal PackedTable(StyleSetFactory curve, uint[] table, int count)
        {
            this.curve = curve;
            this.table = table;
            this.count = count;
        }
    }
}

/// <summary>
/// Supplies a pen for shape layout: the stored pen if there is one, otherwise a default-colour pen
/// of width 0.15.
/// </summary>
internal sealed class PenHolder : IShapeLayout
{
    private NodeWriter2 pen;

    public PenHolder()
    {

    }

    DrawingShape IShapeLayout.Layout(DrawingShape shape, Glyph2 glyph, AffineMatrix2 transform, System.Drawing.RectangleF bounds)
    {
        shape.SetPen(pen != null ? pen : new NodeWriter2(ColorValue2.DefaultColor, 0.15f));
        return shape;
    }

    public void ApplyLayout(FillSource2 fill)
    {

    }

    /// <summary>
    /// A null argument leaves the previously stored pen in place. Otherwise the clone, not the
    /// argument, has its width set to 0.15.
    /// </summary>
    public void ApplyOptions(NodeWriter2 options)
    {
        if (options != null)
        {
            pen = options.Clone();
            pen.SetWidth(0.15f);
        }
    }
}

/// <summary>
/// Two-element structure with a required first element and an optional second. It can be built from
/// parts, from another object or from a packed source stream, and it writes itself back as a
/// sequence.
/// </summary>
internal sealed class OptionalPairValue : NodeBase2
{
    private readonly ContentWrapper content;

    private readonly KeyInfo keyInfo;

    /// <summary>
    /// Accepts only one or two elements; any other count throws, with the count appended to the
    /// message.
    /// </summary>
    private OptionalPairValue(ArgumentList sequence)
    {
        int count = sequence.Count;
        if (count < 1 || count > 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077922039));
        }
        content = ContentWrapper.GetInstance((object)sequence[0]);
        if (count > 1)
        {
            keyInfo = KeyInfo.GetInstance((object)sequence[1]);
        }
    }

    public OptionalPairValue(ContentWrapper content) : this(content, (KeyInfo)null)
    {

    }

    public OptionalPairValue(ContentWrapper content, KeyInfo keyInfo)
    {
        this.content = content ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077922042));
        this.keyInfo = keyInfo;
    }

    /// <summary>
    /// Null gives null and an existing instance is returned as is. Anything else is converted to a
    /// sequence and parsed through the private constructor.
    /// </summary>
    public static OptionalPairValue FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        OptionalPairValue pair = value as OptionalPairValue;
        if (pair != null)
        {
            return pair;
        }
        return new OptionalPairValue(ArgumentList.GetInstance(value));
    }

    public static OptionalPairValue FromPacked(SourceStream source, bool explicitTag)
    {
        return new OptionalPairValue(ArgumentList.GetInstance(source, explicitTag));
    }

    public static OptionalPairValue FromPackedOptional(SourceStream source, bool explicitTag)
    {
        return new OptionalPairValue(ArgumentList.GetOptionalInstance(source, explicitTag));
    }

    public ContentWrapper Primary()
    {
        return content;
    }

    public KeyInfo Secondary()
    {
        return keyInfo;
    }

    /// <summary>
    /// The primary element is added with Add, and the secondary with AddOptional because it may be
    /// null.
    /// </summary>
    public override AsnObject GetStorage()
    {
        ItemList5 items = new ItemList5(2);
        items.Add((NodeBase2)content);
        items.AddOptional((NodeBase2)keyInfo);
        return new ValueCollection2(items);
    }
}

/// <summary>
/// Resolve copies the rectangle from the source. Bounds returns that copy, and GetFlags returns it
/// as path data.
/// </summary>
internal sealed class BoundsHolder : ResolvableBase
{
    private System.Drawing.RectangleF bounds;

    public BoundsHolder()
    {

    }

    public System.Drawing.RectangleF Bounds()
    {
        return bounds;
    }

    private void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    protected override void Resolve()
    {
        SetBounds(GetSource().GetBounds());
    }

    public override PathData GetFlags()
    {
        return PathData.FromRectangle(Bounds());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSet()
    {
        return Bounds().IsEmpty;
    }
}

/// <summary>
/// A single shared instance, built in the static constructor, is the parent collection for every
/// DefaultFlagsRegistry. It copies the base defaults and then sets key 31010 to a fixed combination
/// of control flags.
/// </summary>
internal sealed class DefaultFlagsRegistry : PropertyDefaults
{
    private static readonly DefaultFlagsRegistry instance;

    static DefaultFlagsRegistry()
    {
        instance = new DefaultFlagsRegistry();
        PropertyDefaults defaults = new PropertyDefaults();
        defaults.CopyTo((PropertyMap)instance, true);
        instance[31010] = (object)(ControlFlags.Reserved1 | ControlFlags.Enabled | ControlFlags.BackStyle | ControlFlags.Reserved2 | ControlFlags.WordWrap);
    }

    public DefaultFlagsRegistry()
    {

    }

    protected override PropertyMap GetParentCollection()
    {
        return instance;
    }
}

/// <summary>
/// Descriptor key holding a culture name, a primary name, an alternate name, a packed culture code
/// and an ordinal. Equality compares the base key and all five fields.
/// </summary>
internal sealed class LocaleKey : KeyBase, System.IEquatable<LocaleKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string primaryName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string cultureName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string altName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly uint lcid;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ushort ordinal;

    public LocaleKey(string primaryName, string cultureName, string altName, uint lcid, ushort ordinal) : this(primaryName, cultureName, altName, lcid, ordinal, ChunkTag.None)
    {

    }

    public LocaleKey(string primaryName, string cultureName, string altName, uint lcid, ushort ordinal, ChunkTag tag) : base(KeyKind.Desc, tag)
    {
        this.primaryName = primaryName;
        this.cultureName = cultureName;
        this.altName = altName;
        this.lcid = lcid;
        this.ordinal = ordinal;
    }

    public string PrimaryName()
    {
        return primaryName;
    }

    public string CultureName()
    {
        return cultureName;
    }

    public string AltName()
    {
        return altName;
    }

    public uint Lcid()
    {
        return lcid;
    }

    public ushort Ordinal()
    {
        return ordinal;
    }

    /// <summary>
    /// Picks one name by priority: the culture name (paired with a culture when the code decodes to
    /// one), else the primary name, else the alternate name, else an empty string. The result holds
    /// exactly one name and keeps the key's tag; a null key gives null.
    /// </summary>
    public static explicit operator LocalizedNameSet(LocaleKey key)
    {
        if (key == null)
        {
            return null;
        }
        System.Globalization.CultureInfo culture;
        LocalizedName name;
        if (!string.IsNullOrEmpty(key.CultureName()))
        {
            culture = CultureFromLcid(key.Lcid());
            if (culture != null)
            {
                name = new LocalizedName(culture, key.CultureName());
            }
            else
            {
                name = new LocalizedName(key.CultureName());
            }
        }
        else if (!string.IsNullOrEmpty(key.PrimaryName()))
        {
            name = new LocalizedName(key.PrimaryName());
        }
        else if (!string.IsNullOrEmpty(key.AltName()))
        {
            name = new LocalizedName(key.AltName());
        }
        else
        {
            name = new LocalizedName(string.Empty);
        }
        return new LocalizedNameSet(new LocalizedName[] { name }, key.GetTag());
    }

    public override bool Equals(KeyBase other)
    {
        LocaleKey key = (object)other as LocaleKey;
        return key != null && Equals(key);
    }

    public bool Equals(LocaleKey other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)this == (object)other)
        {
            return true;
        }
        return base.Equals((KeyBase)other) && string.Equals(this.PrimaryName(), other.PrimaryName()) && string.Equals(CultureName(), other.CultureName()) && string.Equals(AltName(), other.AltName()) && Lcid() == other.Lcid() && Ordinal() == other.Ordinal();
    }

    public override bool Equals(object other)
    {
        LocaleKey key = other as LocaleKey;
        return key != null && Equals(key);
    }

    public override int GetHashCode()
    {
        // Combines the key kind with the five fields.
        return HashCombiner3.Combine(GetKind(), this.PrimaryName(), CultureName(), AltName(), Lcid(), Ordinal());
    }

    /// <summary>
    /// Reads the code as four ASCII bytes from high to low. Two lowercase letters followed by two
    /// uppercase ones become a name such as 'en-US' (bytes 65 6E 55 53). Zero or any other pattern
    /// gives null.
    /// </summary>
    internal static System.Globalization.CultureInfo CultureFromLcid(uint code)
    {
        if (code == 0u)
        {
            return null;
        }
        byte first = (byte)(code >> 24);
        byte second = (byte)(code >> 16);
        byte third = (byte)(code >> 8);
        byte fourth = (byte)code;
        if (first >= 97 && first <= 122 && second >= 97 && second <= 122 && third >= 65 && third <= 90 && fourth >= 65 && fourth <= 90)
        {
            return new System.Globalization.CultureInfo(new string(new char[] { (char)first, (char)second, '-', (char)third, (char)fourth }));
        }
        return null;
    }
}

/// <summary>
/// Wraps a graphics context. After the inner context fills a block of samples, it rescales each
/// sample of a component by a per-source, per-component shift. Index and range queries pass
/// straight through to the wrapped context.
/// </summary>
internal sealed class BitFieldDecorator : GraphicsContextDecorator, IGraphicsContext, IIndexedExtended, IIndexed
{
    public int GetFirst()
    {
        return inner.GetFirst();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetLast()
    {
        return inner.GetLast();
    }

    private ColorValue shifts;

    private IGraphicsContext inner;

    public BitFieldDecorator(IGraphicsContext inner, ColorValue shifts) : base(inner)
    {
        this.inner = inner;
        this.shifts = shifts;
    }

    /// <summary>
    /// Option spec that Create registers under 'R'. Its first name also works as the switch that
    /// turns shifting off.
    /// </summary>
    private static readonly string[][] fieldNames = new string[][] { new string[] { StringTable2.Lookup(-2076516230), null, StringTable2.Lookup(-2076516236), null } };

    public static string[][] GetFieldNames()
    {
        return fieldNames;
    }

    public override RangeInfo GetValue(int first, int second)
    {
        return ((IIndexedExtended)inner).GetValue(first, second);
    }

    /// <summary>
    /// Shifts are dropped when that option is set or when the format carries none; in either case
    /// ApplyBitMask returns samples unchanged.
    /// </summary>
    public static BitFieldDecorator Create(IGraphicsContext inner, ConfigStore options, FormatSet2 format)
    {
        options.Define('R', ConfigStore.CreateSpec(fieldNames));
        if (options.GetOption(StringTable2.Lookup(-2076516230)) != null || format.BitShifts == null)
        {
            return new BitFieldDecorator(inner, null);
        }
        return new BitFieldDecorator(inner, format.BitShifts);
    }

    public PixelFormatBase DecodeBits(int component, int tileX, int tileY, RangeInfo range, PixelFormatBase pixels)
    {
        return ApplyBitMask(component, tileX, tileY, range, pixels);
    }

    /// <summary>
    /// A sample whose top BitDepth bits below the sign bit are all zero is shifted left by the
    /// shift, keeping its sign bit. A sample with any bit in the mask keeps its sign and mask bits,
    /// and any lower bits are replaced by a single bit just under the mask. Example with BitDepth
    /// 3: the mask covers bits 28–30, the remainder covers bits 0–27, and the replacement bit is
    /// bit 27.
    /// </summary>
    public PixelFormatBase ApplyBitMask(int component, int tileX, int tileY, RangeInfo range, PixelFormatBase pixels)
    {
        pixels = inner.ApplyBitMask(component, tileX, tileY, range, pixels);
        int index, value;
        int[] data;
        int width, row, column;
        bool passThrough = false;
        if (shifts == null || shifts.GetShift(GetSourceIndex(), component) == null)
        {
            passThrough = true;
        }
        if (passThrough || pixels == null)
        {
            return pixels;
        }
        data = (int[])pixels.Payload();
        _ = pixels.Width;
        _ = pixels.Height;
        // Stride gives the samples per row and Dpi the number of rows, while Offset is the
        // distance between row starts.
        width = pixels.Stride;
        int height = pixels.Dpi;
        int mask, remainder;
        int shift = (int)shifts.GetShift(GetSourceIndex(), component);
        mask = (1 << range.BitDepth) - 1 << 31 - range.BitDepth;
        remainder = ~mask & int.MaxValue;
        // The walk starts at the last sample of the last row and moves backwards; after each row,
        // gap skips the padding between rows. Example: with Alignment 0, Offset 10, width 8 and 2
        // rows, the start is 0+10·1+8−1 = 17, and the walk visits 17 down to 10, then 7 down to 0.
        int gap = pixels.Offset - width;
        index = pixels.Alignment + pixels.Offset * (height - 1) + width - 1;
        for (row = height; row > 0; row--)
        {
            column = width;
            while (column > 0)
            {
                value = data[index];
                if ((value & mask) == 0)
                {
                    data[index] = (value & int.MinValue) | (value << shift);
                }
                else if ((value & remainder) != 0)
                {
                    data[index] = (value & ~remainder) | (1 << 30 - range.BitDepth);
                }
                column--;
                index--;
            }
            index -= gap;
        }
        return pixels;
    }
}

/// <summary>
/// Reads one attribute of a formatting-warning element. One name sets the item's value. Four other
/// names are consumed but only raise a major formatting-loss warning. Any other name returns false
/// so the caller can handle it.
/// </summary>
internal sealed class FormattingWarningReader : ElementReader<FormattingWarning>
{
    public FormattingWarningReader()
    {

    }

    protected override FormattingWarning CreateItem()
    {
        return new FormattingWarning();
    }

    protected override bool ReadAttribute(DocumentContext9 context, FormattingWarning item, string elementName)
    {
        PathDataStream reader = context.GetReader();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076296959))
        {
            item.SetValue(reader.GetValue());
            return true;
        }
        if (name == StringTable2.Lookup(-2076296907) || name == StringTable2.Lookup(-2076296838) || name == StringTable2.Lookup(-2076431777) || name == StringTable2.Lookup(-2076847359))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            return true;
        }
        return false;
    }
}
