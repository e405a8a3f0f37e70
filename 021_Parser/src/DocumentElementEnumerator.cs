/*
 * Flattens a document into a list of start, end and simple MetadataGroup tokens, then hands them
 * out one at a time. The constructor runs DocumentElementCollector over the whole document once.
 * Its visit callbacks append tokens in document order, so the nesting of sections, paragraphs,
 * lists, tables, cells, links and frames shows up as matching start and end tokens. GetNext walks
 * that list through an index enumerator and Reset rewinds it. Dispose only drops the document
 * reference.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Tables;
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using Document = ZenbeMex.Document;

internal sealed partial class DocumentElementEnumerator : ArchiveEntryBase, IDisposable
{
    public DocumentElementEnumerator(Document doc, LayoutCollector layoutCollector, LayoutEnumerator layoutEnumerator)
    {
        if (doc == null)
            throw new ArgumentNullException("doc");
        this.doc = doc;
        // When null layout objects are passed, the collector gets its own from DocumentFactory.
        var visitor = new DocumentElementCollector(doc, layoutCollector, layoutEnumerator);
        doc.Accept(visitor);
        items = visitor.Items;
        indexEnumerator = new IntRangeEnumerator(0, items.Count - 1);
    }

    public int Current
    {
        get { return 1; }
    }

    public void Dispose()
    {
        MyDispose(true);
        GC.SuppressFinalize(this);
    }

    public MetadataGroup GetNext()
    {
        // Returns null once every token has been handed out, until Reset is called.
        if (!indexEnumerator.MoveNext())
            return null;

        int? index = indexEnumerator.Current;
        return items[index.Value];
    }

    public void Reset()
    {
        indexEnumerator.Reset();
    }

    private void MyDispose(bool isDisposing)
    {
        // Only the document reference is released, so the collected items and the enumerator stay
        // usable.
        if (isDisposing && doc != null)
            doc = null;
    }

    #region ---------------------------- DocumentElementCollector ----------------------------

    private sealed partial class DocumentElementCollector : DocumentVisitor
    {
        private readonly LayoutCollector collector;
        private readonly LayoutEnumerator layout;
        private readonly List<MetadataGroup> items;
        /// <summary>
        /// Holds the styles of the list groups opened so far, pushing one each time a new list
        /// start token is written.
        /// </summary>
        private readonly Stack<string> listStyleStack;
        /// <summary>
        /// Holds one grid mapper per open table with the innermost on top, so the cells of a nested
        /// table are placed against their own table.
        /// </summary>
        private readonly Stack<TableGridMapper> tableInfoStack;
        /// <summary>
        /// Holds the field whose start was seen last, until its separator or end. While it is set,
        /// runs are dropped so that field code text is not emitted. It is set for fields of every
        /// type, not only hyperlinks.
        /// </summary>
        private Field fieldHyperlink;

        public DocumentElementCollector(Document doc, LayoutCollector layoutCollector, LayoutEnumerator layoutEnumerator)
        {
            collector = layoutCollector ?? DocumentFactory.GetLayoutCollector(doc);
            layout = layoutEnumerator ?? DocumentFactory.GetLayoutEnumerator(doc);
            items = new List<MetadataGroup>();
            listStyleStack = new Stack<string>();
            tableInfoStack = new Stack<TableGridMapper>();
            fieldHyperlink = null;
        }

        /// <summary>
        /// Maps paragraph style identifiers to the heading level string that is written as an
        /// attribute. It is built once and shared by all instances.
        /// </summary>
        private readonly static Dictionary<StyleIdentifier, string> headers = initHeaders();

        public override VisitorAction VisitDocumentStart(Document doc)
        {
            items.Add(new MetadataGroup(ElementKind.Start, TAG_DOCUMENT));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitDocumentEnd(Document doc)
        {
            items.Add(new MetadataGroup(ElementKind.End, TAG_DOCUMENT));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitSectionStart(Section section)
        {
            items.Add(new MetadataGroup(ElementKind.Start, TAG_SECTION));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitSectionEnd(Section section)
        {
            items.Add(new MetadataGroup(ElementKind.End, TAG_SECTION));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitParagraphStart(Paragraph para)
        {
            // Skip paragraph if it doesn't contain text.
            string text = para.GetText().Replace((char)7, ' ').Trim();
            // Character code 7 becomes a space before trimming, so a paragraph holding only such
            // characters and whitespace is skipped along with its children.
            if (string.IsNullOrEmpty(text))
                return VisitorAction.SkipThisNode;

            // If paragraph is list item
            if (para.IsListItem)
            {
                Paragraph previous = para.PreviousSibling as Paragraph;
                bool isAnotherList = GetNestingLevel(para) == GetNestingLevel(previous)
                    && GetListStyle(para) != GetListStyle(previous);

                // A new list group token opens when the previous sibling is not a list paragraph,
                // when it sits at the same level with another list style, or when it is less
                // deeply nested. For example, a previous item at level 0 and this item at level 1
                // open a nested list.
                if (previous == null || previous.IsListItem == false || isAnotherList
                    || GetNestingLevel(previous) < GetNestingLevel(para))
                {
                    string style = GetListStyle(para);

                    items.Add(new MetadataGroup(ElementKind.Start, style));
                    // Pushed so that the list styles currently open are known in nesting order.
                    listStyleStack.Push(style);
                }

                items.Add(new MetadataGroup(ElementKind.Start, TAG_LIST_ITEM));
            }
            else
            {
                StyleIdentifier id = para.ParagraphFormat.StyleIdentifier;
                MetadataGroup tagItem = null;

                // Only paragraphs that are not list items are checked for heading styles; a match
                // adds the level from headers as an attribute.
                if (headers.ContainsKey(id))
                {
                    IList<MetadataItem> metadata = null;
                    metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_HEADING_LEVEL, headers[id]);
                    tagItem = new MetadataGroup(ElementKind.Start, TAG_PARAGRAPH, null, metadata);
                }
                else
                    tagItem = new MetadataGroup(ElementKind.Start, TAG_PARAGRAPH);

                items.Add(tagItem);
            }

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitParagraphEnd(Paragraph para)
        {
            // List paragraphs close through AddParagraphEndTag instead of a plain paragraph end
            // token.
            if (para.IsListItem)
                AddParagraphEndTag(para);
            else
                items.Add(new MetadataGroup(ElementKind.End, TAG_PARAGRAPH));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldStart(FieldStart fieldStart)
        {
            fieldHyperlink = fieldStart.GetField();

            // Only hyperlink fields produce a token: a link start carrying the address. It opens
            // before the result text, so that text nests inside the link.
            if (fieldHyperlink.Type == FieldType.FieldHyperlink)
            {
                FieldHyperlink field = fieldHyperlink as FieldHyperlink;
                items.Add(new MetadataGroup(ElementKind.Start, TAG_LINK, new[] { new MetadataItem(ATTRIBUTE_LINK_URL, field.Address) }));
            }

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
        {
            // The runs after the separator are the field result and must be emitted, so the marker
            // is cleared here.
            fieldHyperlink = null;

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
        {
            // Also cleared here for fields without a separator. The closing link token matches the
            // one opened at the field start.
            fieldHyperlink = null;

            if (fieldEnd.FieldType == FieldType.FieldHyperlink)
                items.Add(new MetadataGroup(ElementKind.End, TAG_LINK));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitRun(Run run)
        {
            if (fieldHyperlink != null)
                return VisitorAction.Continue;

            string text = run.Text;

            // Add the new line symbol if it is at the beginning of the text string.
            if (text.StartsWith(TEXT_NEW_LINE))
            {
                // Only a leading new line symbol becomes a line break token. One character is then
                // removed, so a run holding just that symbol ends up empty and is skipped.
                items.Add(new MetadataGroup(ElementKind.Simple, TAG_LINE_BREAK));
                text = text.Substring(1);  // to remove the new line symbol from the text
            }

            if (string.IsNullOrEmpty(text))
                return VisitorAction.SkipThisNode;

            // Each text token carries the run's italic and bold flags as attributes.
            IList<MetadataItem> metadata = null;
            metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_TEXT_ITALIC, run.Font.Italic);
            metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_TEXT_BOLD, run.Font.Bold);
            items.Add(new MetadataGroup(ElementKind.Simple, TAG_TEXT, text, metadata));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitTableStart(Table table)
        {
            // The mapper is built when the table opens and popped when it ends, so Peek in a cell
            // visit sees the innermost open table.
            tableInfoStack.Push(new TableGridMapper(collector, layout, table));
            items.Add(new MetadataGroup(ElementKind.Start, TAG_TABLE));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitTableEnd(Table table)
        {
            tableInfoStack.Pop();
            items.Add(new MetadataGroup(ElementKind.End, TAG_TABLE));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitRowStart(Row row)
        {
            items.Add(new MetadataGroup(ElementKind.Start, TAG_ROW));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitRowEnd(Row row)
        {
            items.Add(new MetadataGroup(ElementKind.End, TAG_ROW));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitCellStart(Cell cell)
        {
            if (cell != null)
            {
                // Row, column and span values come from the grid mapper and are stored as four
                // attributes on the cell start token.
                int row = tableInfoStack.Peek().GetRowStart(cell);
                int column = tableInfoStack.Peek().GetColumnStart(cell);
                int rowSpan = tableInfoStack.Peek().GetRowSpan(cell);
                int columnSpan = tableInfoStack.Peek().GetColumnSpan(cell);

                IList<MetadataItem> metadata = null;
                metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_CELL_ROW, row);
                metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_CELL_COLUMN, column);
                metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_CELL_ROW_SPAN, rowSpan);
                metadata = MetadataHelpers.AddMetadata(metadata, ATTRIBUTE_CELL_COLUMN_SPAN, columnSpan);

                items.Add(new MetadataGroup(ElementKind.Start, TAG_CELL, null, metadata));
            }

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitCellEnd(Cell cell)
        {
            items.Add(new MetadataGroup(ElementKind.End, TAG_CELL));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitShapeStart(ZenbeMex.Drawing.Shape shape)
        {
            // Shapes without text are skipped along with their contents; any other shape opens a
            // frame token.
            if (string.IsNullOrEmpty(shape.GetText()))
                return VisitorAction.SkipThisNode;

            items.Add(new MetadataGroup(ElementKind.Start, TAG_FRAME));

            // A shape hyperlink becomes a single simple link token inside the frame, not a start
            // and end pair.
            if (string.IsNullOrEmpty(shape.HRef) == false)
                items.Add(new MetadataGroup(ElementKind.Simple, TAG_LINK, new[] { new MetadataItem(ATTRIBUTE_LINK_URL, shape.HRef) }));

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitShapeEnd(ZenbeMex.Drawing.Shape shape)
        {
            items.Add(new MetadataGroup(ElementKind.End, TAG_FRAME));

            return VisitorAction.Continue;
        }
    }

    #endregion

    #region ---------------------------- Fields ----------------------------

    private Document doc;
    private readonly List<MetadataGroup> items;
    private readonly IntRangeEnumerator indexEnumerator;

    #endregion
}
