/*
 * Writes one chart's records to a ByteSink2. Emit writes a primary section and, when
 * NeedsSplitBlocks allows it, a secondary one. Each section holds axis or method bodies, a series
 * body, text-editor entries, an optional definition and one record set per group from chart.bwmy.
 * Nesting is written as the value 4147 after a parent record and 4148 when its children end, so
 * every helper keeps these two writes paired. State shared across calls is held in HeaderPending
 * and blockOpen, which track open (0,…) and (4,…) FixedRecordWriter blocks, and in
 * streamWriter.HasPendingBlock, which makes the (13,…) record appear at most once per
 * SheetStreamWriter.
 */
using System;
using System.Collections;

internal sealed class SectionWriter3
{
    /// <summary>
    /// Destination of every write in this class, so the order of calls below is the exact byte
    /// order of the output.
    /// </summary>
    [TrackedAttribute]
    private ByteSink2 sink;

    /// <summary>
    /// Only bcwf() is read from it; each ColorEntryEncoder, CellStyleEncoder and ConstantsRecord
    /// here is built from that value.
    /// </summary>
    [TrackedAttribute]
    private Workbook3 workbook;

    /// <summary>
    /// Source of the bodies, groups (bwmy), marker styles and layout values written here;
    /// EmitSectionHeader and NeedsSplitBlocks also change state on it, so writing is not read-only
    /// for the chart.
    /// </summary>
    [TrackedAttribute]
    private ChartItem chart;

    /// <summary>
    /// Shared with other writers: HasPendingBlock is read and set by EmitExceptionHeader, and
    /// GetParent().basg() feeds the position packets.
    /// </summary>
    [TrackedAttribute]
    private SheetStreamWriter streamWriter;

    /// <summary>
    /// True after a (0,0,x,0) header has been written and before a section's closing
    /// EndRecord(0,…). EmitExtraData, EmitFlagsRecord, EmitExceptionHeader and EmitMarker each open
    /// the header only when this is false, so a section gets at most one. It is internal, so other
    /// code can read or set it too.
    /// </summary>
    internal bool HeaderPending;

    /// <summary>
    /// True while a (4,0,x,0) block is open. EmitMethodBody and EmitAxisBody close it with
    /// EndRecord(4,…) before their final 4148. EmitExceptionHeader clears it before deciding
    /// whether to reopen it.
    /// </summary>
    private bool blockOpen;

    /// <summary>
    /// Stores the references as given; the chart's later state, not its state at construction, is
    /// what Emit writes.
    /// </summary>
    internal SectionWriter3(Workbook3 workbook, int index, ChartItem chart, SheetStreamWriter streamWriter, ByteSink2 sink)
    {
        this.chart = chart;
        this.streamWriter = streamWriter;
        this.sink = sink;
        this.workbook = workbook;
    }

    /// <summary>
    /// Primary section first, secondary only when split; EmitGroupCounts, called at the start of
    /// the primary section, has already written a count of 2 or 1 from the same NeedsSplitBlocks
    /// test.
    /// </summary>
    internal void Emit()
    {
        EmitPrimarySection();
        // Evaluated a second time here; its only side effect, setting avvb(true) on bwqm()[0],
        // gives the same result when repeated, so both calls agree.
        if (NeedsSplitBlocks())
        {
            EmitSecondarySection();
        }
    }

    /// <summary>
    /// Null writes nothing. Otherwise the style encoder is written first, and its IsTransparent
    /// result decides whether EmitFormatBlock must write the block even when the format is not a
    /// special type.
    /// </summary>
    private void EmitCellFormat(CellFormat8 format)
    {
        if (format == null)
        {
            return;
        }
        CellStyleEncoder encoder = new CellStyleEncoder(workbook.bcwf());
        encoder.SetStyle(format);
        encoder.Write(sink);
        EmitFormatBlock(format, encoder.IsTransparent());
    }

    /// <summary>
    /// Writes the BlockHeader3 only when the format is a special type or force is true; a picture
    /// payload follows only when the fill kind is Picture and aaas().bchw() is non-null.
    /// </summary>
    private void EmitFormatBlock(CellFormat8 format, bool force)
    {
        if (format == null)
        {
            return;
        }
        if (format.IsSpecialType() || force)
        {
            BlockHeader3 header = new BlockHeader3();
            header.bbil(format.GetFormat());
            header.Write(sink);
            EmptyPictureData picture = null;
            if (format.GetFormat().aaam() == FillKind2.Picture)
            {
                picture = format.GetFormat().aaas().bchw();
            }
            if (picture != null)
            {
                sink.bucc(4147);
                new ExceptionClause(picture).Write(sink);
                sink.bucc(4148);
            }
        }
    }

    /// <summary>
    /// Order matters: group counts, section header 0, then the bracketed body of position, axis or
    /// method bodies, editor entries, definition, primary groups, and the closing header end.
    /// </summary>
    private void EmitPrimarySection()
    {
        EmitGroupCounts();
        EmitSectionHeader(0);
        sink.bucc(4147);
        PositionPacket position = new PositionPacket(false);
        position.WriteEntityStatus(chart.bwqs(), streamWriter.GetParent().basg());
        position.Write(sink);
        // The chart's own type is the default; when groups exist, the type of the group from
        // bwmy.bqsk(false) replaces it, e.g. a chart whose first primary group is Line is written
        // with Line bodies.
        BuildOptions chartType = chart.bwqk();
        if (chart.bwmy.Count != 0)
        {
            chartType = chart.bwmy.bqsk(false).adjc();
        }
        // Bodies are written only for types passing tfa; tfj picks an axis body at index 0 over a
        // method body for bwqu(), while bwqv() is always written as axis body 1 inside this
        // branch.
        if (CheckHelper.tfa(chartType))
        {
            if (CheckHelper.tfj(chartType))
            {
                EmitAxisBody(chart.bwqu(), 0, chartType, false);
            }
            else
            {
                EmitMethodBody(chart.bwqu(), chartType, false);
            }
            EmitAxisBody(chart.bwqv(), 1, chartType, false);
            // The series body at marker 2 exists only for types passing tfd.
            if (CheckHelper.tfd(chartType))
            {
                EmitSeriesBody(chart.bwqz(), chartType);
            }
        }
        // Editor entries are written whether or not the body branch ran; EmitDebugInfo itself
        // returns early when a body has no editor.
        EmitDebugInfo(chart.bwqu());
        EmitDebugInfo(chart.bwqv());
        // bwqy()'s editor is written only when bwqz() has its own editor (akeq), not merely when
        // tfd holds.
        if (CheckHelper.tfd(chartType) && chart.bwqz() != null && chart.bwqz().akeq() != null)
        {
            EmitDebugInfo(chart.bwqy());
        }
        // A definition is written, preceded by the raw value 4149, when the kfy() kind is anything
        // but Automatic or kfw().avai() holds; EmitDefinition is called with inherit false here,
        // so it never opens the (2,4,…) block.
        if (chart.bwqs().kfy().GetKind() != AccessKind.Automatic || chart.bwqs().kfw().avai())
        {
            sink.bucc(4149);
            EmitDefinition(chart.bwqs(), false);
        }
        // Only groups whose adjf() is false go in this section. The marker flag is true only for
        // index 0, and only when that group belongs here, so at most one of the two sections gets
        // the marker.
        for (int i = 0; i < chart.bwmy.Count; i++)
        {
            if (!chart.bwmy[i].adjf())
            {
                EmitGroup(chart.bwmy[i], i == 0 && !FirstGroupIsSecondary());
            }
        }
        // Closes the (0,…) header that any helper opened during this section, so the next section
        // starts with HeaderPending false.
        if (HeaderPending)
        {
            EndRecord end = new EndRecord();
            end.aizn(0, 0, 0, 0);
            end.Write(sink);
            HeaderPending = false;
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Mirrors the primary section with index 1 and no series body; bodies come from bwqx() and
    /// bwqw(), and groups are those whose adjf() is true.
    /// </summary>
    private void EmitSecondarySection()
    {
        EmitSectionHeader(1);
        sink.bucc(4147);
        new PositionPacket(false).Write(sink);
        BuildOptions chartType = chart.bwqk();
        // bqsk(true) may return null, in which case the chart's own type from bwqk() is kept.
        DrawOptions group = chart.bwmy.bqsk(true);
        if (group != null)
        {
            chartType = group.adjc();
        }
        // secondary is passed as true, so the type-reference and return-block records are left out
        // of these bodies.
        if (CheckHelper.tfa(chartType))
        {
            if (CheckHelper.tfj(chartType))
            {
                EmitAxisBody(chart.bwqx(), 0, chartType, true);
            }
            else
            {
                EmitMethodBody(chart.bwqx(), chartType, true);
            }
            EmitAxisBody(chart.bwqw(), 1, chartType, true);
        }
        EmitDebugInfo(chart.bwqx());
        EmitDebugInfo(chart.bwqw());
        for (int i = 0; i < chart.bwmy.Count; i++)
        {
            if (chart.bwmy[i].adjf())
            {
                EmitGroup(chart.bwmy[i], i == 0 && FirstGroupIsSecondary());
            }
        }
        if (HeaderPending)
        {
            EndRecord end = new EndRecord();
            end.aizn(0, 0, 0, 0);
            end.Write(sink);
            HeaderPending = false;
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Writes a method body under marker 0. body must be non-null, because akax and the calls in
    /// EmitRecordFor dereference it. The record order is fixed: packet header, method header, line
    /// info, type record, owner header, code block, owner, secondary, type reference, extra data,
    /// then blobs.
    /// </summary>
    internal void EmitMethodBody(DocumentSource body, BuildOptions chartType, bool secondary)
    {
        new SectionMarker(0).Write(sink);
        sink.bucc(4147);
        EmitPacketHeader(0, body, chartType);
        new MethodHeader(body).Write(sink);
        EmitLineInfo(body);
        EmitRecordFor(body, chartType);
        EmitOwnerHeader(body);
        EmitCodeBlock(body);
        EmitOwnerRecord(body);
        EmitSecondaryRecord(body);
        // Secondary bodies skip the type reference, so the plot record appears only in the primary
        // section.
        if (!secondary)
        {
            EmitTypeReference(chartType);
        }
        EmitExtraData(body, false);
        // Each akax entry is cast to byte[], so any other element type throws
        // InvalidCastException.
        if (body.akax != null)
        {
            for (int i = 0; i < body.akax.Count; i++)
            {
                RawBlob blob = new RawBlob();
                blob.cboz((byte[])body.akax[i]);
                blob.Write(sink);
            }
        }
        // Closes the block opened by EmitExceptionHeader or EmitExtraData during this body, so the
        // next body starts without an open block.
        if (blockOpen)
        {
            EndRecord end = new EndRecord();
            end.aizn(4, 0, 0, 0);
            end.Write(sink);
            blockOpen = false;
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Same layout as a method body but under marker axisIndex (0 or 1), with a RecordEncoder and a
    /// flags record in place of the packet and method headers.
    /// </summary>
    private void EmitAxisBody(DocumentSource body, byte axisIndex, BuildOptions chartType, bool secondary)
    {
        new SectionMarker(axisIndex).Write(sink);
        sink.bucc(4147);
        RecordEncoder encoder = new RecordEncoder();
        encoder.EncodeRecord(body);
        encoder.Write(sink);
        EmitFlagsRecord(body);
        EmitLineInfo(body);
        EmitSignatureRecord(body, chartType);
        EmitOwnerHeader(body);
        EmitCodeBlock(body);
        EmitOwnerRecord(body);
        EmitSecondaryRecord(body);
        if (!secondary)
        {
            // The return block is written only for primary bodies whose type passes tey.
            if (CheckHelper.tey(chartType))
            {
                EmitReturnBlock();
            }
        }
        EmitExtraData(body, true);
        if (blockOpen)
        {
            EndRecord end = new EndRecord();
            end.aizn(4, 0, 0, 0);
            end.Write(sink);
            blockOpen = false;
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Returns without writing anything unless there is at least one akay entry or akaz is
    /// non-null; an empty but non-null akay list alone counts as nothing to write.
    /// </summary>
    private void EmitExtraData(DocumentSource body, bool isAxis)
    {
        if ((body.akay == null || body.akay.Count <= 0) && body.akaz == null)
        {
            return;
        }
        // Opens the section's header once; later helpers see HeaderPending and skip it.
        if (!HeaderPending)
        {
            FixedRecordWriter header = new FixedRecordWriter();
            header.WriteFields(0, 0, 0, 0);
            header.Write(sink);
            HeaderPending = true;
        }
        if (!blockOpen)
        {
            // The third field marks the caller: 1 for axis bodies, 0 for method bodies.
            int mode = (isAxis ? 1 : 0);
            FixedRecordWriter block = new FixedRecordWriter();
            block.WriteFields(4, 0, mode, 0);
            block.Write(sink);
            blockOpen = true;
        }
        if (body.akay != null && body.akay.Count > 0)
        {
            // Each akay entry is cast to byte[] and written as its own ByteArrayRecord, in list
            // order.
            for (int i = 0; i < body.akay.Count; i++)
            {
                ByteArrayRecord record = new ByteArrayRecord();
                record.bzrt((byte[])body.akay[i]);
                record.Write(sink);
            }
        }
        if (body.akaz != null)
        {
            PrefixedBuffer buffer = new PrefixedBuffer();
            buffer.SetData(body.akaz);
            buffer.Write(sink);
        }
    }

    /// <summary>
    /// body may be null here: the LineRecord is still written, unfilled, and the helpers that
    /// follow each return early on null.
    /// </summary>
    private void EmitSeriesBody(DocumentSource body, BuildOptions chartType)
    {
        new SectionMarker(2).Write(sink);
        sink.bucc(4147);
        EmitPacketHeader(2, body, chartType);
        EmitLineInfo(body);
        LineRecord line = new LineRecord();
        if (body != null)
        {
            line.bzvq(body);
        }
        line.Write(sink);
        EmitOwnerHeader(body);
        EmitCodeBlock(body);
        EmitOwnerRecord(body);
        EmitSecondaryRecord(body);
        sink.bucc(4148);
    }

    /// <summary>
    /// Writes only marker 3 and an empty-bodied packet header, passing null so CopyHeader is
    /// skipped.
    /// </summary>
    private void EmitPlaceholderBody(BuildOptions chartType)
    {
        new SectionMarker(3).Write(sink);
        sink.bucc(4147);
        EmitPacketHeader(3, null, chartType);
        sink.bucc(4148);
    }

    /// <summary>
    /// Writes a KindRecord(3) colour entry and cell format for bwrq(), but only when the type
    /// passes tey and bwrt() is non-null.
    /// </summary>
    internal void EmitTypeReference(BuildOptions chartType)
    {
        if (CheckHelper.tey(chartType) && chart.bwrt() != null)
        {
            Plot plot = chart.bwrq();
            new KindRecord(3).Write(sink);
            ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
            colors.UpdateFromEntryFlagged(plot.bxqv(), false);
            colors.Write(sink);
            EmitCellFormat(plot);
        }
    }

    /// <summary>
    /// Same shape as EmitTypeReference, driven by bwrn() and gated only on bwrp() being non-null.
    /// </summary>
    internal void EmitReturnBlock()
    {
        if (chart.bwrp() != null)
        {
            ResultBlock result = chart.bwrn();
            new KindRecord(3).Write(sink);
            ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
            colors.UpdateFromEntryFlagged(result.bxqv(), false);
            colors.Write(sink);
            EmitCellFormat(result);
        }
    }

    /// <summary>
    /// Three outcomes: null body writes nothing; akey() false writes KindRecord(0) with a default
    /// encoder set by ApplyStateThree; akey() true writes KindRecord(0) with akds() only when
    /// akdt() is non-null.
    /// </summary>
    internal void EmitCodeBlock(DocumentSource body)
    {
        if (body == null)
        {
            return;
        }
        if (!body.akey())
        {
            new KindRecord(0).Write(sink);
            ColorEntryEncoder defaults = new ColorEntryEncoder(workbook.bcwf());
            defaults.ApplyStateThree();
            defaults.Write(sink);
            return;
        }
        if (body.akdt() == null)
        {
            return;
        }
        new KindRecord(0).Write(sink);
        ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
        colors.UpdateFromEntryFlagged(body.akds(), true);
        colors.Write(sink);
    }

    /// <summary>
    /// Writes a font reference as an IntegerRecord. A font's tjo() replaces index when it is zero
    /// or more. Without segments, a negative index writes nothing. With segments, the encoder
    /// either returns a replacement value, or returns -1 and writes its own data after the index.
    /// Example: font null, index 5, segments null writes IntegerRecord(5).
    /// </summary>
    private void EmitFontIndex(FontSpec font, int index, int length, ArrayList segments)
    {
        // Nothing to write when there is no font and the index is the -1 sentinel.
        if (font == null && index == -1)
        {
            return;
        }
        if (font != null && font.tjo() >= 0)
        {
            index = font.tjo();
        }
        if (segments == null)
        {
            if (index >= 0)
            {
                new IntegerRecord(index).Write(sink);
            }
            return;
        }
        SegmentEncoder encoder = new SegmentEncoder();
        int encoded = encoder.EncodeSegments(length, index, segments);
        // -1 from EncodeSegments means the segments could not be folded into one value, so the
        // index and the encoder's data are both written.
        if (encoded == -1)
        {
            new IntegerRecord(index).Write(sink);
            encoder.Write(sink);
        }
        else
        {
            new IntegerRecord(encoded).Write(sink);
        }
    }

    /// <summary>
    /// Writes the editor attached to body as an XfRecord bracket: position, font, text, an optional
    /// definition, a frame header and optional raw payload records. Editors with no text are
    /// written only when IsDefault() holds.
    /// </summary>
    internal void EmitDebugInfo(DocumentSource body)
    {
        TextEditor editor = body.akeq();
        if (editor == null)
        {
            return;
        }
        bool hasText = !string.IsNullOrEmpty(editor.ResolveText());
        if (!hasText && !editor.IsDefault())
        {
            return;
        }
        XfRecord xf = new XfRecord();
        // layout is read at indices 0 to 4 when the font block is built below, so BuildFromCell's
        // result must have at least five entries in that case.
        int[] layout = xf.BuildFromCell(editor);
        xf.Write(sink);
        sink.bucc(4147);
        // && binds tighter than ||, so this is khr()!=0, or kht()!=0, or all of: min or max
        // non-zero, kfp() or kfq(), and SourceControl non-null. Example: khr()=0, kht()=0, min=0,
        // max=10, kfp() true and SourceControl set gives true.
        if (editor.khr() != 0 || editor.kht() != 0 || (editor.MinimumValue() != 0 || editor.MaximumValue() != 0) && (editor.kfp() || editor.kfq()) && editor.SourceControl != null && editor.SourceControl != null)
        {
            PositionPacket position = new PositionPacket(false);
            position.WriteSpriteState(editor, streamWriter.GetParent().basg());
            position.Write(sink);
        }
        // The text length is passed only when there is text, so segment encoding sees 0 for empty
        // editors.
        EmitFontIndex(editor.kgg(), editor.kgj(), hasText ? editor.ResolveText().Length : 0, editor.GetEntries());
        ScopeEnd scope = new ScopeEnd();
        scope.buph();
        scope.Write(sink);
        if (hasText)
        {
            new StringRecord(editor.ResolveText()).Write(sink);
        }
        bool wroteDefinition = false;
        if (editor.IsUnavailable())
        {
            // EmitDefinition returns true only when kfm() is non-null, and with inherit true it
            // has then already written the (2,4,0,0) opener.
            wroteDefinition = EmitDefinition(editor, true);
        }
        bool hasExtra = editor.kec != null;
        // hasBlock says whether a (2,…) block will be closed at the end; a written definition
        // counts because its opener is still open.
        bool hasBlock = (hasExtra || editor.kfn() != null || editor.kee != null) | wroteDefinition;
        FrameHeader frame = new FrameHeader();
        // Default, Area and Column map to frame types 3, 2 and 7; other kinds leave the
        // FrameHeader's type as constructed.
        switch (body.akdc())
        {
            case BodyKind.Default:
                frame.SetType(3);
                break;
            case BodyKind.Area:
                frame.SetType(2);
                break;
            case BodyKind.Column:
                frame.SetType(7);
                break;
        }
        frame.Write(sink);
        // The opener is skipped after a definition, so the (2,4,…) block is opened exactly once
        // before the EndRecord(2,…) below. kind is 1 for Area, 2 for Column and 0 otherwise.
        if (hasBlock && !wroteDefinition)
        {
            byte kind = 0;
            switch (body.akdc())
            {
                case BodyKind.Area:
                    kind = 1;
                    break;
                case BodyKind.Column:
                    kind = 2;
                    break;
            }
            FixedRecordWriter writer = new FixedRecordWriter();
            writer.WriteFields(2, 4, kind, 0);
            writer.Write(sink);
        }
        if (hasExtra)
        {
            // The checksum stays 0 when kgo() holds. Otherwise, with khr()=5 and kht()=3, it is
            // 5^3=6, then 6^1=7.
            int checksum = 0;
            if (!editor.kgo())
            {
                checksum = (editor.khr() ^ editor.kht()) ^ 1;
            }
            // Overwrites bytes 12 to 15 of kec in place, so kec must be at least 16 bytes long or
            // Array.Copy throws.
            Array.Copy(BitConverter.GetBytes(checksum), 0, editor.kec, 12, 4);
            int extraLength = editor.kec.Length;
            // Raw record of two fixed bytes, the first two bytes of BitConverter's form of the
            // length, then the payload; the same four-byte prefix shape is used for the kfn() and
            // kee records below.
            byte[] extraRecord = new byte[extraLength + 4];
            extraRecord[0] = 157;
            extraRecord[1] = 8;
            Array.Copy(BitConverter.GetBytes(extraLength), 0, extraRecord, 2, 2);
            Array.Copy(editor.kec, 0, extraRecord, 4, extraLength);
            sink.bucc(extraRecord);
        }
        FontSpec font = editor.kgg();
        // The font record is written only when both kfn() and a font exist; its length comes from
        // kfn(), not from the font block.
        if (editor.kfn() != null && font != null)
        {
            AttributeRecord2 attribute = new AttributeRecord2();
            attribute.cban(SheetStreamWriter.BuildFontBlock(font, layout[0], layout[1], layout[2], layout[3], layout[4]));
            int fontLength = editor.kfn().Length;
            byte[] fontRecord = new byte[fontLength + 4];
            fontRecord[0] = 165;
            fontRecord[1] = 8;
            Array.Copy(BitConverter.GetBytes(fontLength), 0, fontRecord, 2, 2);
            Array.Copy(editor.kfn(), 0, fontRecord, 4, fontLength);
            sink.bucc(fontRecord);
        }
        if (editor.kee != null)
        {
            int validationLength = editor.kee.Length;
            byte[] validationRecord = new byte[validationLength + 4];
            validationRecord[0] = 158;
            validationRecord[1] = 8;
            Array.Copy(BitConverter.GetBytes(validationLength), 0, validationRecord, 2, 2);
            Array.Copy(editor.kee, 0, validationRecord, 4, validationLength);
            sink.bucc(validationRecord);
        }
        // Closes the (2,…) block opened either above or by EmitDefinition.
        if (hasBlock)
        {
            EndRecord end = new EndRecord();
            end.aizn(2, 0, 0, 0);
            end.Write(sink);
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Surface types clear the given flags before the body's header fields are copied; a null body
    /// leaves the header with only that change.
    /// </summary>
    private void EmitPacketHeader(int flags, DocumentSource body, BuildOptions chartType)
    {
        PacketHeader4 header = new PacketHeader4();
        switch (chartType)
        {
            case BuildOptions.Surface3D:
            case BuildOptions.SurfaceWireframe3D:
            case BuildOptions.SurfaceContour:
            case BuildOptions.SurfaceContourWireframe:
                header.ClearFlags(flags);
                break;
        }
        if (body != null)
        {
            header.CopyHeader(body);
        }
        header.Write(sink);
    }

    /// <summary>
    /// Returns true only when bwqm() has more than one entry and either bwmy.bqsl() holds or
    /// bwqw().akey() holds. In the latter case it also sets avvb(true) on the first bwqm() entry
    /// before returning.
    /// </summary>
    internal bool NeedsSplitBlocks()
    {
        if (chart.bwqm().Count <= 1)
        {
            return false;
        }
        if (chart.bwmy.bqsl())
        {
            return true;
        }
        if (chart.bwqw().akey())
        {
            chart.bwqm()[0].avvb(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes 4166 and 2, then the section count: 2 when the secondary section will follow, else 1.
    /// </summary>
    private void EmitGroupCounts()
    {
        sink.bucd(4166);
        sink.bucd(2);
        if (NeedsSplitBlocks())
        {
            sink.bucd(2);
        }
        else
        {
            sink.bucd(1);
        }
    }

    /// <summary>
    /// Writes 4161 and 18, the section index as a short, then four layout values from bwqs() in the
    /// order bexy, bexz, beyb, beya.
    /// </summary>
    private void EmitSectionHeader(int sectionIndex)
    {
        sink.bucd(4161);
        sink.bucd(18);
        sink.bucc((short)sectionIndex);
        // When beyb()+beya() is 0, the chart's flags are all cleared, so the values written below
        // are the cleared ones.
        if (chart.bwqs().beyb() + chart.bwqs().beya() == 0)
        {
            chart.bwou(false, false);
            chart.bwqs().kfs(false);
            chart.bwqs().kgr(false);
            chart.bwqs().kgf(false);
            chart.bwqs().kgq(false);
            chart.bwqs().kfm(false);
            if (chart.bwsp() != null)
            {
                // The value from bucd() is saved and handed back to bucc after bwsp() is written,
                // so the later writes continue from that saved value. bwou(null) then detaches
                // bwsp(), so this happens once per chart.
                long pos = sink.bucd();
                sink.bucc(chart.bwsp().ahcx);
                chart.bwsp().ahcy(chart);
                chart.bwsp().Write(sink);
                sink.bucc(pos);
                chart.bwou((cqr)null);
            }
        }
        sink.bucc(chart.bwqs().bexy());
        sink.bucc(chart.bwqs().bexz());
        sink.bucc(chart.bwqs().beyb());
        sink.bucc(chart.bwqs().beya());
    }

    /// <summary>
    /// Writes a KindRecord(1) colour entry only when body and akez() are non-null and akfa().avai()
    /// holds.
    /// </summary>
    internal void EmitOwnerRecord(DocumentSource body)
    {
        if (body == null || body.akez() == null || !body.akfa().avai())
        {
            return;
        }
        new KindRecord(1).Write(sink);
        ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
        colors.UpdateFromEntryFlagged(body.akfa(), false);
        colors.Write(sink);
    }

    /// <summary>
    /// Writes a KindRecord(2) colour entry under the same three-part guard, using akfb() and
    /// akfc().
    /// </summary>
    internal void EmitSecondaryRecord(DocumentSource body)
    {
        if (body == null || body.akfb() == null || !body.akfc().avai())
        {
            return;
        }
        new KindRecord(2).Write(sink);
        ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
        colors.UpdateFromEntryFlagged(body.akfc(), false);
        colors.Write(sink);
    }

    /// <summary>
    /// Does nothing when akek() is 0. Otherwise it opens the header and block as needed, writes a
    /// NodeRecord, and writes a panel's records between tag 16 and close 16.
    /// </summary>
    internal void EmitFlagsRecord(DocumentSource body)
    {
        if (body.akek() == 0)
        {
            return;
        }
        if (!HeaderPending)
        {
            FixedRecordWriter header = new FixedRecordWriter();
            // The header's third field is 1 when akfd() is false, the opposite of EmitExtraData's
            // fixed 0.
            header.WriteFields(0, 0, !body.akfd() ? 1 : 0, 0);
            header.Write(sink);
            HeaderPending = true;
        }
        if (!blockOpen)
        {
            byte kind = 0;
            // Area gives block kind 1, Column 2, and any other kind 0, the same mapping as in
            // EmitDebugInfo.
            BodyKind bodyKind = body.akdc();
            if (bodyKind == BodyKind.Area)
            {
                kind = 1;
            }
            else if (bodyKind == BodyKind.Column)
            {
                kind = 2;
            }
            FixedRecordWriter block = new FixedRecordWriter();
            block.WriteFields(4, 0, kind, 0);
            block.Write(sink);
            blockOpen = true;
        }
        NodeRecord node = new NodeRecord();
        node.kja(body.akep(), body.akek(), body.akem());
        node.Write(sink);
        EditorPanel panel = body.akeo();
        if (panel != null)
        {
            TagRecord tag = new TagRecord();
            tag.atlk(16);
            tag.Write(sink);
            // One CompositeRecord is reused: each ond(...) call loads new content and the Write
            // after it emits that content, so every ond must be followed by Write before the next
            // load.
            CompositeRecord record = new CompositeRecord();
            record.ond(body, panel);
            record.Write(sink);
            record.ond();
            record.Write(sink);
            record.ond(panel, streamWriter.GetParent().basg());
            record.Write(sink);
            // The font entry is written only when ond reports that it produced one.
            if (record.ond(panel.kgg(), panel.kgj()))
            {
                record.Write(sink);
            }
            record.ond(panel.GetLinkedBytes());
            record.Write(sink);
            if (panel.ResolveText() != null && panel.ResolveText().Length != 0)
            {
                record.ond(panel.ResolveText());
                record.Write(sink);
            }
            // The style, fill and format entries are written only for panels where khg() is false
            // and IsReadOnly() is true.
            if (!panel.khg() && panel.IsReadOnly())
            {
                record.ond(panel.kgs(), (CellStyle2)panel);
                record.Write(sink);
                record.ond();
                record.Write(sink);
                record.ond(panel.kfw(), workbook.bcwf());
                record.Write(sink);
                record.ond(panel.kfy(), workbook.bcwf());
                record.Write(sink);
                record.ond(panel.kfy(), workbook.bcwf(), sink);
                record.onf();
                record.Write(sink);
            }
            record.one();
            record.Write(sink);
            record.onf();
            record.Write(sink);
            CloseRecord close = new CloseRecord();
            close.zav(16);
            close.Write(sink);
        }
    }

    /// <summary>
    /// Scatter, bubble and surface types write a LineRecord, filled only when akdz() holds. All
    /// other types go through EmitExceptionHeader, which always fills its LineRecord.
    /// </summary>
    internal void EmitRecordFor(DocumentSource body, BuildOptions chartType)
    {
        switch (chartType)
        {
            case BuildOptions.Bubble:
            case BuildOptions.Bubble3D:
            case BuildOptions.Scatter:
            case BuildOptions.ScatterConnectedByCurvesWithDataMarker:
            case BuildOptions.ScatterConnectedByCurvesWithoutDataMarker:
            case BuildOptions.ScatterConnectedByLinesWithDataMarker:
            case BuildOptions.ScatterConnectedByLinesWithoutDataMarker:
            case BuildOptions.Surface3D:
            case BuildOptions.SurfaceWireframe3D:
            case BuildOptions.SurfaceContour:
            case BuildOptions.SurfaceContourWireframe:
                {
                    LineRecord line = new LineRecord();
                    if (body.akdz())
                    {
                        line.bzvq(body);
                    }
                    line.Write(sink);
                    break;
                }
            default:
                EmitExceptionHeader(body);
                break;
        }
    }

    /// <summary>
    /// Writes a filled LineRecord only when akdz() holds; otherwise nothing.
    /// </summary>
    internal void EmitSignatureRecord(DocumentSource body, BuildOptions chartType)
    {
        if (body.akdz())
        {
            LineRecord line = new LineRecord();
            line.bzvq(body);
            line.Write(sink);
        }
    }

    /// <summary>
    /// Writes a font reference from akeg() without segments or text length, when body and akeg()
    /// are both non-null.
    /// </summary>
    internal void EmitOwnerHeader(DocumentSource body)
    {
        if (body != null && body.akeg() != null)
        {
            EmitFontIndex(body.akeg().bbiz, body.akeg().bbka(), 0, null);
        }
    }

    /// <summary>
    /// Clears blockOpen first, then opens a (4,0,0,0) block only when there are akax blobs, a
    /// non-default level, or akeh()==1 with akei() false. The LineRecord is written either way.
    /// </summary>
    internal void EmitExceptionHeader(DocumentSource body)
    {
        ImplementationInfo info = body.akeg();
        blockOpen = false;
        // 100 stands in for a missing ImplementationInfo, so a null akeg() alone never opens the
        // block.
        int level = ((info != null) ? info.bbkj() : 100);
        if (body.akax != null || (level != 100 || body.akeh() == 1 && !body.akei()))
        {
            blockOpen = true;
            FixedRecordWriter writer = new FixedRecordWriter();
            // The (13,…) record goes once per SheetStreamWriter, because its flag lives on that
            // shared object.
            if (!streamWriter.HasPendingBlock)
            {
                writer.WriteFields(13, 0, 0, 0);
                writer.Write(sink);
                streamWriter.HasPendingBlock = true;
            }
            if (!HeaderPending)
            {
                // The same FixedRecordWriter is reloaded and written up to three times; each
                // WriteFields must be followed by its own Write.
                writer.WriteFields(0, 0, !body.akfd() ? 1 : 0, 0);
                writer.Write(sink);
                HeaderPending = true;
            }
            writer.WriteFields(4, 0, 0, 0);
            writer.Write(sink);
            ArgumentRecord argument = new ArgumentRecord();
            argument.afin(level, body.akei());
            argument.Write(sink);
        }
        LineRecord line = new LineRecord();
        line.bzvq(body);
        line.Write(sink);
    }

    /// <summary>
    /// Writes both sides' indices in one RangeRecord2, with -1 for an empty side, then each
    /// non-empty side's selection between tag 17 and close 17. Returns with nothing written when
    /// both sides are empty.
    /// </summary>
    internal void EmitRangeChanges(DocumentSource first, DocumentSource second)
    {
        // A side is empty when akek() is 0 or akep() is false.
        bool firstEmpty = first.akek() == 0 || !first.akep();
        bool secondEmpty = second.akek() == 0 || !second.akep();
        if (firstEmpty && secondEmpty)
        {
            return;
        }
        int firstIndex = -1;
        int secondIndex = -1;
        if (!firstEmpty)
        {
            // With kge() present the index comes from the selection's tjo(); otherwise kgj() is
            // used directly.
            if (first.aken().kge() != null)
            {
                firstIndex = first.aken().GetSelection().tjo();
            }
            else
            {
                firstIndex = first.aken().kgj();
            }
        }
        if (!secondEmpty)
        {
            if (second.aken().kge() != null)
            {
                secondIndex = second.aken().GetSelection().tjo();
            }
            else
            {
                secondIndex = second.aken().kgj();
            }
        }
        RangeRecord2 range = new RangeRecord2();
        range.quh(firstIndex, secondIndex);
        range.Write(sink);
        TagRecord tag = new TagRecord();
        tag.atlk(17);
        tag.Write(sink);
        CompositeRecord record = new CompositeRecord();
        if (firstIndex != -1)
        {
            record.ond(first.aken().GetSelection());
            record.Write(sink);
            // The extra til() entry is written only for sides whose aken() reports IsSelected().
            if (first.aken().IsSelected())
            {
                record.ond(first.aken().GetSelection().til());
                record.Write(sink);
            }
        }
        if (secondIndex != -1)
        {
            record.ond(second.aken().GetSelection());
            record.Write(sink);
            if (second.aken().IsSelected())
            {
                record.ond(second.aken().GetSelection().til());
                record.Write(sink);
            }
        }
        CloseRecord close = new CloseRecord();
        close.zav(17);
        close.Write(sink);
    }

    /// <summary>
    /// Writes at most one 4174/2/value triple from akeg(). A non-empty bbjg selects bbjh as the
    /// value; otherwise bbkg() is written when it is non-zero or bbji is false.
    /// </summary>
    internal void EmitLineInfo(DocumentSource body)
    {
        if (body == null || body.akeg() == null)
        {
            return;
        }
        ImplementationInfo info = body.akeg();
        if (!string.IsNullOrEmpty(info.bbjg))
        {
            // The cast to ushort keeps the low 16 bits, e.g. 70000 becomes 70000-65536=4464.
            ushort value = (ushort)info.bbjh;
            sink.bucd(4174);
            sink.bucd(2);
            sink.bucc(value);
            return;
        }
        if (info.bbkg() != 0 || !info.bbji)
        {
            sink.bucd(4174);
            sink.bucd(2);
            sink.bucc((ushort)info.bbkg());
        }
    }

    /// <summary>
    /// Reads index 0 without a count check, so bwmy must hold at least one group when this runs;
    /// both callers call it only inside their loops.
    /// </summary>
    private bool FirstGroupIsSecondary()
    {
        return chart.bwmy[0].adjf();
    }

    /// <summary>
    /// Writes one group: a header and a 4147 bracket, a type-specific record, then optional drop,
    /// marker, value packets, source entries and group state, closed by 4148.
    /// </summary>
    private void EmitGroup(DrawOptions group, bool withMarker)
    {
        BuildOptions chartType = group.adjc();
        HeaderPacket header = new HeaderPacket();
        // The length field comes from adjd(), and the final flag is set when adjs() holds.
        header.SetLengthField(group.adjd());
        if (group.adjs())
        {
            header.SetFinalFlag();
        }
        header.Write(sink);
        sink.bucc(4147);
        // Each family of types writes its own record. Only the bar/column, line, 3-D pie, area,
        // surface and cone/cylinder/pyramid families follow it with EmitContext.
        switch (chartType)
        {
            case BuildOptions.Bar:
            case BuildOptions.BarStacked:
            case BuildOptions.Bar100PercentStacked:
            case BuildOptions.Bar3DClustered:
            case BuildOptions.Bar3DStacked:
            case BuildOptions.Bar3D100PercentStacked:
            case BuildOptions.Column:
            case BuildOptions.ColumnStacked:
            case BuildOptions.Column100PercentStacked:
            case BuildOptions.Column3D:
            case BuildOptions.Column3DClustered:
            case BuildOptions.Column3DStacked:
            case BuildOptions.Column3D100PercentStacked:
                {
                    // Bar and column types pass adjt() as the second value, while the cone,
                    // cylinder and pyramid family below passes the chart's bwpy().
                    KeyBlobHeader bar = new KeyBlobHeader(group.adjv(), group.adjt());
                    bar.SetAlgorithm(chartType, group.adkf());
                    bar.Write(sink);
                    EmitContext();
                    break;
                }
            case BuildOptions.Line:
            case BuildOptions.LineStacked:
            case BuildOptions.Line100PercentStacked:
            case BuildOptions.LineWithDataMarkers:
            case BuildOptions.LineStackedWithDataMarkers:
            case BuildOptions.Line100PercentStackedWithDataMarkers:
            case BuildOptions.Line3D:
                {
                    TypeSpecRecord line = new TypeSpecRecord();
                    line.bdly(group.adjc());
                    line.Write(sink);
                    EmitContext();
                    break;
                }
            case BuildOptions.Pie3D:
            case BuildOptions.Pie3DExploded:
                new MemberRefRecord(group).Write(sink);
                EmitContext();
                break;
            case BuildOptions.PiePie:
            case BuildOptions.PieBar:
                new RecordHeader4(group).Write(sink);
                // The row bitmap follows only when adjz() is non-null and non-empty.
                if (group.adjz() != null && group.adjz().Length != 0)
                {
                    new RowBitmapRecord(group).Write(sink);
                }
                break;
            case BuildOptions.Pie:
            case BuildOptions.PieExploded:
                new MemberRefRecord(group).Write(sink);
                break;
            case BuildOptions.Scatter:
            case BuildOptions.ScatterConnectedByCurvesWithDataMarker:
            case BuildOptions.ScatterConnectedByCurvesWithoutDataMarker:
            case BuildOptions.ScatterConnectedByLinesWithDataMarker:
            case BuildOptions.ScatterConnectedByLinesWithoutDataMarker:
                new LiteralRecord(group).Write(sink);
                break;
            case BuildOptions.Area:
            case BuildOptions.AreaStacked:
            case BuildOptions.Area100PercentStacked:
            case BuildOptions.Area3D:
            case BuildOptions.Area3DStacked:
            case BuildOptions.Area3D100PercentStacked:
                {
                    PrimitiveTypeRecord area = new PrimitiveTypeRecord();
                    area.ankz(chartType);
                    area.Write(sink);
                    EmitContext();
                    break;
                }
            case BuildOptions.Doughnut:
            case BuildOptions.DoughnutExploded:
                new MemberRefRecord(group).Write(sink);
                break;
            case BuildOptions.RadarFilled:
                new PacketHeader3(group).Write(sink);
                break;
            case BuildOptions.Radar:
            case BuildOptions.RadarWithDataMarkers:
                new ArrayShapeRecord(group).Write(sink);
                break;
            case BuildOptions.Surface3D:
            case BuildOptions.SurfaceWireframe3D:
            case BuildOptions.SurfaceContour:
            case BuildOptions.SurfaceContourWireframe:
                {
                    PacketHeader5 surface = new PacketHeader5();
                    surface.SetFlags(chartType, group);
                    surface.Write(sink);
                    EmitContext();
                    break;
                }
            case BuildOptions.Bubble:
            case BuildOptions.Bubble3D:
                new LiteralRecord(group).Write(sink);
                break;
            case BuildOptions.Cone:
            case BuildOptions.ConeStacked:
            case BuildOptions.Cone100PercentStacked:
            case BuildOptions.ConicalBar:
            case BuildOptions.ConicalBarStacked:
            case BuildOptions.ConicalBar100PercentStacked:
            case BuildOptions.ConicalColumn3D:
            case BuildOptions.Cylinder:
            case BuildOptions.CylinderStacked:
            case BuildOptions.Cylinder100PercentStacked:
            case BuildOptions.CylindricalBar:
            case BuildOptions.CylindricalBarStacked:
            case BuildOptions.CylindricalBar100PercentStacked:
            case BuildOptions.CylindricalColumn3D:
            case BuildOptions.Pyramid:
            case BuildOptions.PyramidStacked:
            case BuildOptions.Pyramid100PercentStacked:
            case BuildOptions.PyramidBar:
            case BuildOptions.PyramidBarStacked:
            case BuildOptions.PyramidBar100PercentStacked:
            case BuildOptions.PyramidColumn3D:
                {
                    KeyBlobHeader shape = new KeyBlobHeader(group.adjv(), chart.bwpy());
                    shape.SetAlgorithm(chartType, group.adkf());
                    shape.Write(sink);
                    EmitContext();
                    break;
                }
            default:
                // Any type not listed above throws a FormulaException, so nothing past the header
                // and 4147 is written for that group.
                throw new FormulaException(ErrorKind.Chart, StringPool.Lookup(-188056437));
        }
        // The iry record is written for every group whenever bwqv()'s akek() is non-zero,
        // independent of the group's own settings.
        if (chart.bwqv().akek() != 0)
        {
            iry dropBars = new iry();
            dropBars.btax();
            dropBars.Write(sink);
        }
        // The marker needs both the chart's bwre() and the flag from the caller, which is true for
        // at most one group.
        if (chart.bwre() && withMarker)
        {
            EmitMarker();
        }
        if (group.adjn())
        {
            EmitValuePackets(group);
        }
        // Source entries are written in the order 3, 2, 0, 1; kind 3 also needs the type to pass
        // tez.
        if (group.adkj() && CheckHelper.tez(chartType))
        {
            EmitSourceEntry(3, group.adkg());
        }
        if (group.adjj())
        {
            EmitSourceEntry(2, group.adjk());
        }
        if (group.adjl())
        {
            EmitSourceEntry(0, group.adjm());
        }
        if (group.adjh())
        {
            EmitSourceEntry(1, group.adji());
        }
        // Group state is written only for the types listed here. For example, Line gets it but
        // LineWithDataMarkers does not.
        switch (chartType)
        {
            case BuildOptions.Bubble3D:
            case BuildOptions.Cone:
            case BuildOptions.ConeStacked:
            case BuildOptions.Cone100PercentStacked:
            case BuildOptions.ConicalBar:
            case BuildOptions.ConicalBarStacked:
            case BuildOptions.ConicalBar100PercentStacked:
            case BuildOptions.ConicalColumn3D:
            case BuildOptions.Cylinder:
            case BuildOptions.CylinderStacked:
            case BuildOptions.Cylinder100PercentStacked:
            case BuildOptions.CylindricalBar:
            case BuildOptions.CylindricalBarStacked:
            case BuildOptions.CylindricalBar100PercentStacked:
            case BuildOptions.CylindricalColumn3D:
            case BuildOptions.DoughnutExploded:
            case BuildOptions.Line:
            case BuildOptions.LineStacked:
            case BuildOptions.Line100PercentStacked:
            case BuildOptions.PieExploded:
            case BuildOptions.Pie3DExploded:
            case BuildOptions.Pyramid:
            case BuildOptions.PyramidStacked:
            case BuildOptions.Pyramid100PercentStacked:
            case BuildOptions.PyramidBar:
            case BuildOptions.PyramidBarStacked:
            case BuildOptions.PyramidBar100PercentStacked:
            case BuildOptions.PyramidColumn3D:
            case BuildOptions.Radar:
            case BuildOptions.Scatter:
            case BuildOptions.ScatterConnectedByCurvesWithDataMarker:
            case BuildOptions.ScatterConnectedByCurvesWithoutDataMarker:
            case BuildOptions.ScatterConnectedByLinesWithoutDataMarker:
                EmitGroupState(group);
                break;
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Writes a SourceFileRecord of the given kind, followed by its colour entry built without the
    /// flag.
    /// </summary>
    private void EmitSourceEntry(byte kind, PixelEntry entry)
    {
        new SourceFileRecord(kind).Write(sink);
        ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
        colors.UpdateFromEntryFlagged(entry, false);
        colors.Write(sink);
    }

    /// <summary>
    /// Tests the chart's own type from bwqk(), not the group's type, so a group's context record
    /// depends on the chart as a whole.
    /// </summary>
    private void EmitContext()
    {
        if (CheckHelper.tey(chart.bwqk()))
        {
            ContextRecord context = new ContextRecord();
            context.bijh(chart);
            context.Write(sink);
        }
    }

    /// <summary>
    /// Writes two bracketed value packets, both headed with adjt(), from adjq() and then adjr(). A
    /// null context still writes default colour and style encoders, but no format block.
    /// </summary>
    private void EmitValuePackets(DrawOptions group)
    {
        new ValuePacket(group.adjt()).Write(sink);
        sink.bucc(4147);
        SheetContext context = group.adjq();
        ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
        // The first packet takes colours only when CurrentFormats() is non-null; the second,
        // below, needs only a non-null context.
        if (context != null && context.CurrentFormats() != null)
        {
            colors.UpdateFromEntryFlagged(context.Formats(), false);
        }
        colors.Write(sink);
        CellStyleEncoder style = new CellStyleEncoder(workbook.bcwf());
        if (context != null)
        {
            style.SetStyle(context.Layout());
        }
        style.Write(sink);
        if (context != null)
        {
            EmitFormatBlock(context.Layout(), style.IsTransparent());
        }
        sink.bucc(4148);
        new ValuePacket(group.adjt()).Write(sink);
        sink.bucc(4147);
        context = group.adjr();
        colors = new ColorEntryEncoder(workbook.bcwf());
        if (context != null)
        {
            colors.UpdateFromEntryFlagged(context.Formats(), false);
        }
        colors.Write(sink);
        style = new CellStyleEncoder(workbook.bcwf());
        if (context != null)
        {
            style.SetStyle(context.Layout());
        }
        style.Write(sink);
        if (context != null)
        {
            EmitFormatBlock(context.Layout(), style.IsTransparent());
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Writes a single ElementRecord2 built from the type.
    /// </summary>
    private void EmitElement(BuildOptions chartType)
    {
        ElementRecord2 element = new ElementRecord2();
        element.bwfn(chartType);
        element.Write(sink);
    }

    /// <summary>
    /// Writes a ValueRecord and a bracket that always holds an ElementRecord2; with a null state
    /// the bracket closes right after it.
    /// </summary>
    private void EmitGroupState(DrawOptions group)
    {
        ValueRecord value = new ValueRecord();
        value.yrv(group.adjc());
        value.Write(sink);
        sink.bucc(4147);
        EmitElement(group.adjc());
        ObjectStateHolder state = group.adiv();
        if (state == null)
        {
            sink.bucc(4148);
            return;
        }
        if (state.GetSecondaryHolder() != null)
        {
            ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
            colors.UpdateFromEntryFlagged(state.GetSecondaryHolder(), false);
            colors.Write(sink);
        }
        if (state.GetPrimaryHolder() != null)
        {
            CellStyleEncoder style = new CellStyleEncoder(workbook.bcwf());
            style.SetStyle(state.GetPrimaryHolder());
            style.Write(sink);
        }
        if (state.GetNestedState() != null)
        {
            AttributeListRecord attributes = new AttributeListRecord();
            attributes.aojm(state.GetNestedState());
            attributes.Write(sink);
        }
        // The visibility record is written when ygd() or IsLocked() holds, and carries both
        // values.
        if (state.ygd() || state.IsLocked())
        {
            new VisibilityRecord(state.ygd(), false, state.IsLocked()).Write(sink);
        }
        if (state.GetTertiaryHolder() != null)
        {
            ConstantsRecord constants = new ConstantsRecord(workbook.bcwf());
            constants.bwkd(state.GetTertiaryHolder(), 0);
            constants.Write(sink);
        }
        sink.bucc(4148);
    }

    /// <summary>
    /// Writes the marker bracket: position, an inner Xf bracket, an optional shape bracket, then
    /// any raw records inside (5,…)/(9,…) blocks. Returns true when those blocks were opened or the
    /// kfm bytes were written.
    /// </summary>
    private bool EmitMarker()
    {
        // bwrb() is preferred, with bwra() as the fallback when it is null.
        CellStyle2 style = chart.bwrb();
        if (style == null)
        {
            style = chart.bwra();
        }
        MarkerRecord marker = new MarkerRecord();
        if (style != null)
        {
            marker.bqqf(chart.bwrb());
        }
        marker.bqqf((byte)chart.bwra().GetState());
        marker.Write(sink);
        sink.bucc(4147);
        int[] position = null;
        // The scaled position is written when bwrb() lacks kgo() or kgs(). Its result is kept for
        // ComputeChecksum, and stays null when the packet is skipped.
        if (!chart.bwrb().kgo() || !chart.bwrb().kgs())
        {
            PositionPacket packet = new PositionPacket(true);
            position = packet.WriteScaledPosition(chart.bwra());
            packet.Write(sink);
        }
        XfRecord xf = new XfRecord();
        int[] layout = xf.GetStyleInfoWithBorders(chart.bwra());
        xf.Write(sink);
        // Inner bracket holding an empty position packet, the font index from bwra() and a
        // ScopeEnd; it is closed before the shape section.
        sink.bucc(4147);
        new PositionPacket(false).Write(sink);
        FontSpec font = chart.bwra().kgg();
        EmitFontIndex(font, chart.bwra().kgj(), 0, null);
        ScopeEnd scope = new ScopeEnd();
        scope.buph();
        scope.Write(sink);
        sink.bucc(4148);
        bool result = false;
        bool nestedOpen = false;
        bool outerOpen = false;
        if (!chart.bwrb().khg())
        {
            ShapeRecord2 shape = ((!style.kgs()) ? new ShapeRecord2(2) : new ShapeRecord2(3));
            shape.bvfg(style);
            shape.Write(sink);
            sink.bucc(4147);
            ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
            colors.UpdateFromEntryFlagged(style.kfw(), false);
            colors.Write(sink);
            EmitCellFormat(style.kfy());
            // kfm() bytes are wrapped in the header (if not yet open), then outer 5, nested (9,1)
            // and data 7 blocks. Only the data block is closed here; 9 and 5 stay open for the raw
            // records below.
            if (style.kfm() != null)
            {
                if (!HeaderPending)
                {
                    FixedRecordWriter header = new FixedRecordWriter();
                    header.WriteFields(0, 0, 0, 0);
                    header.Write(sink);
                    HeaderPending = true;
                }
                FixedRecordWriter outer = new FixedRecordWriter();
                outer.WriteFields(5, 0, 0, 0);
                outer.Write(sink);
                outerOpen = true;
                FixedRecordWriter nested = new FixedRecordWriter();
                nested.WriteFields(9, 1, 0, 0);
                nested.Write(sink);
                nestedOpen = true;
                FixedRecordWriter data = new FixedRecordWriter();
                data.WriteFields(7, 0, 0, 0);
                data.Write(sink);
                ByteArrayRecord bytes = new ByteArrayRecord();
                bytes.bzrt(style.kfm());
                bytes.Write(sink);
                EndRecord end = new EndRecord();
                end.aizn(7, 0, 0, 0);
                end.Write(sink);
                result = true;
            }
            sink.bucc(4148);
        }
        bool hasExtra = false;
        WorkbookView view = chart.bwra();
        // Raw records are due when any of kec, kfn() or kee is set on bwra().
        if (view.kec != null || view.kfn() != null || view.kee != null)
        {
            hasExtra = true;
        }
        if (hasExtra)
        {
            if (!HeaderPending)
            {
                FixedRecordWriter header = new FixedRecordWriter();
                header.WriteFields(0, 0, 0, 0);
                header.Write(sink);
                HeaderPending = true;
            }
            // Opens outer 5 and nested 9 only when the kfm() branch has not already opened them,
            // so each is opened once.
            if (!nestedOpen && !outerOpen)
            {
                FixedRecordWriter outer = new FixedRecordWriter();
                outer.WriteFields(5, 0, 0, 0);
                outer.Write(sink);
                outerOpen = true;
                FixedRecordWriter nested = new FixedRecordWriter();
                nested.WriteFields(9, 1, 0, 0);
                nested.Write(sink);
                nestedOpen = true;
                result = true;
            }
            if (view.kec != null)
            {
                // Bytes 12 to 15 of kec receive ComputeChecksum's value, so kec must be at least
                // 16 bytes long.
                Array.Copy(BitConverter.GetBytes(ComputeChecksum(view, position)), 0, view.kec, 12, 4);
                int extraLength = view.kec.Length;
                byte[] extraRecord = new byte[extraLength + 4];
                extraRecord[0] = 157;
                extraRecord[1] = 8;
                Array.Copy(BitConverter.GetBytes(extraLength), 0, extraRecord, 2, 2);
                Array.Copy(view.kec, 0, extraRecord, 4, extraLength);
                sink.bucc(extraRecord);
            }
            // layout comes from GetStyleInfoWithBorders and is read at indices 0 to 4 here.
            if (view.kfn() != null && font != null)
            {
                AttributeRecord2 attribute = new AttributeRecord2();
                attribute.cban(SheetStreamWriter.BuildFontBlock(font, layout[0], layout[1], layout[2], layout[3], layout[4]));
                int fontLength = view.kfn().Length;
                byte[] fontRecord = new byte[fontLength + 4];
                fontRecord[0] = 165;
                fontRecord[1] = 8;
                Array.Copy(BitConverter.GetBytes(fontLength), 0, fontRecord, 2, 2);
                Array.Copy(view.kfn(), 0, fontRecord, 4, fontLength);
                sink.bucc(fontRecord);
            }
            if (view.kee != null)
            {
                int validationLength = view.kee.Length;
                byte[] validationRecord = new byte[validationLength + 4];
                validationRecord[0] = 158;
                validationRecord[1] = 8;
                Array.Copy(BitConverter.GetBytes(validationLength), 0, validationRecord, 2, 2);
                Array.Copy(view.kee, 0, validationRecord, 4, validationLength);
                sink.bucc(validationRecord);
            }
        }
        // Nested block 9 is closed inside the marker bracket, before its 4148, and outer block 5
        // after it.
        if (nestedOpen)
        {
            EndRecord nestedEnd = new EndRecord();
            nestedEnd.aizn(9, 0, 0, 0);
            nestedEnd.Write(sink);
        }
        sink.bucc(4148);
        if (outerOpen)
        {
            EndRecord outerEnd = new EndRecord();
            outerEnd.aizn(5, 0, 0, 0);
            outerEnd.Write(sink);
        }
        return result;
    }

    /// <summary>
    /// XORs kgw() and kgz() with two rounded position values and three boolean bits. Example:
    /// kgw()=6, kgz()=3 gives 5; with position null and only kgp() true, the result is 5^1=4.
    /// </summary>
    private int ComputeChecksum(WorkbookView view, int[] position)
    {
        int horizontal = 0;
        int vertical = 0;
        int checksum = view.kgw() ^ view.kgz();
        if (position != null)
        {
            // Adding 0.5 before the int cast rounds to nearest for positive values. For instance,
            // a position of 36 with msv() at 96 gives 36*96/72+0.5=48.5, truncated to 48.
            horizontal = (int)(position[0] * UnitConverter3.msv() / 72f + 0.5);
            vertical = (int)(position[1] * UnitConverter3.msv() / 72f + 0.5);
        }
        return checksum ^ horizontal ^ vertical ^ (view.kgp() ? 1 : 0) ^ (view.kgq() ? 1 : 0) ^ (view.kgs() ? 1 : 0);
    }

    /// <summary>
    /// Writes a shape bracket with colour and cell format, and the kfm() bytes in a (7,1,…) block.
    /// Returns true only when kfm() is non-null.
    /// </summary>
    internal bool EmitDefinition(CellStyle2 style, bool inherit)
    {
        bool result = false;
        // Shape variant 3 is used when kgs() holds, 2 otherwise.
        ShapeRecord2 shape = new ShapeRecord2((!style.kgs()) ? 2 : 3);
        shape.bvfg(style);
        shape.Write(sink);
        sink.bucc(4147);
        ColorEntryEncoder colors = new ColorEntryEncoder(workbook.bcwf());
        colors.UpdateFromEntryFlagged(style.kfw(), inherit);
        colors.Write(sink);
        EmitCellFormat(style.kfy());
        if (style.kfm() != null)
        {
            // With inherit true a (2,4,0,0) block is opened and left open. EmitDebugInfo, the only
            // caller passing true, closes it with EndRecord(2,…) after its frame and raw records.
            if (inherit)
            {
                FixedRecordWriter block = new FixedRecordWriter();
                block.WriteFields(2, 4, 0, 0);
                block.Write(sink);
            }
            FixedRecordWriter data = new FixedRecordWriter();
            data.WriteFields(7, 1, 0, 0);
            data.Write(sink);
            ByteArrayRecord bytes = new ByteArrayRecord();
            bytes.bzrt(style.kfm());
            bytes.Write(sink);
            EndRecord end = new EndRecord();
            end.aizn(7, 0, 0, 0);
            end.Write(sink);
            result = true;
        }
        sink.bucc(4148);
        return result;
    }
}
