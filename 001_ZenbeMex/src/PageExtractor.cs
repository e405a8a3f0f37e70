/*
 * Builds a new Document that holds only the content laid out on an inclusive, 1-based page range
 * of a source document. ExtractPages first makes sure the layout is current and clears all
 * per-call state. A pre-pass (CollectSplitNodes) gathers footnotes, endnotes and the nodes that
 * contain footnotes whose text crosses pages. ProcessNode then walks the source tree and uses
 * LayoutCollector page indices to rate each node Inside, Outside or Partial against the range. It
 * clones every node that is not Outside into the node on top of parentStack, then adjusts the
 * clone by type: it trims run text, renumbers sections and lists, and repeats table heading rows.
 * Footnote and endnote text that falls on the range is appended after the walk. Clones inside
 * styled tables, recorded through INodeReplacer.Replace, get their source formatting merged back
 * at the end.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Implements INodeReplacer so that every clone made through CloneInto reports its original/clone
/// pair back to Replace.
/// </summary>
internal sealed class PageExtractor : INodeReplacer
{
    /// <summary>
    /// Creates the LayoutCollector and caches the document's fcxw() value, which EnsureLayout
    /// compares against before each extraction. The index returned by the GetStartPageIndex call is
    /// discarded.
    /// </summary>
    internal PageExtractor(Document document)
    {
        this.document = document;
        layoutCollector = new LayoutCollector(document);
        layoutCollector.GetStartPageIndex(document);
        layoutVersion = this.document.fcxw();
    }

    /// <summary>
    /// Extracts one page by passing it as both ends of the range.
    /// </summary>
    internal Document ExtractPage(int page)
    {
        return this.ExtractPage(page, page);
    }

    /// <summary>
    /// Uses a default PageExtractOptions.
    /// </summary>
    internal Document ExtractPage(int startPage, int endPage)
    {
        return this.ExtractPages(startPage, endPage, new PageExtractOptions());
    }

    /// <summary>
    /// The same extractor can be used for several extractions, so every set, map and per-run field
    /// is reset before any node is visited. The range is checked only after EnsureLayout, so the
    /// page count reflects the current layout. For example, startPage 3 with endPage 2 throws,
    /// startPage 0 throws, and endPage 9 on an 8-page document throws.
    /// </summary>
    internal Document ExtractPages(int startPage, int endPage, PageExtractOptions options)
    {
        extractOptions = options;
        this.EnsureLayout();
        processedLevels.ehtr();
        minListLevels.Clear();
        listIdMap.Clear();
        styleMap.Clear();
        splitNodes.ehtr();
        endnotes.Clear();
        footnotes.Clear();
        styledTableNodes.ehtr();
        sourceNodes.Clear();
        inheritedRunFont = null;

        if (startPage > endPage || startPage < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077001710), StringTable2.Lookup(-2077219750));
        }
        if (endPage > this.GetPageCount())
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077001713), StringTable2.Lookup(-2077219750));
        }

        // The result starts as a clone made without children. Sections and everything below them
        // are added by ProcessNode.
        Document result = (Document)document.Clone(false);
        result.fcwa().djmr((LayoutCollector)null);

        result.fcym().dylc(SectionOptionsId.GraduallyRaiseA4);
        // rangeStart and rangeEnd are read by GetRelation and by most of the per-type handlers.
        rangeStart = startPage;
        rangeEnd = endPage;
        // lastCopiedNode drives the trailing-break trim below, and firstParagraph drives
        // ProcessParagraph's special case for the first paragraph, so both must start empty.
        lastCopiedNode = null;
        firstParagraph = null;
        // This pre-pass has to run before the walk, because ShouldVisitChildren reads splitNodes
        // and AddFootnotes/AddEndnotes read the note lists it fills.
        this.CollectSplitNodes(document, 0, this.GetPageCount());

        // The result sits at the bottom of parentStack, so the source's top-level children
        // (sections) are appended straight to it.
        parentStack.Push(result);
        foreach (Node child in document.GetChildNodes(NodeType.Any, false))
        {
            this.ProcessNode(child);
        }

        // Trailing sections whose bodies hold no paragraph are dropped, but at least one section
        // is always kept. For example, three sections where the last two are empty leave one.
        while (result.Sections.Count > 1)
        {
            if (result.LastSection.Body.GetChildNodes(NodeType.Paragraph, true).Count != 0)
            {
                break;
            }
            result.LastSection.Remove();
        }
        // Note text is added only after the main tree is built, because AppendNote anchors the new
        // notes to the result's first body paragraph.
        this.AddFootnotes(result);
        this.AddEndnotes(result);
        // When the body ends with a table, an empty zero-spacing paragraph is appended after it.
        if (result.LastSection != null && result.LastSection.Body.LastChild != null && result.LastSection.Body.LastChild.NodeType ==
 NodeType.Table)
        {
            AppendEmptyParagraph(result.LastSection.Body);
        }
        // LastParagraph is read right after EnsureMinimum.
        result.EnsureMinimum();
        {
            Paragraph lastParagraph = result.LastSection.Body.LastParagraph;
            if (lastParagraph.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle)
            {
                lastParagraph.ParagraphFormat.SpaceAfter = 0;
            }
            // If the last copied source node starts on the range's last page, or runs past it, the
            // result's trailing break is trimmed. For example, with rangeEnd 4, a node spanning
            // pages 4–5 triggers the trim.
            if (lastCopiedNode != null)
            {
                int lastStart = layoutCollector.GetStartPageIndex(lastCopiedNode);
                int lastEnd = layoutCollector.GetEndPageIndex(lastCopiedNode);
                if (lastStart == rangeEnd || lastEnd > rangeEnd)
                {
                    LayoutPageHelper.TrimTrailingBreak(result);
                }
            }

            // Runs after the whole tree, footnotes included, is built, because sourceNodes is
            // filled while cloning.
            this.RestoreFormatting();
            foreach (Section section in result.Sections)
            {
                foreach (HeaderFooter headerFooter in section.HeadersFooters)
                {
                    // STYLEREF fields are updated only in the first section's headers and footers.
                    if (section == result.FirstSection)
                    {
                        this.UpdateStyleRefFields(headerFooter);
                    }
                    if (extractOptions.UnlinkPagesNumberFields)
                    {
                        ExportHelper.bqlo(new NodeRange(headerFooter, headerFooter), new NullVisitor());
                    }
                }
            }

            // Pops the result, leaving parentStack empty for the next call.
            parentStack.Pop();
            return result;
        }
    }

    /// <summary>
    /// Order per node: rate it, clone it (deep when its children will not be visited, shallow when
    /// they will, so nothing is copied twice), run the per-type handler, recurse into children
    /// under the clone, then finish the clone. Outside nodes still reach ProcessClone with a null
    /// clone, and ProcessCell and ProcessSection rely on this. If an Outside node still has its
    /// children visited, a null is pushed; CurrentTable skips null entries.
    /// </summary>
    private void ProcessNode(Node node)
    {
        PageRelation relation = this.GetRelation(node);
        Node clone = null;
        bool visitChildren = this.ShouldVisitChildren(node, relation);

        if (relation != PageRelation.Outside)
        {
            clone = this.CloneInto(node, CurrentParent(), !visitChildren);
            // Records the source node, not the clone; ExtractPages later reads its page span.
            lastCopiedNode = node;
        }
        this.ProcessClone(node, clone, relation);

        if (visitChildren)
        {
            parentStack.Push((CompositeNode)clone);
            foreach (Node child in ((CompositeNode)node).GetChildNodes(NodeType.Any, false))
            {
                this.ProcessNode(child);
            }
            parentStack.Pop();
        }

        if (relation != PageRelation.Outside)
        {
            this.FinishNode(clone, relation);
        }
    }

    /// <summary>
    /// Example with range 3–5: a node on pages 3–4 is Inside, nodes on 1–2 or 6–7 are Outside, and
    /// nodes on 2–3 or 1–7 are Partial.
    /// </summary>
    private PageRelation GetRelation(Node node)
    {
        int start = layoutCollector.GetStartPageIndex(node);
        int end = layoutCollector.GetEndPageIndex(node);

        if (start >= rangeStart && end <= rangeEnd)
        {
            return PageRelation.Inside;
        }
        else if ((start < rangeStart && end < rangeStart) || (start > rangeEnd && end > rangeEnd))
        {
            return PageRelation.Outside;
        }
        else
        {
            return PageRelation.Partial;
        }
    }

    /// <summary>
    /// Node types without a case, and Body and HeaderFooter, get no extra handling beyond cloning.
    /// </summary>
    private void ProcessClone(Node source, Node clone, PageRelation relation)
    {
        switch (source.NodeType)
        {
            case NodeType.Section:
                this.ProcessSection((Section)source, (Section)clone, relation);
                break;
            case NodeType.Run:
                this.ProcessRun((ZenbeMex.Run)source, (ZenbeMex.Run)clone, relation);
                break;
            case NodeType.Table:
                this.ProcessTable((Table)source, (Table)clone, relation);
                break;
            case NodeType.Row:
                this.ProcessRow((ZenbeMex.Tables.Row)source, (ZenbeMex.Tables.Row)clone, relation);
                break;
            case NodeType.Cell:
                this.ProcessCell((ZenbeMex.Tables.Cell)source, (ZenbeMex.Tables.Cell)clone, relation);
                break;
            case NodeType.Paragraph:
                this.ProcessParagraph((ZenbeMex.Paragraph)source, (ZenbeMex.Paragraph)clone, relation);
                break;
            case NodeType.StructuredDocumentTag:
                this.ProcessStructuredDocumentTag((StructuredDocumentTag)source, (StructuredDocumentTag)clone, relation);
                break;
            case NodeType.Footnote:
                this.ProcessFootnote((Footnote)source, (Footnote)clone, relation);
                break;
            case NodeType.Body:
            case NodeType.HeaderFooter:
                break;
        }
    }

    /// <summary>
    /// The offset is computed even for Outside sections and kept in a field, so a later section
    /// without its own setting reuses the last offset seen. For example, if ehnu() is 1 and the
    /// section starts on page 1, the offset is 0.
    /// </summary>
    private void ProcessSection(Section source, Section clone, PageRelation relation)
    {
        if (source.figc() || source.fifw().ContainsKey(2200))
        {
            pageNumberOffset = source.fifw().ehnu() - layoutCollector.GetStartPageIndex(source);
        }

        if (relation == PageRelation.Outside)
        {
            return;
        }
        if (clone.figc())
        {
            // Continuing the example above with rangeStart 3, a section starting on page 1 gets
            // startNumber 0 + max(3, 1) = 3.
            int startNumber = pageNumberOffset + Math.Max(rangeStart, layoutCollector.GetStartPageIndex(source));
            if (extractOptions.UpdatePageStartingNumber)
            {
                clone.fifw().ehnb(true);
                clone.fifw().ehmw(startNumber);
            }

            // A section that began before the range is cut at the range start, so an even/odd-page
            // start is turned into Continuous and does not force an extra page break at the top of
            // the extract.
            if (clone.fifw().ehmy() == SectionStart.EvenPage || clone.fifw().ehmy() == SectionStart.OddPage)
            {
                if (layoutCollector.GetStartPageIndex(source) < rangeStart)
                {
                    clone.fifw().ehmt(SectionStart.Continuous);
                }
            }

            // A positive ehni() makes ComputeStartValue pick the value passed to ehnq.
            if (clone.fifw().ehni() > 0)
            {
                clone.fifw().ehnq((this.ComputeStartValue(clone.fifw())));
            }
        }
        // Headers and footers are copied for every section that is not Outside.
        this.CopyHeadersFooters(source, clone);
    }

    /// <summary>
    /// For each header/footer type, inherited is the nearest unlinked one, searching from this
    /// section backwards, so it equals own when own is present and unlinked. By operator
    /// precedence, the copy happens when clone.figc() is set and inherited exists, or when hasOwn
    /// is true. An existing, unlinked target is left as it is.
    /// </summary>
    private void CopyHeadersFooters(Section source, Section clone)
    {
        foreach (HeaderFooterType type in Enum.GetValues(typeof(HeaderFooterType)))
        {
            HeaderFooter target;
            HeaderFooter inherited = FindHeaderFooter(source, type);
            HeaderFooter own = source.HeadersFooters[type];
            target = clone.HeadersFooters[type];
            bool hasOwn = own != null && !own.IsLinkedToPrevious && !source.figc();
            if (clone.figc() && inherited != null || hasOwn)
            {
                if (target == null || target.IsLinkedToPrevious)
                {
                    this.CopyHeaderFooter(inherited, target, clone, type);
                }
            }
        }

        {
            // If the body's first node (fcog) started before the range, ehmt(false) is applied to
            // the clone's section properties.
            Node firstNode = source.Body.fcog();
            if (firstNode != null && layoutCollector.GetStartPageIndex(firstNode) < rangeStart)
            {
                clone.fifw().ehmt(false);
            }
        }
    }

    /// <summary>
    /// For each STYLEREF field, the style is looked up by name in the result's styles. Source
    /// sections are then searched from last to first until FindStyleParagraph finds a matching
    /// paragraph at or before the range start.
    /// </summary>
    private void UpdateStyleRefFields(HeaderFooter headerFooter)
    {
        foreach (Field field in headerFooter.Range.Fields)
        {
            if (field.Type == FieldType.FieldStyleRef)
            {
                Style style = headerFooter.Document.Styles.fipv(((FieldStyleRef)field).StyleName, false);
                if (style != null)
                {
                    for (int index = document.Sections.Count - 1; index >= 0; index--)
                    {
                        if (this.FindStyleParagraph(document.Sections[index], headerFooter.ParentSection, style.finn()))
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false for a section starting after rangeStart, so the caller moves on to an earlier
    /// section. Paragraphs are scanned from last to first, and the first one with the style that
    /// starts at or before rangeStart ends the search. A copy is inserted only when the paragraph
    /// lies strictly before the range, since one on the first extracted page is already in the
    /// result.
    /// </summary>
    private bool FindStyleParagraph(Section section, Section target, int styleIndex)
    {
        if (layoutCollector.GetStartPageIndex(section) > rangeStart)
        {
            return false;
        }

        NodeCollection paragraphs = section.Body.GetChildNodes(NodeType.Paragraph, true);
        for (int index = paragraphs.Count - 1; index >= 0; index--)
        {
            Paragraph paragraph = (Paragraph)paragraphs[index];
            if (paragraph.fhey().finn() == styleIndex)
            {
                int page = layoutCollector.GetStartPageIndex(paragraph);
                if (page <= rangeStart)
                {
                    if (page < rangeStart)
                    {
                        InsertHiddenParagraph(paragraph, target);
                    }
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The copy goes into the document returned by target.Document.fgza(), placed through fgzc on
    /// that body's first paragraph, or appended when the body is empty. Its spacing and its
    /// afhd/afgo font entries are zeroed, and each run is also given the color ColorValue2.dibu.
    /// </summary>
    private static void InsertHiddenParagraph(Paragraph paragraph, Section target)
    {
        Paragraph copy = (Paragraph)paragraph.Clone(true);
        Document auxiliaryDocument = target.Document.fgza();
        copy.fgyy(auxiliaryDocument);

        Paragraph first = auxiliaryDocument.FirstSection.Body.FirstParagraph;
        if (first != null)
        {
            first.fgzc(copy);
        }
        else
        {
            auxiliaryDocument.FirstSection.Body.Paragraphs.Add(copy);
        }

        copy.fhfb().afhd(0);
        copy.fhfb().afgo(0);
        copy.fhfa().SetSpaceAfter(0);
        copy.fhfa().SetSpaceBefore(0);

        foreach (Run run in copy.Runs)
        {
            run.ffyk().afhd(0);
            run.ffyk().afgo(0);
            run.ffyk().afgd(ColorValue2.dibu);
        }
    }

    /// <summary>
    /// Deep-copies each child through CloneInto, so styled-table tracking also applies here. A new
    /// HeaderFooter is attached to the section only after it is filled.
    /// </summary>
    private void CopyHeaderFooter(HeaderFooter source, HeaderFooter target, Section section, HeaderFooterType type)
    {
        HeaderFooter destination = target == null ? new HeaderFooter(section.Document, type) : target;
        foreach (Node child in source.GetChildNodes(NodeType.Any, false))
        {
            this.CloneInto(child, destination, true);
        }
        if (target == null)
        {
            section.AppendChild<HeaderFooter>(destination);
        }
    }

    /// <summary>
    /// Walks back starting with the section itself. For example, with sections A (own header), B
    /// (linked) and C (linked), the call for C returns A's header. Returns null when no section up
    /// to the first has an unlinked one.
    /// </summary>
    private static HeaderFooter FindHeaderFooter(Section section, HeaderFooterType type)
    {
        for (; section != null; section = (Section)section.PreviousSibling)
        {
            if (section.HeadersFooters[type] != null && !section.HeadersFooters[type].IsLinkedToPrevious)
            {
                return section.HeadersFooters[type];
            }
        }
        return null;
    }

    /// <summary>
    /// inheritedRunFont is set by ProcessParagraph for a paragraph continued from an earlier page,
    /// and cleared in FinishParagraph, so it only applies to runs of that paragraph.
    /// </summary>
    private void ProcessRun(Run source, Run clone, PageRelation relation)
    {
        if (inheritedRunFont != null && relation != PageRelation.Outside)
        {
            inheritedRunFont.CopyEntriesTo(clone.ffyk());
        }

        if (relation != PageRelation.Partial)
        {
            return;
        }

        int page;
        StringBuilder text;
        int firstPage;
        // ffzy returns character offsets where the run crosses to the next page. With no offsets,
        // the clone keeps its full text.
        List<int> pageBreaks = layoutCollector.ffzy(source);
        text = new StringBuilder();
        if (pageBreaks.Count == 0)
        {
            return;
        }
        firstPage = layoutCollector.GetStartPageIndex(source);
        int lastPage = layoutCollector.GetEndPageIndex(source);
        // Example: a run of 40 characters on pages 2–4 with offsets [10, 25] and range 3–3 keeps
        // characters 10–24. With range 2–3 it keeps 0–24.
        for (page = rangeStart; page <= rangeEnd; page++)
        {
            if (page >= firstPage && page <= lastPage)
            {
                int start = page == firstPage ? 0 : pageBreaks[page - firstPage - 1];
                int end = page == lastPage ? source.Text.Length : pageBreaks[page - firstPage];
                text.Append(source.Text, start, end - start);
            }
        }
        // If the collected text ends with the single-character string from StringTable2.Lookup,
        // that character is dropped.
        if (text.Length != 0 && String.Equals(text.ToString(text.Length - 1, 1), StringTable2.Lookup(-2076900927), StringComparison.Ordinal))
        {
            text.Length--;
        }
        clone.Text = text.ToString();
    }

    /// <summary>
    /// A Partial table whose style reports fisn() is added to styledTableNodes. Replace then
    /// records its rows, cells, paragraphs and runs as they are cloned. Inside tables are cloned
    /// deep in one step, so their list numbering is updated here by pairing paragraphs.
    /// </summary>
    private void ProcessTable(Table source, Table clone, PageRelation relation)
    {
        if (relation == PageRelation.Partial && source.Style != null && ((TableStyle)source.Style).fisn())
        {
            styledTableNodes.Add(source);
        }
        if (relation == PageRelation.Inside)
        {
            this.UpdateListNumberingInRange(source, clone);
        }
    }

    /// <summary>
    /// Acts only when the parent table as a whole is Partial. currentTable is the nearest table
    /// clone on parentStack, which is the table being built.
    /// </summary>
    private void ProcessRow(ZenbeMex.Tables.Row source, ZenbeMex.Tables.Row clone, PageRelation relation)
    {
        Table table = source.ParentTable;
        Table currentTable = CurrentTable();
        if (this.GetRelation(table) != PageRelation.Partial)
        {
            return;
        }
        if (clone != null)
        {
            if (clone.RowFormat.HeadingFormat)
            {
                // A heading-format clone is cleared when table.fivu() is below
                // currentTable.fivu().
                if (table.fivu() < currentTable.fivu())
                {
                    clone.RowFormat.HeadingFormat = false;
                }
            }
            else if (source.fiuj().ContainsKey(4190) && source.IsFirstRow && table.ParentNode.NodeType == NodeType.Body && this.HasContentBeforeRange(source))
            {
                // Key 4190 is reset through cwih(0) only on the first row of a body-level table
                // that has content before the range.
                clone.fiuj().cwih(0);
            }
        }
        // A heading row laid out before the range is deep-copied into the current table so it
        // still heads the extracted part. The rest of the handler is skipped.
        if (this.ShouldRepeatHeadingRow(source, currentTable))
        {
            this.CloneInto(source, currentTable, true);
            return;
        }
        // When the source table has no heading first row, the clone's first row triggers a private
        // style copy for the table.
        if (!table.FirstRow.RowFormat.HeadingFormat && clone != null && clone.IsFirstRow)
        {
            CopyTableStyle(currentTable);
        }
        if (relation == PageRelation.Inside)
        {
            this.UpdateListNumberingInRange(source, clone);
        }
    }

    private void ProcessCell(ZenbeMex.Tables.Cell source, ZenbeMex.Tables.Cell clone, PageRelation relation)
    {
        // Key 5103 holds the per-column widths used below.
        IntList columnWidths = (IntList)source.fiss().fiwd()[5103];
        if (clone != null)
        {
            if (columnWidths != null && clone.fisv().agvq().fitz() && clone.fisv().agvq().fitv() != clone.fisv().agvp())
            {
                int width = 0;
                // Sums the widths of columns fist() up to agwp(), exclusive. For example, fist()
                // 1, agwp() 3 and widths [100, 200, 300] give 500. A zero sum leaves the preferred
                // width unchanged.
                for (int column = clone.fist(); column < clone.fisv().agwp(); column++)
                {
                    width += columnWidths[column];
                }
                if (width != 0)
                {
                    clone.fisv().agvn(PreferredWidth.fits(width));
                }
            }
        }
        if (relation == PageRelation.Inside)
        {
            this.UpdateListNumberingInRange(source, clone);
        }
        // Only Outside cells continue. If their row overlaps the range, a childless cell is cloned
        // into the current row, so the row keeps a cell in that position, with its preferred width
        // set from agvp().
        if (relation != PageRelation.Outside)
        {
            return;
        }
        ZenbeMex.Tables.Row row = source.ParentRow;
        int rowStart = layoutCollector.GetStartPageIndex(row);
        if (layoutCollector.GetEndPageIndex(row) >= rangeStart && rowStart <= rangeEnd)
        {
            ZenbeMex.Tables.Cell emptyCell = (ZenbeMex.Tables.Cell)this.CloneInto(source, CurrentParent(), false);
            emptyCell.fisv().agvn(PreferredWidth.fits(emptyCell.fisv().agvp()));
        }
    }

    /// <summary>
    /// Outside paragraphs, and paragraphs whose clone was not made, are skipped.
    /// </summary>
    private void ProcessParagraph(Paragraph source, Paragraph clone, PageRelation relation)
    {
        if (relation == PageRelation.Outside)
        {
            return;
        }

        if (clone == null)
        {
            return;
        }

        // For a paragraph continued from an earlier page: when key 1120 is set through its style
        // (Final view) or directly, the style-level font is saved for the following runs, and a
        // copy of the format without 1120 and 1110 and with depth 0 is written back. Keys 1200 and
        // 1170 are then zeroed and 1120 and 1110 removed from the direct format.
        if (this.StartsBeforeRange(source))
        {
            if (clone.fhey().finj(1120, RevisionsView.Final) != null || clone.fhfa().ContainsKey(1120))
            {
                ParagraphFormatData2 format = clone.fheo(ParagraphPropertyId.None);
                inheritedRunFont = clone.fhey().finj(FontSlot.None);
                format.SetDepth(0);
                format.Remove(1120);
                format.Remove(1110);
                clone.fheo(format);
            }
            clone.fhfa().SetValue(1200, (object)0);
            clone.fhfa().SetValue(1170, (object)0);
            clone.fhfa().Remove(1120);
            clone.fhfa().Remove(1110);
            // A mirrored-indent list item that is not the last in its list also has 1220 zeroed
            // and 1230 removed.
            if (source.IsListItem && source.fhfa().GetMirrorIndents() && !IsLastInList(source))
            {
                clone.fhfa().SetValue(1220, (object)0);
                clone.fhfa().Remove(1230);
            }
        }
        // When the clone lost the list status of its previous sibling but the source continues
        // that list, 1200 is zeroed and 1210 removed.
        if (source.IsListItem && source.fhfa().GetSuppressHyphenation() && ContinuesPreviousList(source, clone))
        {
            clone.fhfa().SetValue(1200, (object)0);
            clone.fhfa().Remove(1210);
        }

        // A paragraph that runs past the range end has 1220 zeroed.
        if (layoutCollector.GetEndPageIndex(source) > rangeEnd)
        {
            clone.fhfa().SetValue(1220, (object)0);
        }

        int endPage = layoutCollector.GetEndPageIndex(source);
        // The first cloned paragraph is remembered once per extraction. Its key 1200 is zeroed
        // when it ends on rangeStart (not page 1) and fhev() is null.
        if (firstParagraph == null)
        {
            firstParagraph = clone;
            if (endPage != 1 && endPage == rangeStart && source.fhev() == null)
            {
                clone.fhfa().SetValue(1200, (object)0);
            }
        }

        this.UpdateListNumbering(source, clone);
    }

    /// <summary>
    /// Only the tag's first paragraph is handled here. If the tag was cloned without children,
    /// clone.FirstChild is null and ProcessParagraph stops at its null check.
    /// </summary>
    private void ProcessStructuredDocumentTag(StructuredDocumentTag source, StructuredDocumentTag clone, PageRelation relation)
    {
        if (relation == PageRelation.Outside)
        {
            return;
        }

        if (source.HasChildNodes && source.FirstChild.NodeType == NodeType.Paragraph)
        {
            this.ProcessParagraph((Paragraph)source.FirstChild, (Paragraph)clone.FirstChild, relation);
        }
    }

    /// <summary>
    /// source is passed to splitNodes.ehtt. For an Inside note whose text starts outside the range,
    /// the reference is replaced by its number when possible; otherwise an empty paragraph is
    /// appended to the clone.
    /// </summary>
    private void ProcessFootnote(Footnote source, Footnote clone, PageRelation relation)
    {
        splitNodes.ehtt(source);
        if (relation == PageRelation.Inside && this.GetRelation(source.FirstChild) == PageRelation.Outside && !this.ReplaceEndnoteWithNumber(source, clone))
        {
            AppendEmptyParagraph(clone);
        }
        // splitNodes.ehtr() runs only when no Footnote remains in splitNodes.
        foreach (Node node in splitNodes)
        {
            if (node is Footnote)
            {
                return;
            }
        }
        splitNodes.ehtr();
    }

    /// <summary>
    /// Returns false for a non-heading row, when table.fivw() is set, or when the row starts at or
    /// after rangeStart, since such a row is copied normally. In a table with a positive fivu(),
    /// the previous row must exist and report fiuh().
    /// </summary>
    private bool ShouldRepeatHeadingRow(ZenbeMex.Tables.Row row, Table table)
    {
        if (!row.RowFormat.HeadingFormat || table.fivw() || layoutCollector.GetStartPageIndex(row) >= rangeStart)
        {
            return false;
        }
        if (table.fivu() > 0)
        {
            if (row.PreviousRow == null || !row.PreviousRow.fiuh())
            {
                return false;
            }
        }
        // With the figy() compatibility option, repeating depends only on the fivu() comparison.
        if (document.CompatibilityOptions.figy())
        {
            return table.fivu() < row.ParentTable.fivu();
        }
        // If a later heading row starts exactly on rangeStart, that row is copied itself, so this
        // one is not repeated.
        for (ZenbeMex.Tables.Row next = row.NextRow; next != null; next = next.NextRow)
        {
            if (next.RowFormat.HeadingFormat && layoutCollector.GetStartPageIndex(next) == rangeStart)
            {
                return false;
            }
        }
        return true;
    }

    private void FinishNode(Node clone, PageRelation relation)
    {
        if (clone.NodeType == NodeType.Paragraph)
        {
            this.FinishParagraph((Paragraph)clone, relation);
        }
    }

    /// <summary>
    /// Clearing inheritedRunFont here keeps the font of a continued paragraph from reaching the
    /// next paragraph's runs.
    /// </summary>
    private void FinishParagraph(Paragraph clone, PageRelation relation)
    {
        inheritedRunFont = null;
        if (relation == PageRelation.Partial)
        {
            // A Partial paragraph's last run loses trailing '\v', '\n' and '\r' characters, and
            // the run is removed when fcoj() then returns 0.
            ZenbeMex.Run lastRun = clone.fhfx();
            if (lastRun != null)
            {
                lastRun.Text = lastRun.Text.TrimEnd('\v', '\n', '\r');
                if (lastRun.fcoj() == 0)
                {
                    lastRun.Remove();
                }
            }
        }
    }

    /// <summary>
    /// Passing this as the replacer makes ajiz call Replace for the cloned node and any descendants
    /// it copies. fgyy binds the clone to the target document before it is appended.
    /// </summary>
    private Node CloneInto(Node node, CompositeNode parent, bool isCloneChildren)
    {
        Node clone = node.ajiz(isCloneChildren, this);
        clone.fgyy(parent.Document);
        parent.AppendChild<Node>(clone);
        return clone;
    }

    /// <summary>
    /// Tracking spreads downwards: a Partial styled table (added in ProcessTable) makes its rows
    /// match, matched rows make their cells match, and so on down to runs. Each matched clone
    /// except rows is paired with its original for RestoreFormatting. Each matched original except
    /// runs is added so its own children match in turn.
    /// </summary>
    void INodeReplacer.Replace(Node original, Node clone)
    {
        bool inStyledTable = false;
        switch (original.NodeType)
        {
            case NodeType.Row:
                inStyledTable = styledTableNodes.ehts(((ZenbeMex.Tables.Row)original).ParentTable);
                break;
            case NodeType.Cell:
            case NodeType.Paragraph:
            case NodeType.Run:
                inStyledTable = styledTableNodes.ehts(original.ParentNode);
                break;
        }
        if (inStyledTable)
        {
            if (original.NodeType != NodeType.Row)
            {
                sourceNodes.Add(clone, original);
            }
            if (original.NodeType != NodeType.Run)
            {
                styledTableNodes.Add(original);
            }
        }
    }

    /// <summary>
    /// Styles whose fisn() is false are left shared. Otherwise the table gets its own copy, with
    /// firt() applied, so the source style is not changed.
    /// </summary>
    private static void CopyTableStyle(Table table)
    {
        TableStyle style = (TableStyle)table.Style;
        if (style == null || !style.fisn())
        {
            return;
        }
        TableStyle copy = (TableStyle)table.Document.Styles.AddCopy(style);
        copy.firt();
        table.Style = copy;
    }

    /// <summary>
    /// When fcxw() differs from the cached value, the page layout is rebuilt and the collector
    /// cleared so page indices match the current content. Both ExtractPages and GetPageCount call
    /// this.
    /// </summary>
    private void EnsureLayout()
    {
        if (document.fcxw() != layoutVersion)
        {
            document.fcvw();
            layoutCollector.Clear();
            document.UpdatePageLayout();
            layoutVersion = document.fcxw();
        }
    }

    /// <summary>
    /// Returns true when some composite under parent belongs to a footnote whose first composite
    /// child lies outside the footnote's own page span. Every ancestor of such a footnote, the
    /// footnote included, is added to splitNodes on the way up. Each footnote is listed in document
    /// order and returns at its first composite child, so it is listed once per pass. For example,
    /// a footnote on page 2 whose paragraph spans pages 2–3 returns true. The starting bounds 0 and
    /// page count are never compared, since the document is not a Footnote.
    /// </summary>
    private bool CollectSplitNodes(CompositeNode parent, int startPage, int endPage)
    {
        bool found = false;
        foreach (Node child in parent.GetChildNodes(NodeType.Any, false))
        {
            if (child is CompositeNode)
            {
                CompositeNode composite = (CompositeNode)child;
                int childStart = layoutCollector.GetStartPageIndex(composite);
                int childEnd = layoutCollector.GetEndPageIndex(composite);
                if (this.CollectSplitNodes(composite, childStart, childEnd))
                {
                    splitNodes.Add(composite);
                    found = true;
                }
                if (parent is Footnote)
                {
                    (((Footnote)parent).FootnoteType == FootnoteType.Endnote ? endnotes : footnotes).Add(parent);
                    return childStart > endPage || childEnd < startPage || childEnd > endPage || childStart < startPage;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// The result gets a last section and body, cloned childless from the source, if it lacks them.
    /// </summary>
    private void AddEndnotes(Document result)
    {
        if (endnotes.Count == 0)
        {
            return;
        }
        if (result.LastSection == null)
        {
            this.CloneInto(document.LastSection, result, false);
        }
        if (result.LastSection.Body == null)
        {
            this.CloneInto(document.LastSection.Body, result.LastSection, false);
        }
        Footnote note = null;
        int startNumber = 1;
        Paragraph anchor;
        Footnote endnote;
        PageRelation noteRelation, paragraphRelation;
        int lastPage;
        // Paragraphs are copied only from endnotes whose reference is Outside the range but whose
        // text is not Outside. Those paragraphs go into one new endnote per source endnote,
        // anchored at the result's first paragraph. startNumber is raised once for each endnote
        // that skips a paragraph before copying any. For example, two referenced endnotes before
        // one copied endnote give StartNumber 3.
        foreach (Node node in endnotes)
        {
            note = null;
            endnote = (Footnote)node;
            noteRelation = this.GetRelation(endnote);
            bool counted = false;
            foreach (Paragraph paragraph in endnote.Paragraphs)
            {
                paragraphRelation = this.GetRelation(paragraph);
                if (noteRelation != PageRelation.Outside || paragraphRelation == PageRelation.Outside)
                {
                    if (note == null && !counted)
                    {
                        startNumber++;
                        counted = true;
                    }
                    continue;
                }
                if (note == null)
                {
                    anchor = result.FirstSection.Body.FirstParagraph;
                    if (anchor == null)
                    {
                        anchor = AppendEmptyParagraph(result.FirstSection.Body);
                    }
                    note = AppendNote(FootnoteType.Endnote, anchor);
                }
                parentStack.Push(note);
                this.ProcessNode(paragraph);
                parentStack.Pop();
            }
        }

        if (startNumber > 1 && note != null)
        {
            result.EndnoteOptions.StartNumber = startNumber;
        }

        {
            // If the range starts after the document's last laid-out page, the endnote separator
            // is cleared.
            lastPage = layoutCollector.GetEndPageIndex(document);

            if (endnotes.Count > 0 && rangeStart > lastPage)
            {
                ClearEndnoteSeparator(result);
            }
        }
    }

    /// <summary>
    /// Footnote numbering is shifted by the list index of the first footnote that is Inside and has
    /// a paragraph. For example, if f2 is the first such footnote, StartNumber is raised by 2. Only
    /// Partial paragraphs of Outside footnotes are copied, each footnote into its own new note.
    /// </summary>
    private void AddFootnotes(Document result)
    {
        if (footnotes.Count == 0)
        {
            return;
        }
        Footnote note, footnote;
        Paragraph anchor;
        bool startNumberSet = false;
        PageRelation noteRelation, paragraphRelation;
        foreach (Node node in footnotes)
        {
            note = null;
            footnote = (Footnote)node;
            noteRelation = this.GetRelation(footnote);
            foreach (Paragraph paragraph in footnote.Paragraphs)
            {
                paragraphRelation = this.GetRelation(paragraph);
                if (!startNumberSet && noteRelation == PageRelation.Inside)
                {
                    result.FootnoteOptions.StartNumber += footnotes.IndexOf(footnote);
                    startNumberSet = true;
                }
                if (noteRelation != PageRelation.Outside || paragraphRelation != PageRelation.Partial)
                {
                    continue;
                }
                if (note == null)
                {
                    anchor = result.FirstSection.Body.FirstParagraph;
                    if (anchor == null)
                    {
                        anchor = AppendEmptyParagraph(result.FirstSection.Body);
                    }
                    note = AppendNote(FootnoteType.Footnote, anchor);
                }
                parentStack.Push(note);
                this.ProcessNode(paragraph);
                parentStack.Pop();
            }
        }
    }

    private static void ClearEndnoteSeparator(Document result)
    {
        if (result.FootnoteSeparators[FootnoteSeparatorType.EndnoteSeparator] == null)
        {
            return;
        }
        Paragraph paragraph = (Paragraph)result.FootnoteSeparators[FootnoteSeparatorType.EndnoteSeparator].FirstChild;
        paragraph.RemoveAllChildren();
        SpecialChar separator = new SpecialChar(result, '\u0004', new FontProperties());
        paragraph.AppendChild<SpecialChar>(separator);
    }

    /// <summary>
    /// Non-endnotes and unlisted number styles return false, and the caller then appends an empty
    /// paragraph instead.
    /// </summary>
    private bool ReplaceEndnoteWithNumber(Footnote source, Footnote clone)
    {
        if (source.FootnoteType != FootnoteType.Endnote)
        {
            return false;
        }
        // For example, index 2 in endnotes with StartNumber 1 gives 3.
        int number = endnotes.IndexOf(source) + document.EndnoteOptions.StartNumber;
        NumberStyle numberStyle = document.EndnoteOptions.NumberStyle;
        switch (numberStyle)
        {
            case NumberStyle.Arabic:
            case NumberStyle.LowercaseLetter:
            case NumberStyle.UppercaseLetter:
            case NumberStyle.LowercaseRoman:
            case NumberStyle.UppercaseRoman:
                // The number run takes the note's ffzb() properties and is appended at the end of
                // the note's parent before the note is removed.
                Run numberRun = new Run(clone.Document);
                numberRun.ffyh(clone.ffzb());
                numberRun.Text = NumberFormatter.FormatInt(number, document.EndnoteOptions.NumberStyle, false);
                clone.ParentNode.AppendChild<Run>(numberRun);
                clone.Remove();
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// For each tracked clone, the source node's full properties are taken first and the clone's
    /// own entries are copied over them. Where both set an entry, the clone's value wins. Cells and
    /// paragraphs use full property sets, runs use FontSlot.None.
    /// </summary>
    private void RestoreFormatting()
    {
        foreach (Node clone in sourceNodes.Keys)
        {
            NodeType nodeType = clone.NodeType;
            switch (nodeType)
            {
                case NodeType.Cell:
                    ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)clone;
                    CellProperties cellProperties = ((ZenbeMex.Tables.Cell)sourceNodes[cell]).fiss(true);
                    cell.fisv().CopyEntriesTo(cellProperties);
                    cell.fiss(cellProperties);
                    break;
                case NodeType.Paragraph:
                    Paragraph paragraph = (Paragraph)clone;
                    Paragraph sourceParagraph = (Paragraph)sourceNodes[paragraph];
                    ParagraphFormatData2 paragraphFormat = sourceParagraph.fheo(ParagraphPropertyId.Full);
                    paragraph.fhfa().CopyEntriesTo(paragraphFormat);
                    paragraph.fheo(paragraphFormat);
                    FontProperties paragraphFont = sourceParagraph.fheo(FontSlot.Full);
                    paragraph.fhfb().CopyEntriesTo(paragraphFont);
                    paragraph.fheo(paragraphFont);
                    break;
                case NodeType.Run:
                    Run run = (Run)clone;
                    FontProperties runFont = ((Run)sourceNodes[run]).ffyh(FontSlot.None);
                    run.ffyk().CopyEntriesTo(runFont);
                    run.ffyh(runFont);
                    break;
            }
        }
    }

    /// <summary>
    /// Throws when the parent has no document. The paragraph has zero spacing and zeroed afhd/afgo
    /// entries, and it is returned so callers can use it as a note anchor.
    /// </summary>
    private static Paragraph AppendEmptyParagraph(CompositeNode parent)
    {
        if (parent.Document == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076995387));
        }
        Paragraph paragraph = new Paragraph(parent.Document);
        paragraph.fhfa().SetSpaceAfter(0);
        paragraph.fhfa().SetSpaceBefore(0);
        paragraph.fhfb().afhd(0);
        paragraph.fhfb().afgo(0);
        parent.AppendChild<Paragraph>(paragraph);
        return paragraph;
    }

    /// <summary>
    /// The note is appended at the end of the anchor paragraph, with its afhd/afgo entries zeroed.
    /// </summary>
    private static Footnote AppendNote(FootnoteType type, CompositeNode parent)
    {
        Footnote note = new Footnote(parent.Document, type);
        note.ffzb().afhd(0);
        note.ffzb().afgo(0);
        parent.AppendChild<Footnote>(note);
        return note;
    }

    /// <summary>
    /// True only when the paragraph starts before the range and at least one run before the range
    /// is not a lone page break. A paragraph whose only earlier content is a page break therefore
    /// counts as starting in the range.
    /// </summary>
    private bool StartsBeforeRange(Paragraph paragraph)
    {
        if (layoutCollector.GetStartPageIndex(paragraph) < rangeStart)
        {
            foreach (ZenbeMex.Run run in paragraph.Runs)
            {
                if (layoutCollector.GetStartPageIndex(run) < rangeStart && run.Text != ControlChar.PageBreak)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Pairs source and clone paragraphs by position. When the counts differ, nothing is updated.
    /// </summary>
    private void UpdateListNumberingInRange(CompositeNode source, CompositeNode clone)
    {
        NodeCollection sourceParagraphs = source.GetChildNodes(NodeType.Paragraph, true);
        NodeCollection cloneParagraphs = clone.GetChildNodes(NodeType.Paragraph, true);
        if (sourceParagraphs.Count == cloneParagraphs.Count)
        {
            for (int index = 0; index < sourceParagraphs.Count; index++)
            {
                this.UpdateListNumbering((Paragraph)sourceParagraphs[index], (Paragraph)cloneParagraphs[index]);
            }
        }
    }

    /// <summary>
    /// For a clone at level 2, levels 0, 1 and 2 are updated. Each ListLevel is handled once per
    /// extraction because of processedLevels. RemapList may point the clone at a copied list, so a
    /// list id set directly under key 1120 is looked up after it runs.
    /// </summary>
    private void UpdateListNumbering(Paragraph source, Paragraph clone)
    {
        if (!source.IsListItem || !clone.IsListItem)
        {
            return;
        }
        if (!source.fhgf())
        {
            return;
        }
        int levelNumber = clone.fhgg().fggq();
        this.RemapList(clone, clone.ListFormat.List.ListLevels[clone.fhgg().fggq()]);
        List list = clone.fhfa()[1120] != null ? clone.Document.Lists.GetListByListId(clone.fhfa().GetListId()) : clone.ListFormat.List;
        for (int level = 0; level <= levelNumber; level++)
        {
            ListLevel listLevel = list.ListLevels[level];
            if (processedLevels.ehts(listLevel))
            {
                continue;
            }
            this.UpdateStartAt(listLevel, source);
            // Overrides for the same level get the level's new StartAt.
            foreach (LevelOverride levelOverride in list.fgcw())
            {
                if (levelOverride.ajnj().fggq() == listLevel.fggq())
                {
                    levelOverride.ajnc = listLevel.StartAt;
                }
            }
            processedLevels.Add(listLevel);
        }
    }

    /// <summary>
    /// Paragraphs of a list first met at a non-zero level are moved to a private copy of the list.
    /// An existing mapping for a list sharing fgcv() is kept only for non-zero levels at or below
    /// the recorded minimum; otherwise it is dropped. For example, list 7 first met at level 2 gets
    /// a copy, and a later level-0 paragraph of a list sharing fgcv() with it removes that mapping.
    /// </summary>
    private void RemapList(Paragraph paragraph, ListLevel level)
    {
        List list = paragraph.ListFormat.List;
        foreach (int listId in listIdMap.Keys)
        {
            List mappedList = list.Document.Lists.GetListByListId(listId);
            if (mappedList != null && list.fgcv() == mappedList.fgcv())
            {
                if (level.fggq() != 0 && this.GetMinLevel(list.ListId) <= level.fggq())
                {
                    break;
                }
                listIdMap.Remove(listId);
                break;
            }
        }
        this.TrackMinLevel(list.ListId, level);
        if (level.fggq() != 0 && this.GetMinLevel(list.ListId) > 0)
        {
            if (!listIdMap.ContainsKey(list.ListId))
            {
                this.CloneList(list);
            }
            // A paragraph that names its list directly is repointed by id. Otherwise its style is
            // cloned once and the paragraph is switched to the clone through key 1000.
            if (paragraph.fhfa()[1120] != null)
            {
                paragraph.fhfa().SetValue(1120, (object)listIdMap[list.ListId]);
                return;
            }
            if (!styleMap.ContainsKey(paragraph.fhey().finn()))
            {
                this.CloneParagraphStyle(paragraph, list.ListId);
            }
            paragraph.fhfa().SetValue(1000, (object)styleMap[paragraph.fhey().finn()]);
        }
    }

    /// <summary>
    /// Keeps the smallest level index seen for each list id.
    /// </summary>
    private void TrackMinLevel(int listId, ListLevel level)
    {
        if (minListLevels.ContainsKey(listId))
        {
            if (minListLevels[listId] > level.fggq())
            {
                minListLevels[listId] = level.fggq();
                return;
            }
        }
        else
        {
            minListLevels.Add(listId, level.fggq());
        }
    }

    /// <summary>
    /// int.MaxValue marks an unseen list. In RemapList only the first check can see it, because
    /// TrackMinLevel runs before the second.
    /// </summary>
    private int GetMinLevel(int listId)
    {
        if (!minListLevels.ContainsKey(listId))
        {
            return int.MaxValue;
        }
        return minListLevels[listId];
    }

    /// <summary>
    /// Builds a new definition and list in the same document. When the definition comes back
    /// without levels, crzj() is called and its levels are filled from the original list up to the
    /// original's level count. The original id maps to the copy's id.
    /// </summary>
    private void CloneList(List list)
    {
        ListDefinition3 definition = list.fgcx().crzk(list.Document, list.Document.Lists.fgdm());
        definition.crzo(12);
        list.Document.Lists.fgdn(definition);
        List copy = list.fgcv(list.Document, list.Document.Lists.fgdo());
        list.Document.Lists.fgdm(copy);
        if (definition.crzr().Count == 0)
        {
            definition.crzj();
            for (int index = 0; index < definition.crzr().Count; index++)
            {
                if (index < list.ListLevels.Count)
                {
                    definition.crzr()[index] = list.ListLevels[index];
                }
            }
        }
        copy.fgcz(definition.crzl());
        listIdMap.Add(list.ListId, copy.ListId);
    }

    /// <summary>
    /// Requires listIdMap to hold listId, which CloneList ensures just before. The style copy is
    /// registered and its key 1120 set to the copied list id. The old style index maps to the new
    /// one.
    /// </summary>
    private void CloneParagraphStyle(Paragraph paragraph, int listId)
    {
        Style style = paragraph.fhey().fioc();
        style.fint(paragraph.Document.Styles.fiqi());
        paragraph.Document.Styles.fipv(style, null);
        style.finy().SetValue(1120, (object)listIdMap[listId]);
        styleMap.Add(paragraph.fhey().finn(), style.finn());
    }

    /// <summary>
    /// The label value is read from fges() in the Original revisions view and from fget() in Final.
    /// It is applied only when ListLevel.fggu accepts it.
    /// </summary>
    private void UpdateStartAt(ListLevel level, Paragraph paragraph)
    {
        if (document.RevisionsView == RevisionsView.Original && paragraph.ListLabel.fges() == null ||
            document.RevisionsView == RevisionsView.Final && paragraph.ListLabel.fget() == null)
        {
            return;
        }

        int startAt = document.RevisionsView == RevisionsView.Original ? paragraph.ListLabel.fges().bdrr(level.fggq()) : paragraph.ListLabel.fget().bdrr(level.fggq());
        if (ListLevel.fggu(startAt))
        {
            level.StartAt = startAt;
        }
    }

    /// <summary>
    /// Returns the first per-page ygu value (0-based, hence page - 1), divided by ehni() with
    /// integer division, that is at least 1, searching from rangeStart to the last page. For
    /// example, with ehni() 2, values 1 then 4 give 0 then 2, so 2 is returned. The default is 1.
    /// </summary>
    private int ComputeStartValue(SectionProperties properties)
    {
        for (int page = rangeStart; page <= this.GetPageCount(); page++)
        {
            int value = document.fcvz().ygu(page - 1) / properties.ehni();
            if (value >= 1)
            {
                return value;
            }
        }
        return 1;
    }

    /// <summary>
    /// Partial nodes, and Inside nodes from splitNodes, are walked child by child. Any composite
    /// holding a list-item paragraph is walked too, even when Outside, so its paragraphs reach the
    /// list numbering code. Other nodes are deep-cloned in one step.
    /// </summary>
    private bool ShouldVisitChildren(Node node, PageRelation relation)
    {
        if (!node.IsComposite)
        {
            return false;
        }
        if (relation == PageRelation.Partial)
        {
            return true;
        }
        bool isSplit = splitNodes.ehts(node);
        if (relation == PageRelation.Inside & isSplit)
        {
            return true;
        }
        foreach (Node paragraph in ((CompositeNode)node).GetChildNodes(NodeType.Paragraph, true))
        {
            if (((Paragraph)paragraph).IsListItem)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Depth-first: true as soon as any content node, per LayoutPageHelper.IsContentNode, starts
    /// before rangeStart.
    /// </summary>
    private bool HasContentBeforeRange(Node node)
    {
        if (node.IsComposite)
        {
            foreach (Node child in (CompositeNode)node)
            {
                if (this.HasContentBeforeRange(child))
                {
                    return true;
                }
            }
        }
        if (LayoutPageHelper.IsContentNode(node))
        {
            return layoutCollector.GetStartPageIndex(node) < rangeStart;
        }
        return false;
    }

    /// <summary>
    /// True when the next sibling is not a list paragraph, or when its fgeg() differs from this
    /// paragraph's list id.
    /// </summary>
    private static bool IsLastInList(Paragraph paragraph)
    {
        if (!paragraph.IsListItem)
        {
            return false;
        }
        Paragraph next = paragraph.NextSibling as Paragraph;
        if (next == null || !next.IsListItem)
        {
            return true;
        }
        return !(paragraph.ListFormat.List.ListId == next.ListFormat.fgeg());
    }

    /// <summary>
    /// True only when the source's previous sibling is a list item but the clone's is not, both
    /// current paragraphs are list items, and the previous list id equals the source's fgeg().
    /// </summary>
    private static bool ContinuesPreviousList(Paragraph source, Paragraph clone)
    {
        Paragraph sourcePrevious = source.PreviousSibling as Paragraph;
        Paragraph clonePrevious = clone.PreviousSibling as Paragraph;
        if (sourcePrevious == null || clonePrevious == null)
        {
            return false;
        }
        if (!sourcePrevious.IsListItem || clonePrevious.IsListItem)
        {
            return false;
        }
        if (!source.IsListItem || !clone.IsListItem)
        {
            return false;
        }
        return sourcePrevious.ListFormat.List.ListId == source.ListFormat.fgeg();
    }

    /// <summary>
    /// Runs EnsureLayout first so the count matches the current layout.
    /// </summary>
    internal int GetPageCount()
    {
        this.EnsureLayout();
        return document.PageCount;
    }

    private CompositeNode CurrentParent()
    {
        return parentStack.Peek();
    }

    /// <summary>
    /// Stack enumeration goes from the top, so this returns the nearest enclosing table clone. Null
    /// entries are skipped.
    /// </summary>
    private Table CurrentTable()
    {
        foreach (CompositeNode node in parentStack)
        {
            if (node != null && node.NodeType == NodeType.Table)
            {
                return (Table)node;
            }
        }
        return null;
    }

    [LinkAttribute] private readonly Document document;
    /// <summary>
    /// Value of fcxw() when the layout was last built.
    /// </summary>
    private int layoutVersion;
    private Paragraph firstParagraph;
    private Node lastCopiedNode;
    /// <summary>
    /// Font entries carried from a continued paragraph's style into its runs.
    /// </summary>
    private FontProperties inheritedRunFont;
    /// <summary>
    /// Bottom entry is the result document during an extraction. The top is the parent new clones
    /// are appended to.
    /// </summary>
    private readonly Stack<CompositeNode> parentStack = new Stack<CompositeNode>();
    /// <summary>
    /// Both are -1 until the first extraction.
    /// </summary>
    private int rangeStart = -1;
    private int rangeEnd = -1;
    /// <summary>
    /// Carried from section to section and not reset between extractions.
    /// </summary>
    private int pageNumberOffset = 1;
    private readonly UniqueSet<ListLevel> processedLevels = new UniqueSet<ListLevel>();
    /// <summary>
    /// Source list id to the smallest list level index seen.
    /// </summary>
    private readonly Dictionary<int, int> minListLevels = new Dictionary<int, int>();
    /// <summary>
    /// Original list id to the id of its private copy.
    /// </summary>
    private readonly Dictionary<int, int> listIdMap = new Dictionary<int, int>();
    /// <summary>
    /// Original paragraph style index to the cloned style's index.
    /// </summary>
    private readonly Dictionary<int, int> styleMap = new Dictionary<int, int>();
    private readonly LayoutCollector layoutCollector;
    /// <summary>
    /// Nodes containing a footnote whose text crosses its page span, plus footnotes passed through
    /// ehtt.
    /// </summary>
    private readonly UniqueSet<Node> splitNodes = new UniqueSet<Node>();
    /// <summary>
    /// Originals whose clones are tracked by Replace.
    /// </summary>
    private readonly UniqueSet<Node> styledTableNodes = new UniqueSet<Node>();
    private PageExtractOptions extractOptions;
    private readonly List<Node> footnotes = new List<Node>();
    private readonly List<Node> endnotes = new List<Node>();
    /// <summary>
    /// Clone to source node, for RestoreFormatting.
    /// </summary>
    private readonly Dictionary<Node, Node> sourceNodes = new Dictionary<Node, Node>();

    /// <summary>
    /// Declares no members of its own; an instance is passed to ExportHelper.bqlo for header/footer
    /// ranges.
    /// </summary>
    private sealed class NullVisitor : IFieldCharCheck
    {
        public NullVisitor()
        {
        }
    }
}
