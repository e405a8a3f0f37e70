/*
 * Walks a document tree as a DocumentVisitor and writes it through RtfDocumentWriter4 and its
 * emitter. SaveHtml sets up the shared state and starts the walk, and the writer it builds writes
 * into an in-memory body stream rather than the output stream. At VisitDocumentEnd the emitter is
 * handed a writer over the output stream. The exporters, name table, settings, background and
 * variables are written, the buffered body is copied into the output, and the trailing parts
 * follow. Non-inline markers are queued and flushed at fixed points, and stacks keep nested row
 * exporters, open fields and cell style codes in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

/// <summary>
/// Exports document to RTF format.
/// </summary>
internal sealed class RtfDocumentWriter2 : DocumentVisitor, ISaveOptionsResolver
{
    /// <summary>
    /// Every field set here is read by the visit methods, so all of it must be in place before
    /// Accept starts the walk. The writer wraps bodyStream, not the output stream, so what the walk
    /// writes lands in memory until VisitDocumentEnd copies it over. AssignFinalZOrder runs first,
    /// before any shape is visited.
    /// </summary>
    SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext d)
    {
        d.AssignFinalZOrder();
        warningCallback = d.SourceDocument.WarningCallback;

        outputStream = d.outputStream;
        bodyStream = new MemoryStream();
        writer = new RtfDocumentWriter4(d, this, new OutputStreamWriter(bodyStream));
        sectionWriter = new SectionPropertyWriter(writer);
        rowExporter = new TableRowExporter(writer);
        rowExporterStack = new Stack<TableRowExporter>();
        isCollectingLinkText = false;
        linkText = new StringBuilder();

        PrepareStyles();

        // The in-field flag comes from the source document's style collection (fipz());
        // VisitParagraphStart reads it back to choose the Secondary instead of the Primary font
        // slot.
        writer.SetIsInField(d.SourceDocument.Styles.fipz());
        writer.GetDocument().Accept(this);

        return new SaveOutputParameters(StringTable2.Lookup(-2076895210));
    }

    private void PrepareStyles()
    {
        // Only paragraph styles whose fino() equals 12287 are touched; each one has its Size and
        // SizeBi assigned back through their setters before the walk begins.
        foreach (Style style in writer.GetDocument().Styles)
        {
            if (style.Type == StyleType.Paragraph && style.fino() == 12287)
            {
                style.Font.Size = style.Font.Size;
                style.Font.SizeBi = style.Font.SizeBi;
            }
        }
    }

    public override VisitorAction VisitDocumentStart(Document d)
    {
        // bcov receives the writer itself here, before any section, header, footer or body content
        // is visited.
        writer.GetFieldWriter().bcov(writer);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitDocumentEnd(Document d)
    {
        // Between cbsu and cbsq the emitter is given a writer over the final output stream; every
        // part below runs before the buffered body stream is copied into that output.
        GetEmitter().cbsu();
        GetEmitter().cbsk(new OutputStreamWriter(outputStream));
        GetEmitter().cbsq();

        DocumentExporter.WriteDocument(writer);
        DocumentPropertiesWriter3.Write(writer);
        WriteNameTable();
        sectionWriter.WriteSettings();
        RtfSettingsWriter.WriteDocument(writer, warningCallback);
        WriteBackground();
        WriteDocumentVariables();

        GetEmitter().cbsu();
        bodyStream.WriteTo(outputStream);
        XmlPartCleaner.eves(writer);
        StyleTableWriter.WriteStyleTable(writer);

        // The custom XML block is written when the document has parts or when fgsa() returns data.
        // Parts take priority: with both present, the serialized parts are written and the bytes
        // from fgsa() are not used.
        bool needsSignatures = d.CustomXmlParts.Count > 0 || d.CustomXmlParts.fgsa() != null;

        if (needsSignatures)
        {
            GetEmitter().cbsl();
            GetEmitter().cbsl(StringTable2.Lookup(-2076665345));
            GetEmitter().cbsn();

            byte[] data = d.CustomXmlParts.Count > 0
                ? CustomXmlSerializer.ecxq(d.CustomXmlParts)
                : d.CustomXmlParts.fgsa();
            GetEmitter().cbsk(data);

            GetEmitter().cbss();
        }

        GetEmitter().cbsr();
        GetEmitter().cbsu();

        return VisitorAction.Continue;
    }

    private void WriteNameTable()
    {
        // The context's pageNumbers map drives this table: an empty map writes nothing at all;
        // otherwise each entry becomes one sub-group holding its integer under a keyword, followed
        // by its string key.
        ItemMap<int> bookmarks = writer.GetDocumentContext().pageNumbers;
        if (bookmarks.Count == 0)
            return;

        GetEmitter().cbsl();
        GetEmitter().cbsl(StringTable2.Lookup(-2076665364));

        foreach (KeyValuePair<string, int> bookmark in bookmarks)
        {
            GetEmitter().cbsq();

            int authorIndex = bookmark.Value;
            GetEmitter().cbsk(StringTable2.Lookup(-2076621839), authorIndex);

            string author = bookmark.Key;
            GetEmitter().cbso(author);

            GetEmitter().cbsr();
        }

        GetEmitter().cbss();
        GetEmitter().cbsl();
    }

    /// <summary>
    /// Writes nothing when the document has no background shape; otherwise the shape goes through
    /// bcox inside its own group.
    /// </summary>
    private void WriteBackground()
    {
        Shape backgroundShape = writer.GetDocument().BackgroundShape;
        if (backgroundShape == null)
            return;

        GetEmitter().cbsl();
        GetEmitter().cbsl(StringTable2.Lookup(-2076665838));
        writer.GetFieldWriter().bcox(backgroundShape);

        GetEmitter().cbss();
        GetEmitter().cbsl();
    }

    private void WriteDocumentVariables()
    {
        // The surrounding cbsl calls are emitted only when at least one variable exists, so an
        // empty collection leaves no trace. Each variable becomes one group with its name and its
        // value in separate cbsq/cbsr sub-groups, name first.
        if (writer.GetDocument().Variables.Count > 0)
            GetEmitter().cbsl();

        foreach (KeyValuePair<string, string> variable in writer.GetDocument().Variables)
        {
            GetEmitter().cbsl(StringTable2.Lookup(-2076665850));
            GetEmitter().cbsq();
            GetEmitter().cbso(variable.Key);
            GetEmitter().cbsr();
            GetEmitter().cbsq();
            GetEmitter().cbso(variable.Value);
            GetEmitter().cbsr();
            GetEmitter().cbss();
        }

        if (writer.GetDocument().Variables.Count > 0)
            GetEmitter().cbsl();
    }

    /// <summary>
    /// Saves the current row exporter and gives nested content (shapes with children, footnotes,
    /// comments) a fresh one, so a table inside them keeps its own pending row. Each push must be
    /// matched by PopRowExporter at the matching end visit, or later tables would use the wrong
    /// exporter.
    /// </summary>
    private void PushRowExporter()
    {
        rowExporterStack.Push(rowExporter);
        rowExporter = new TableRowExporter(writer);
    }

    private void PopRowExporter()
    {
        rowExporter = rowExporterStack.Pop();
    }

    public override VisitorAction VisitSectionStart(Section d)
    {
        // When fdbj() is true, section, paragraph, table, row and most inline handlers write
        // nothing and let the walk go on.
        if (fdbj())
            return VisitorAction.Continue;

        // Reset for every section so that this section's body is handled exactly once by the
        // VisitBodyStart and VisitSectionEnd pair.
        isBodyVisited = false;

        GetEmitter().cbsl();
        sectionWriter.dixg(d.fifw());

        GetEmitter().cbsl();

        // Stored for VisitHeaderFooterStart, which needs it to choose the group name of each
        // header or footer in this section.
        oddAndEvenHeaders = d.PageSetup.OddAndEvenPagesHeaderFooter;

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSectionEnd(Section d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        // A body that VisitBodyStart skipped (fgzi() false) is visited here, at section end.
        // Because isBodyVisited is already true by then, VisitBodyStart lets this second visit
        // continue into the children. Trace: first visit sets the flag and skips; Accept here sees
        // the flag and continues.
        if (!d.Body.fgzi())
            d.Body.Accept(this);

        GetEmitter().cbsl();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitHeaderFooterStart(HeaderFooter d)
    {
        // Only headers and footers not linked to the previous section get a group and the
        // in-footnote flag; linked ones add no wrapper of their own.
        if (!d.IsLinkedToPrevious)
        {
            writer.SetIsInFootnote(true);
            GetEmitter().cbsl();
            GetEmitter().cbsl(StyleNameTables.FormatHeaderFooterType(d.HeaderFooterType, oddAndEvenHeaders));
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitHeaderFooterEnd(HeaderFooter d)
    {
        // Queued markers are flushed before the group closes, so non-inline bookmarks or ranges
        // inside the header or footer are written within it.
        FlushDelayedNodes();

        if (!d.IsLinkedToPrevious)
        {
            writer.SetIsInFootnote(false);
            GetEmitter().cbss();
            GetEmitter().cbsl();
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBodyStart(Body d)
    {
        // Only the first visit per section takes this path; see VisitSectionEnd for the deferred
        // second visit.
        if (isBodyVisited)
            return VisitorAction.Continue;

        isBodyVisited = true;

        if (!d.fgzi())
            return VisitorAction.SkipThisNode;

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBodyEnd(Body d)
    {
        FlushDelayedNodes();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitEditableRangeStart(EditableRangeStart d)
    {
        // Inline edit-range markers are written at once, others are queued for FlushDelayedNodes.
        // Unlike bookmarks and comment ranges, this happens whether or not fdbj() is true.
        if (d.fgzp() == NodeKind5.Inline)
            EditableRangeWriter.exsf(writer, d);
        else
            delayedNodes.Add(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd d)
    {
        if (d.fgzp() == NodeKind5.Inline)
            EditableRangeWriter.exsf(writer, d);
        else
            delayedNodes.Add(d);

        return VisitorAction.Continue;
    }

    internal override VisitorAction EnterTextBlock(MoveMarkerBase d)
    {
        // Start and end nodes of both kinds go through NodeStateWriter.dxdu; only the ChangeKind
        // argument tells begin from end.
        NodeStateWriter.dxdu(writer, d, ChangeKind.Begin);
        return VisitorAction.Continue;
    }

    internal override VisitorAction ExitTextBlock(MoveMarkerBase d)
    {
        NodeStateWriter.dxdu(writer, d, ChangeKind.End);
        return VisitorAction.Continue;
    }

    internal override VisitorAction EnterSpanNode(NodeBase4 d)
    {
        NodeStateWriter.dxdu(writer, d, ChangeKind.Begin);
        return VisitorAction.Continue;
    }

    internal override VisitorAction ExitSpanNode(NodeBase4 d)
    {
        NodeStateWriter.dxdu(writer, d, ChangeKind.End);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphStart(Paragraph d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        GetEmitter().cbsl();

        // Any pending table row is flushed before this paragraph's own keywords are written.
        rowExporter.FlushPendingRow();

        GetEmitter().cbsk(StringTable2.Lookup(-2076631533));
        GetEmitter().cbsk(StringTable2.Lookup(-2076636538));
        // The current row count is written twice: as a flag that is true when any row is counted,
        // and as the number itself; e.g. two rows write true and 2.
        GetEmitter().cbsk(StringTable2.Lookup(-2076631341), rowExporter.RowCount() > 0);
        GetEmitter().cbsk(StringTable2.Lookup(-2076631537), rowExporter.RowCount());

        ParagraphFormatData2 listPr = d.fheo(ParagraphPropertyId.PListPr);
        // When the list properties report atif(), the paragraph's list-number run properties are
        // passed into them through atil().cagf before cdws writes them.
        if (listPr.atif())
            listPr.atil().cagf(d.fheo(ParagraphPropertyId.ParaRPrListNum));

        writer.GetRunWriter().cdws(listPr, true, false);

        // A paragraph in a cell (fhet() non-null) writes the codes pushed by the innermost
        // VisitCellStart; Stack.Peek throws if no cell codes were pushed.
        if (d.fhet() != null)
            GetEmitter().cbsk(cellStyleCodes.Peek());

        // The font slot follows the in-field flag set in SaveHtml: Secondary when it is on,
        // Primary otherwise.
        FontProperties paraPr = writer.GetIsInField()
            ? d.fhey().finj(FontSlot.Secondary)
            : d.fhey().finj(FontSlot.Primary);
        writer.GetParagraphWriter().aicy(paraPr, true);

        if (d.fhfz() || d.fhga())
            WriteListText(d);

        // Queued markers are flushed last, after the paragraph properties and any list text, so
        // they precede the runs of this paragraph.
        FlushDelayedNodes();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        WriteParagraphEnd(d);
        return VisitorAction.Continue;
    }

    private void WriteParagraphEnd(Paragraph d)
    {
        // When fheq() is true the paragraph also closes a row: its grandparent is cast to Row, so
        // it must sit in a cell directly under a row. Property 12 is copied from the row
        // properties and property 130 is set or removed to mirror cwkm(), then WriteRowEnd uses
        // these properties.
        WriteParagraphMark(d);

        if (d.fheq())
        {
            Row row = (Row)d.fgyy().fgyy();

            FontProperties paraPr = d.fheo(FontSlot.Primary);
            row.fiuj().CopyValueTo(paraPr, 12);
            if (row.fiuj().cwkm()) paraPr[130] = BoolValueWrapper.dhmb; else paraPr.Remove(130);

            WriteRowEnd(row, paraPr);
        }

        GetEmitter().cbsl();
    }

    private void WriteParagraphMark(Paragraph d)
    {
        // No mark is written when fhfc() or fhfd() is true. Otherwise end of cell writes a
        // multi-row group or a single keyword depending on the row exporter, and end of section
        // writes its own keyword except at end of document, which uses the ordinary paragraph-end
        // keyword.
        if (d.fhfc() || d.fhfd())
            return;

        GetEmitter().cbsq();

        writer.GetParagraphWriter().aicy(d.fheo(FontSlot.Primary));

        if (d.IsEndOfCell)
        {
            if (rowExporter.IsMultiRow())
            {
                GetEmitter().cbsk(StringTable2.Lookup(-2076629755));
                GetEmitter().cbsl(StringTable2.Lookup(-2076633204));
                GetEmitter().cbsn(StringTable2.Lookup(-2076630291));
                GetEmitter().cbss();
            }
            else
            {
                GetEmitter().cbsk(StringTable2.Lookup(-2076630287));
            }
        }
        else if (d.IsEndOfSection)
            GetEmitter().cbsk(d.IsEndOfDocument ? StringTable2.Lookup(-2076630291) : StringTable2.Lookup(-2076630331));
        else
            GetEmitter().cbsk(StringTable2.Lookup(-2076630291));

        GetEmitter().cbsr();
    }

    private void WriteRowEnd(Row d, FontProperties paraPr)
    {
        // Both branches call EndRow before writing paraPr and a closing keyword; the single-row
        // branch wraps this in a cbsq/cbsr group and repeats WriteRowStyleOptions after EndRow.
        if (rowExporter.IsMultiRow())
        {
            GetEmitter().cbsl(StringTable2.Lookup(-2076665802));

            rowExporter.EndRow(d);

            writer.GetParagraphWriter().aicy(paraPr, true);

            GetEmitter().cbsk(StringTable2.Lookup(-2076629707));
            GetEmitter().cbss();
        }
        else
        {
            // When the row has property 5015, its id is mapped through fcxy().azzz and written one
            // higher; e.g. an azzz result of 0 is written as 1.
            if (d.fiuj().ContainsKey(5015))
            {
                int id = (int)d.fiuj().GetValue(5015);
                GetEmitter().cbsk(StringTable2.Lookup(-2076631533));
                GetEmitter().cbsk(StringTable2.Lookup(-2076631497), writer.GetDocument().fcxy().azzz(id) + 1);
            }

            GetEmitter().cbsq();

            rowExporter.EndRow(d);

            WriteRowStyleOptions(d);

            writer.GetParagraphWriter().aicy(paraPr, true);

            GetEmitter().cbsk(StringTable2.Lookup(-2076629734));
            GetEmitter().cbsr();
        }
    }

    public override VisitorAction VisitTableStart(Table d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        GetEmitter().cbsl();

        // BeginTable and EndTable go to whichever row exporter is current, so a table inside a
        // footnote, comment or shape with children uses that context's exporter.
        rowExporter.BeginTable(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableEnd(Table d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        rowExporter.EndTable();

        GetEmitter().cbsl();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowStart(Row d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        GetEmitter().cbsl();
        rowExporter.BeginRow(d);
        WriteRowStyleOptions(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowEnd(Row d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        GetEmitter().cbsl();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellStart(Cell d)
    {
        // Not gated by fdbj(), so pushes and pops always pair. A nested table pushes on top of the
        // outer cell's entry, keeping the innermost cell's codes on top for Peek.
        cellStyleCodes.Push(GetCellStyleCodes(d));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellEnd(Cell d)
    {
        cellStyleCodes.Pop();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitAbsolutePositionTab(AbsolutePositionTab d)
    {
        GetEmitter().cbsl(PropertyHelper.ango(d.fcdl()));
        GetEmitter().cbsk(PropertyHelper.ango(d.fcdj(), d.fcdk()));
        GetEmitter().cbss();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldStart(FieldStart d)
    {
        // Every field start is pushed whatever its type, so RestoreFieldContext can pop its
        // partner at the matching VisitFieldEnd; the stack depth equals the number of fields
        // currently open.
        fieldStarts.Push(d);

        GetEmitter().cbsl();

        switch (d.FieldType)
        {
            case FieldType.FieldIndexEntry:
            case FieldType.FieldTOCEntry:
                // For index and TOC entries, property 130 is set to true on the field's primary
                // properties before they are written. The start is remembered only when fdbj() is
                // false, so that WriteTocEntry or WriteIndexEntry can rebuild the field at its
                // end.
                FontProperties paraPr = d.ffyh(FontSlot.Primary);
                GetEmitter().cbsq();
                paraPr.SetValue(130, BoolValueWrapper.dhmb);
                writer.GetParagraphWriter().aicy(paraPr);

                if (!fdbj())
                    currentEntryFieldStart = d;

                fdbh();
                break;
            case FieldType.FieldLink:
                // A link field whose separator carries linked data switches VisitRun to collecting
                // run text instead of writing it; other link fields go through dggu like any other
                // field type.
                if (IsLinkedField(d))
                    isCollectingLinkText = true;
                else
                    writer.GetListWriter().dggu(d.IsLocked, d.IsDirty);
                break;
            default:
                writer.GetListWriter().dggu(d.IsLocked, d.IsDirty);
                break;
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd d)
    {
        // The in-list flag is cleared at every include-picture field end, before the type switch
        // runs.
        if (d.FieldType == FieldType.FieldIncludePicture)
            writer.SetIsInList(false);

        switch (d.FieldType)
        {
            case FieldType.FieldTOCEntry:

                // fdbi() is called before the entry is written. WriteTocEntry reads
                // currentEntryFieldStart, so the reference is cleared only afterwards; the cbsr
                // closes the cbsq opened for entries in VisitFieldStart.
                fdbi();
                WriteTocEntry(d);
                currentEntryFieldStart = null;
                GetEmitter().cbsr();
                break;
            case FieldType.FieldIndexEntry:

                fdbi();
                WriteIndexEntry(d);
                GetEmitter().cbsr();
                break;
            case FieldType.FieldLink:
                if (IsLinkedField(d))
                {
                    // Stops collecting run text and calls dods; the matching start set the flag
                    // when IsLinkedField held.
                    isCollectingLinkText = false;
                    DocumentFieldUpdater.dods(writer);
                }
                else
                    writer.GetListWriter().dggu(d.HasSeparator || d.IsDeleteRevision);
                break;
            case FieldType.FieldAutoNumLegal:
            case FieldType.FieldAutoNum:
            case FieldType.FieldListNum:
                WriteListNumResult(d);
                break;
            default:
                writer.GetListWriter().dggu(d.HasSeparator || d.IsDeleteRevision);
                break;
        }

        // Runs for every field type, after the type-specific output, so the pop always balances
        // the push in VisitFieldStart.
        RestoreFieldContext(d);

        return VisitorAction.Continue;
    }

    private void WriteListNumResult(FieldEnd d)
    {
        // The field's DisplayResult is written as text in the Secondary slot unless this end is a
        // delete revision; dggu(true) is called in both cases.
        if (!d.IsDeleteRevision)
        {
            Field field = d.GetField();
            writer.GetListWriter().dggu();
            WriteText(d.ffyh(FontSlot.Secondary), field.DisplayResult);
        }

        writer.GetListWriter().dggu(true);
    }

    /// <summary>
    /// Pops the start pushed by VisitFieldStart. If the field began in another paragraph,
    /// VisitParagraphStart is replayed for the paragraph holding the end, then VisitSectionStart
    /// likewise if the sections differ; e.g. a field opened in paragraph A and closed in B writes
    /// B's paragraph start again after the field end.
    /// </summary>
    private void RestoreFieldContext(FieldEnd d)
    {
        // Special case for fields that can span across paragraph boundaries.
        FieldStart fieldBeingReverted = fieldStarts.Pop();

        var prevParagraph = (Paragraph)fieldBeingReverted.GetAncestor(NodeType.Paragraph);
        var currParagraph = (Paragraph)d.GetAncestor(NodeType.Paragraph);
        if (prevParagraph != currParagraph)
            VisitParagraphStart(currParagraph);

        var prevSection = (Section)fieldBeingReverted.GetAncestor(NodeType.Section);
        var currSection = (Section)d.GetAncestor(NodeType.Section);
        if (prevSection != currSection)
            VisitSectionStart(currSection);
    }

    /// <summary>
    /// Rebuilds a FieldTC from the remembered start up to this end. It writes generated bookmarks
    /// between the start and the entry text, then the entry text by visiting its node range with
    /// this visitor, then generated bookmarks between that text and the end, then the optional
    /// values. The opening keyword depends on bjtq().
    /// </summary>
    private void WriteTocEntry(FieldEnd d)
    {
        if (fdbj())
            return;

        TocEntryInfo tc = new TocEntryInfo((FieldTC)FieldFactory.BuildField(currentEntryFieldStart, null, d));

        string tcEntryKeyword = tc.bjtq() ? StringTable2.Lookup(-2076607829) : StringTable2.Lookup(-2076607811);
        GetEmitter().cbsl(tcEntryKeyword);

        WriteBookmarksInRange(currentEntryFieldStart, false, tc.bjtn().StartPoint().dczu(), !tc.bjtn().IsStartInside());
        tc.bjtn().Visit(this, new FileBackedImageReader(tc.bjtn()), ScopeKind3.Nested);
        WriteBookmarksInRange(tc.bjtn().EndPoint().dczu(), !tc.bjtn().IsEndInside(), d, false);

        // bjtp() is written only when it is not 1, and for bjto() only the UTF-16 code of its
        // first character is written; e.g. a value starting with 'C' writes 67.
        if (tc.bjtp() != 1)
            GetEmitter().cbsk(StringTable2.Lookup(-2076648385), tc.bjtp());

        if (StringHelper.IsValid(tc.bjto()))
            GetEmitter().cbsk(StringTable2.Lookup(-2076648396), (int)tc.bjto()[0]);

        if (StringHelper.IsValid(tc.bjtr()))
            GetEmitter().cbso(tc.bjtr());

        GetEmitter().cbss();
    }

    private void WriteIndexEntry(FieldEnd d)
    {
        if (fdbj())
            return;

        FieldEntry xe = new FieldEntry((FieldXE)FieldFactory.BuildField(currentEntryFieldStart, null, d));

        GetEmitter().cbsl(StringTable2.Lookup(-2076607840));

        NodeRange bodyXE = xe.GetEntryNode();
        // isInIndexEntry is true only while the entry's node range is visited, so WriteText flags
        // exactly that text with TextFlags.IndexEntry.
        isInIndexEntry = true;
        bodyXE.Visit(this, new IndexEntryVisitor(bodyXE), ScopeKind3.Nested);
        isInIndexEntry = false;

        // Bold and italic are bare keywords and the entry type writes its first character's code.
        // The page-number replacement and range bookmark each get their own group, and yomi is
        // written as a keyword carrying a string.
        if (xe.GetIsBold())
            GetEmitter().cbsk(StringTable2.Lookup(-2076614508));
        if (xe.GetIsItalic())
            GetEmitter().cbsk(StringTable2.Lookup(-2076614527));
        if (StringHelper.IsValid(xe.GetEntryType()))
            GetEmitter().cbsk(StringTable2.Lookup(-2076614466), (int)xe.GetEntryType()[0]);
        if (StringHelper.IsValid(xe.GetPageNumberReplacement()))
        {
            GetEmitter().cbsl(StringTable2.Lookup(-2076607778));
            GetEmitter().cbsn(xe.GetPageNumberReplacement());
            GetEmitter().cbss();
        }
        if (StringHelper.IsValid(xe.GetPageRangeBookmark()))
        {
            GetEmitter().cbsl(StringTable2.Lookup(-2076607797));
            GetEmitter().cbsn(xe.GetPageRangeBookmark());
            GetEmitter().cbss();
        }
        if (StringHelper.IsValid(xe.GetYomi()))
            GetEmitter().cbsk(StringTable2.Lookup(-2076614485), xe.GetYomi());

        GetEmitter().cbss();
    }

    public override VisitorAction VisitFormField(FormField d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        // Form fields that are not form inputs are skipped with their children; the others open a
        // group and are written by dggu.
        if (!FieldTypes.IsFormInput(d.Type))
            return VisitorAction.SkipThisNode;

        GetEmitter().cbsl();
        writer.GetListWriter().dggu(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitShapeStart(Shape d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        // A math shape opens an extra group before its own; VisitShapeEnd closes it and the outer
        // math group left open by VisitOfficeMathEnd with two cbss calls.
        if (IsMathShape(d))
            GetEmitter().cbsl(StringTable2.Lookup(-2076633134));

        GetEmitter().cbsl();
        writer.GetFieldWriter().bcov(d);

        // The push here and the pop in VisitShapeEnd both depend on HasChildNodes, so they stay
        // paired only if the shape's children do not change during the walk.
        if (d.HasChildNodes)
            PushRowExporter();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitShapeEnd(Shape d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        if (d.HasChildNodes)
            PopRowExporter();

        writer.GetFieldWriter().bcow(d);

        GetEmitter().cbsl();
        if (IsMathShape(d))
        {
            GetEmitter().cbss();
            GetEmitter().cbss();
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGroupShapeStart(GroupShape d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        GetEmitter().cbsl();

        // An empty group gets a temporary 1×1 rectangle, fully transparent and unstroked, appended
        // before bcov writes the group; VisitGroupShapeEnd removes it and clears tempShape so the
        // tree is left as before.
        if (!d.HasChildNodes)
        {
            DocumentBuilder builder = new DocumentBuilder(d.fgza());
            builder.MoveTo(d);

            tempShape = builder.InsertShape(ShapeType.Rectangle, 1, 1);
            tempShape.Fill.Transparency = 1.0;
            tempShape.Stroked = false;

            d.AppendChild(tempShape);
        }

        writer.GetFieldWriter().bcov(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGroupShapeEnd(GroupShape d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        if (tempShape != null)
        {
            tempShape.Remove();
            tempShape = null;
        }

        writer.GetFieldWriter().bcow(d);

        GetEmitter().cbsl();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBookmarkStart(BookmarkStart d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        // Inline bookmark starts are written now, others are queued for FlushDelayedNodes; nothing
        // is written or queued when fdbj() is true.
        if (d.fgzp() == NodeKind5.Inline)
            WriteBookmarkStart(d);
        else
            delayedNodes.Add(d);

        return VisitorAction.Continue;
    }

    private void WriteBookmarkStart(BookmarkStart d)
    {
        GetEmitter().cbsl();

        GetEmitter().cbsl(StringTable2.Lookup(-2076665789));

        // When fcil() is true, fcim() is written as is and fcin() one higher; e.g. fcin() of 0 is
        // written as 1.
        if (d.fcil())
        {
            GetEmitter().cbsk(StringTable2.Lookup(-2076622115), d.fcim());
            GetEmitter().cbsk(StringTable2.Lookup(-2076622131), d.fcin() + 1);
        }

        GetEmitter().cbso(d.Name);

        GetEmitter().cbss();
    }

    public override VisitorAction VisitBookmarkEnd(BookmarkEnd d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        if (d.fgzp() == NodeKind5.Inline)
            WriteBookmarkEnd(d);
        else
            delayedNodes.Add(d);

        return VisitorAction.Continue;
    }

    private void WriteBookmarkEnd(BookmarkEnd d)
    {
        GetEmitter().cbsl(StringTable2.Lookup(-2076665744));
        GetEmitter().cbso(d.Name);

        GetEmitter().cbss();

        GetEmitter().cbsl();
    }

    public override VisitorAction VisitFootnoteStart(Footnote d)
    {
        // A fresh row exporter is pushed whatever fdbj() returns, and VisitFootnoteEnd pops it;
        // comments push only when fdbj() is false.
        PushRowExporter();

        IncrementNoteCounter(d);

        GetEmitter().cbsl();
        GetEmitter().cbsq();

        writer.GetParagraphWriter().aicy(d.ffzc(FontSlot.Primary), true);

        if (d.IsAuto)
            GetEmitter().cbsk(StringTable2.Lookup(-2076647506));
        else if (d.ReferenceMark == ControlChar.ParagraphBreak)
            GetEmitter().cbsk(StringTable2.Lookup(-2076900927));
        else
        {
            // A custom reference mark is split: only its first character is written here and the
            // rest after the note group closes in VisitFootnoteEnd. A mark longer than one
            // character also raises a DataLoss warning; e.g. mark "ab" writes 'a' here and "b" at
            // the end.
            if (d.ReferenceMark.Length > 1)
                EmitWarning(WarningType.DataLoss, StringTable2.Lookup(-2076665753));

            GetEmitter().cbso(d.ReferenceMark[0].ToString());
        }

        GetEmitter().cbsl(StringTable2.Lookup(-2076608487));
        GetEmitter().cbsk(StringTable2.Lookup(-2076614265), d.FootnoteType == FootnoteType.Endnote);

        return VisitorAction.Continue;
    }

    private void IncrementNoteCounter(Footnote d)
    {
        // Footnotes raise the writer's current list level and endnotes its current list id, each
        // by one before the note's content; any other FootnoteType throws
        // InvalidOperationException.
        switch (d.FootnoteType)
        {
            case FootnoteType.Footnote:
                writer.SetCurrentListLevel(writer.GetCurrentListLevel() + 1);
                break;
            case FootnoteType.Endnote:
                writer.SetCurrentListId(writer.GetCurrentListId() + 1);
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076993562));
        }
    }

    public override VisitorAction VisitFootnoteEnd(Footnote d)
    {
        FlushDelayedNodes();

        GetEmitter().cbss();
        // For the paragraph-break mark, a single character, Substring(1, 0) yields an empty
        // string, so nothing extra follows.
        if (!d.IsAuto)
            GetEmitter().cbso(d.ReferenceMark.Substring(1, d.ReferenceMark.Length - 1));

        GetEmitter().cbsr();
        GetEmitter().cbsl();

        PopRowExporter();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentStart(ZenbeMex.Comment d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        PushRowExporter();

        GetEmitter().cbsl();

        GetEmitter().cbsl(StringTable2.Lookup(-2076665605), d.Initial);
        GetEmitter().cbsl(StringTable2.Lookup(-2076665612), d.Author);
        GetEmitter().cbsk(StringTable2.Lookup(-2076647463));

        GetEmitter().cbsl(StringTable2.Lookup(-2076665063));
        // The id is written only when the document context HasComment(d), and the date only when
        // it differs from DateTime.MinValue.
        if (writer.GetDocumentContext().HasComment(d))
            GetEmitter().cbsl(StringTable2.Lookup(-2076665075), d.Id);
        if (d.fcme() != DateTime.MinValue)
            GetEmitter().cbsl(StringTable2.Lookup(-2076665027), DateFormatter.aqyu(d.fcme()).ToString());

        // The id is added to commentIds before any parent lookup, so dkxj() below already counts
        // this comment.
        commentIds.dkxd(d.Id);

        if (d.ParentId != -1)
        {
            int parentCommentIndex = commentIds.dkxj(d.ParentId);
            // A reply writes dkxj(ParentId) minus (dkxj() - 1); e.g. results 2 and 5 give 2 - 4 =
            // -2.
            GetEmitter().cbsl(StringTable2.Lookup(-2076665044), parentCommentIndex - (commentIds.dkxj() - 1));
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentEnd(ZenbeMex.Comment d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        FlushDelayedNodes();

        GetEmitter().cbss();
        GetEmitter().cbsl();

        PopRowExporter();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentRangeStart(CommentRangeStart d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        if (d.fgzp() == NodeKind5.Inline)
            WriteCommentRangeStart(d);
        else
            delayedNodes.Add(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        if (d.fgzp() == NodeKind5.Inline)
            WriteCommentRangeEnd(d);
        else
            delayedNodes.Add(d);

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Visits a Run node.
    /// </summary>
    public override VisitorAction VisitRun(Run d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        // While a linked field is open, run text only goes to linkText and nothing is written.
        if (isCollectingLinkText)
            linkText.Append(d.Text);
        else
        {
            string text = d.Text;

            if (currentEntryFieldStart != null && currentEntryFieldStart.FieldType == FieldType.FieldTOCEntry)
            {
                // Inside a TOC entry every occurrence of one lookup string is removed, and a run
                // left empty writes nothing.
                text = text.Replace(StringTable2.Lookup(-2076900927), string.Empty);

                if (text == string.Empty)
                    return VisitorAction.Continue;
            }

            // The paragraph flag is set per run from IsContinuedRun before its text is written.
            writer.SetIsInParagraph(IsContinuedRun(d));
            WriteText(d.ffyh(FontSlot.Secondary), text);
        }

        return VisitorAction.Continue;
    }

    private static bool IsContinuedRun(Run d)
    {
        // True only when this run and its previous sibling are both runs with property 880, fgzj()
        // is false for this run, and the two IntPoint values share Y; e.g. Y 3 and 3 give true, 3
        // and 4 false. A run with no previous sibling gives false.
        if (!d.ffyk().ContainsKey(880))
            return false;

        if (d.fgzj())
            return false;

        if (d.PreviousSibling == null || d.PreviousSibling.NodeType != NodeType.Run)
            return false;

        Run prevRun = (Run)d.PreviousSibling;
        if (!prevRun.ffyk().ContainsKey(880))
            return false;

        IntPoint exp = (IntPoint)d.ffyk()[880];
        IntPoint prev = (IntPoint)prevRun.ffyk()[880];
        return exp.GetY() == prev.GetY();
    }

    public override VisitorAction VisitOfficeMathStart(OfficeMath d)
    {
        // officeMathDepth counts nested OfficeMath nodes. Only the outermost opens the math group,
        // and while the depth is above zero WriteText adds math properties and converts script
        // letters.
        if (officeMathDepth == 0)
            GetEmitter().cbsl(StringTable2.Lookup(-2076665007));

        officeMathDepth++;
        OfficeMathWriter.WriteMathObject(d, writer);
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitOfficeMathEnd(OfficeMath d)
    {
        // EndElement runs for every OfficeMath node; the outer group is closed only when the depth
        // returns to zero.
        OfficeMathWriter.EndElement(GetEmitter());
        officeMathDepth--;
        // A math shape right after this node closes the outer group in VisitShapeEnd instead.
        if (officeMathDepth == 0 && !(d.NextSibling is Shape && IsMathShape((Shape)d.NextSibling)))
            GetEmitter().cbss();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSubDocument(SubDocument d)
    {
        writer.GetFontNames().Add(d.fiqt());

        // Count is read after the Add, so it includes the new name; e.g. when that name is the
        // third entry, 3 is written.
        GetEmitter().cbsk(StringTable2.Lookup(-2076629722), writer.GetFontNames().Count);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSpecialChar(SpecialChar d)
    {
        if (fdbj())
            return VisitorAction.Continue;

        WriteText(d.ffyh(FontSlot.Primary), d.GetText());

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag d)
    {
        // Every structured document tag raises a DataLoss warning; beyond that, the base visitor
        // decides how it is walked.
        EmitWarning(WarningType.DataLoss, StringTable2.Lookup(-2076665012));
        return base.VisitStructuredDocumentTagStart(d);
    }

    private void WriteText(FontProperties paraPr, string text)
    {
        // Each piece of text gets its own cbsl/cbsq … cbsr wrapper. Inside math,
        // WriteMathProperties opens an inner group that is closed right after the text.
        GetEmitter().cbsl();
        GetEmitter().cbsq();

        writer.GetParagraphWriter().aicy(paraPr);

        if (officeMathDepth > 0)
        {
            WriteMathProperties(paraPr);
            text = ConvertMathScript(text);
        }

        GetEmitter().cbsk(text, isInIndexEntry ? TextFlags.IndexEntry : TextFlags.None);

        if (officeMathDepth > 0)
            GetEmitter().cbss();

        GetEmitter().cbsr();
    }

    /// <summary>
    /// Scans UTF-16 code units, holding back U+D835 until the next unit is seen. A next unit in
    /// DC4E–DC67 turns the pair into one ASCII letter, e.g. D835 DC4E gives 'a' and D835 DC67 gives
    /// 'z'. Any other unit first re-emits the held D835; units not after it pass through unchanged.
    /// </summary>
    private static string ConvertMathScript(string text)
    {
        StringBuilder sb = new StringBuilder();

        bool afterHighSurrogate = false;
        foreach (char ch in text)
        {
            if (ch == '\uD835')
                afterHighSurrogate = true;
            else
            {
                if (afterHighSurrogate && ch >= '\uDC4E' && ch <= '\uDC67')
                    // Mathematical italic small letters become plain lowercase letters.
                    sb.Append((char)(ch - '\uDC4E' + 'a'));
                else
                {
                    if (afterHighSurrogate)
                        sb.Append('\uD835');

                    sb.Append(ch);
                }

                afterHighSurrogate = false;
            }
        }

        return sb.ToString();
    }

    private void WriteMathProperties(FontProperties paraPr)
    {
        // Writes afgw() and the integer values of afiv() and afiw() under fixed keywords, then a
        // style value when afix() is not null.
        GetEmitter().cbsl(StringTable2.Lookup(-2076606793));
        GetEmitter().cbsk(StringTable2.Lookup(-2076636625), paraPr.afgw());
        GetEmitter().cbsk(StringTable2.Lookup(-2076636581), (int) paraPr.afiv());
        GetEmitter().cbsk(StringTable2.Lookup(-2076636585), (int) paraPr.afiw());

        if (paraPr.afix() != null)
            OfficeMathWriter.WriteStyleValue(paraPr.afix(), GetEmitter());
    }

    private void WriteListText(Paragraph d)
    {
        GetEmitter().cbsl(StringTable2.Lookup(-2076633234));

        GetEmitter().cbsk(StringTable2.Lookup(-2076631533));
        GetEmitter().cbsk(StringTable2.Lookup(-2076636538));

        ListLevel listLevel;
        ListLabel label;

        // True only when fhgf() holds and the paragraph is not a delete revision. It chooses both
        // the list level and the label text, fgfe() when true and fgfd() when false.
        bool useListteningTextContent = d.fhgf() && !d.IsDeleteRevision;
        listLevel = d.fheq(useListteningTextContent);

        // fggo() is written only when it differs from 12287.
        if (listLevel.fggo() != 12287)
            GetEmitter().cbsk(StringTable2.Lookup(-2076938063), listLevel.fggo());

        writer.GetRunWriter().cdws(listLevel.fggz(), false, false);

        label = d.ListLabel;

        writer.GetParagraphWriter().aicy(label.fges(true, FontSlot.Secondary));

        string numbering = useListteningTextContent ? label.fgfe() : label.fgfd();

        GetEmitter().cbso(numbering);
        // A tab or space follows the label per TrailingCharacter; any other value adds nothing
        // after it.
        switch (listLevel.TrailingCharacter)
        {
            case ListTrailingCharacter.Tab:
                GetEmitter().cbso(ControlChar.Tab);
                break;
            case ListTrailingCharacter.Space:
                GetEmitter().cbso(ControlChar.fcqn);
                break;
        }

        GetEmitter().cbss();
    }

    public override VisitorAction VisitSmartTagStart(SmartTag d)
    {
        // Queued markers are flushed right after the XML wrapper opens, so they fall inside it;
        // VisitSmartTagEnd closes it. Open and close both write nothing when fdbj() is true.
        WriteXmlOpen(d.Uri, StringTable2.Lookup(-2076622254), d.Element, d.Properties);
        FlushDelayedNodes();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSmartTagEnd(SmartTag d)
    {
        WriteXmlClose();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Triggers a warning event.
    /// </summary>
    internal void EmitWarning(WarningType d, string e)
    {
        // No-op when the source document had no warning callback; every warning is tagged
        // WarningSource.Rtf.
        if (warningCallback != null)
            warningCallback.Warning(new WarningInfo(d, WarningSource.Rtf, e));
    }

    internal void WarnUnexpectedContent(string d)
    {
        EmitWarning(WarningType.UnexpectedContent, d);
    }

    private static string GetCellStyleCodes(Cell d)
    {
        // Returns an empty string when the cell has no table or fioh() is false. Otherwise it
        // joins cubx codes of each conditional style firt accepts, then appends a keyword and
        // finn() when finn() is not 11; e.g. finn() 5 appends "5". table.Style must be a
        // TableStyle.
        string ts = string.Empty;
        Table table = d.fiss();
        if (table != null)
        {
            TableStyle style = (TableStyle) table.Style;
            if (style.fioh())
            {
                StringBuilder conds = new StringBuilder();
                foreach (ConditionalStyle conditionalStyle in style.ConditionalStyles.fcqc())
                    if (style.firt(d, conditionalStyle))
                        conds.Append(StyleCodeWriter.cubx(conditionalStyle.fcpn()));

                if (style.finn() != 11)
                {
                    conds.Append(StringTable2.Lookup(-2076649417));
                    conds.Append(style.finn());
                }

                ts = conds.ToString();
            }
        }

        return ts;
    }

    private void WriteRowStyleOptions(Row d)
    {
        // First/last row and column keywords are written when their flag is set, but the band
        // keywords when their flag is clear; e.g. FirstRow | RowBands writes the first-row and
        // column-band keywords only.
        TableStyleOptions options = d.fiuj().cwis();
        if ((options & TableStyleOptions.FirstRow) != 0)
            GetEmitter().cbsk(StringTable2.Lookup(-2076629328));
        if ((options & TableStyleOptions.LastRow) != 0)
            GetEmitter().cbsk(StringTable2.Lookup(-2076629340));
        if ((options & TableStyleOptions.FirstColumn) != 0)
            GetEmitter().cbsk(StringTable2.Lookup(-2076629252));
        if ((options & TableStyleOptions.LastColumn) != 0)
            GetEmitter().cbsk(StringTable2.Lookup(-2076629304));
        if ((options & TableStyleOptions.RowBands) == 0)
            GetEmitter().cbsk(StringTable2.Lookup(-2076649111));
        if ((options & TableStyleOptions.ColumnBands) == 0)
            GetEmitter().cbsk(StringTable2.Lookup(-2076649069));
    }

    private void WriteXmlOpen(string uri, string tagName, string elementName, CustomXmlPropertyCollection props)
    {
        if (fdbj())
            return;

        GetEmitter().cbsl(StringTable2.Lookup(-2076664946));

        // The URI is written as its index in pageNumbers, the same map WriteNameTable writes at
        // document end.
        WriteIndexedKeyword(StringTable2.Lookup(-2076621839), uri);

        GetEmitter().cbsl(tagName, elementName);
        foreach (CustomXmlProperty prop in props)
            WriteFactoid(prop);

        GetEmitter().cbss();
    }

    private void WriteXmlClose()
    {
        if (fdbj())
            return;

        GetEmitter().cbsl(StringTable2.Lookup(-2076664899));
        GetEmitter().cbss();
    }

    private void WriteFactoid(CustomXmlProperty d)
    {
        GetEmitter().cbsl(StringTable2.Lookup(-2076622219));

        WriteIndexedKeyword(StringTable2.Lookup(-2076622162), d.Uri);
        GetEmitter().cbsl(StringTable2.Lookup(-2076607900), d.Name);
        GetEmitter().cbsl(StringTable2.Lookup(-2076607863), d.Value);

        GetEmitter().cbss();
    }

    private void WriteIndexedKeyword(string s, string v)
    {
        // A null or invalid string writes 0 without touching the map; any other string is looked
        // up in pageNumbers for its index.
        int order = StringHelper.IsValid(v) ? writer.GetDocumentContext().pageNumbers[v] : 0;
        GetEmitter().cbsk(s, order);
    }

    /// <summary>
    /// Returns true if the field of the specified field node has a separator with linked data.
    /// </summary>
    private static bool IsLinkedField(Node d)
    {
        if (d.NodeType != NodeType.FieldStart && d.NodeType != NodeType.FieldSeparator &&
            d.NodeType != NodeType.FieldEnd)
            return false;

        // Walks siblings toward the field's other boundary: backwards from a FieldEnd until a
        // FieldStart, forwards from a start or separator until a FieldEnd. Returns whether the
        // first FieldSeparator met has non-null ffjl(); reaching the boundary or the end of the
        // sibling list gives false.
        bool isEnd = d.NodeType == NodeType.FieldEnd;
        for (Node node = d;
            node != null && node.NodeType != (isEnd ? NodeType.FieldStart : NodeType.FieldEnd);
            node = isEnd ? node.PreviousSibling : node.NextSibling)
        {
            if (node.NodeType == NodeType.FieldSeparator)
                return ((FieldSeparator)node).ffjl() != null;
        }

        return false;
    }

    private static bool IsMathShape(Shape d)
    {
        // A shape counts as math only when directly preceded by an OfficeMath sibling and fepd()
        // has key 780.
        return d.PreviousSibling != null && d.PreviousSibling.NodeType == NodeType.OfficeMath &&
               d.fepd().HasKey(780);
    }

    /// <summary>
    /// Exports delayed nodes.
    /// </summary>
    private void FlushDelayedNodes()
    {
        // Writes queued markers in the order they were queued, then clears the queue. Only the six
        // marker types queued by the visit methods are expected; any other type throws
        // InvalidOperationException.
        foreach (Node node in delayedNodes)
        {
            switch (node.NodeType)
            {
                case NodeType.BookmarkStart:
                    WriteBookmarkStart((BookmarkStart) node);
                    break;
                case NodeType.BookmarkEnd:
                    WriteBookmarkEnd((BookmarkEnd) node);
                    break;
                case NodeType.CommentRangeStart:
                    WriteCommentRangeStart((CommentRangeStart) node);
                    break;
                case NodeType.CommentRangeEnd:
                    WriteCommentRangeEnd((CommentRangeEnd) node);
                    break;
                case NodeType.EditableRangeStart:
                    EditableRangeWriter.exsf(writer, (EditableRangeStart) node);
                    break;
                case NodeType.EditableRangeEnd:
                    EditableRangeWriter.exsf(writer, (EditableRangeEnd) node);
                    break;
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
            }
        }

        delayedNodes.Clear();
    }

    private void WriteCommentRangeStart(CommentRangeStart d)
    {
        GetEmitter().cbsl(StringTable2.Lookup(-2076664925), d.Id);
    }

    private void WriteCommentRangeEnd(CommentRangeEnd d)
    {
        GetEmitter().cbsl(StringTable2.Lookup(-2076664880), d.Id);
    }

    private static bool IsGeneratedBookmarkName(string name)
    {
        // True when the name starts with a fixed prefix (ordinal comparison) and the text from
        // index 4 on passes NumberFormatter3.dxhw.
        if (!name.StartsWith(StringTable2.Lookup(-2076664889), StringComparison.Ordinal))
            return false;

        return NumberFormatter3.dxhw(name.Substring(4));
    }

    private void WriteBookmarksInRange(Node d, bool e, Node x, bool y)
    {
        // Writes only generated-name bookmark starts and ends among siblings between d and x: e
        // includes d, otherwise the scan starts after it, and y includes x, otherwise x ends the
        // scan unwritten. A null d or x writes nothing.
        if (d == null || x == null)
            return;

        Node first = e ? d : d.NextSibling;
        Node stop = y ? x.NextSibling : x;
        // With x excluded, the scan is skipped when x's next sibling is the first node; e.g. e
        // false and x equal to d leaves an empty range.
        if (!y && stop.NextSibling == first)
            return;

        for (Node node = first;
            node != null && node != stop;
            node = node.NextSibling)
        {
            switch (node.NodeType)
            {
                case NodeType.BookmarkStart:
                    BookmarkStart bookmarkStart = (BookmarkStart) node;
                    if (IsGeneratedBookmarkName(bookmarkStart.Name))
                        WriteBookmarkStart(bookmarkStart);
                    break;
                case NodeType.BookmarkEnd:
                    BookmarkEnd bookmarkEnd = (BookmarkEnd) node;
                    if (IsGeneratedBookmarkName(bookmarkEnd.Name))
                        WriteBookmarkEnd(bookmarkEnd);
                    break;
            }
        }
    }

    private Emitter GetEmitter()
    {
        // Every write in this class goes through the emitter the writer returns here.
        return writer.GetRtfWriter();
    }

    /// <summary>
    /// Receives what the walk writes through the writer; copied into outputStream at document end.
    /// </summary>
    private MemoryStream bodyStream;
    private RtfDocumentWriter4 writer;
    private Stream outputStream;
    private SectionPropertyWriter sectionWriter;
    private TableRowExporter rowExporter;
    /// <summary>
    /// Outer row exporters saved by PushRowExporter, most recent on top.
    /// </summary>
    private Stack<TableRowExporter> rowExporterStack;
    /// <summary>
    /// Non-inline markers awaiting FlushDelayedNodes; created with the instance, unlike the fields
    /// SaveHtml sets.
    /// </summary>
    private readonly List<Node> delayedNodes = new List<Node>();
    private readonly Stack<FieldStart> fieldStarts = new Stack<FieldStart>();
    /// <summary>
    /// One entry per open cell, from GetCellStyleCodes; the top entry belongs to the innermost
    /// cell.
    /// </summary>
    private readonly Stack<string> cellStyleCodes = new Stack<string>();
    /// <summary>
    /// Ids of visited comments, used to turn a reply's ParentId into a relative position.
    /// </summary>
    private readonly IntList commentIds = new IntList();
    private bool oddAndEvenHeaders;
    private bool isCollectingLinkText;
    private StringBuilder linkText;
    private bool isBodyVisited;
    /// <summary>
    /// Set at an index or TOC entry start and read at its end; while it holds a TOC entry, VisitRun
    /// strips text.
    /// </summary>
    private FieldStart currentEntryFieldStart;
    private int officeMathDepth;
    private IWarningCallback warningCallback;
    private bool isInIndexEntry;
    /// <summary>
    /// Temporary rectangle inside an empty group shape, present only between the group's start and
    /// end visits.
    /// </summary>
    private Shape tempShape;
}
