using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Parser.Data;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Fields;

/// <summary>
/// Enumerates the structural elements of a document.
/// </summary>
internal sealed partial class DocumentElementEnumerator : IChangeSession, IDisposable
{
    /// <summary>The document.</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Document document;

    /// <summary>Gets structural nodes.</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<XmlTag> nodes;

    /// <summary>Gets structural nodes enumerator.</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntRangeEnumerator enumerator;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentElementEnumerator"/> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="layoutCollector">The collector of layout information for the document.</param>
    /// <param name="layoutEnumerator">The enumerator that provides traversal over a layoutted representation of a document.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="document"/> is <see langword="null"/>.</exception>
    public DocumentElementEnumerator(Document document, LayoutCollector layoutCollector, LayoutEnumerator layoutEnumerator)
    {
        // The check comes before the visitor is built, because the visitor takes its missing
        // layout objects from this document.
        if (document == null)
        {
            throw new ArgumentNullException("document");
        }

        this.document = document;

        // Collect structural sequence.
        ElementBuildingVisitor visitor = new ElementBuildingVisitor(this, layoutCollector, layoutEnumerator);
        // The whole traversal runs here, once, so every element is collected before the first
        // Read.
        document.Accept(visitor);

        // Create structural node enumerator.
        this.nodes = visitor.GetNodes();
        // Index range 0 to Count - 1 of the collected list; for five nodes the enumerator yields 0
        // through 4.
        this.enumerator = new IntRangeEnumerator(0, this.nodes.Count - 1);
    }

    #region IChangeSession

    /// <inheritdoc/>
    public int Version => 1;

    #endregion

    #region IDisposable

    /// <inheritdoc/>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion

    #region IChangeSession

    /// <inheritdoc/>
    public XmlTag Read()
    {
        // Null marks the end of the sequence for the caller; Reset rewinds to the first node
        // without walking the document again.
        return this.enumerator.MoveNext() ? this.nodes[this.enumerator.Current.Value] : null;
    }

    /// <inheritdoc/>
    public void Reset()
    {
        this.enumerator.Reset();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// This only drops the document reference; the collected nodes stay readable through Read after
    /// disposal.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing && this.document != null)
        {
            this.document = null;
        }
    }

    #endregion

    private sealed partial class ElementBuildingVisitor : DocumentVisitor
    {
        /// <summary>The layout collector.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LayoutCollector layoutCollector;

        /// <summary>The layout enumerator.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LayoutEnumerator layoutEnumerator;

        /// <summary>Gets structural nodes.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<XmlTag> nodes;

        /// <summary>Gets list nasting stack.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Stack<string> listNestingStack;

        /// <summary>Gets table-cell nasting stack.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Stack<TableHandler> tableCellStack;

        /// <summary>Gets field</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Field field;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementBuildingVisitor"/> class.
        /// </summary>
        /// <param name="owner">The enumerator that owns the document.</param>
        /// <param name="layoutCollector">The collector of layout information for the document.</param>
        /// <param name="layoutEnumerator">The enumerator that provides traversal over a layoutted representation of a document.</param>
        public ElementBuildingVisitor(DocumentElementEnumerator owner, LayoutCollector layoutCollector, LayoutEnumerator layoutEnumerator)
        {
            // When the caller passes no layout objects, they are obtained for the owner's
            // document, so the owner must have its document assigned before this visitor is
            // created.
            this.layoutCollector = layoutCollector ?? DocumentLoader2.GetLayoutCollector(owner.document);
            this.layoutEnumerator = layoutEnumerator ?? DocumentLoader2.GetLayoutEnumerator(owner.document);
            this.nodes = new List<XmlTag>();
            // This holds the list tag names opened so far, one per nesting depth.
            this.listNestingStack = new Stack<string>();
            // Each table pushes its own handler, so a nested table's cells are positioned against
            // the innermost table.
            this.tableCellStack = new Stack<TableHandler>();
            this.field = null;
        }

        /// <summary>Gets the element attributes of paragraph styles.</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Dictionary<StyleIdentifier, string> paragraphStyles = CreateStyleMap();

        #region DocumentVisitor

        /// <summary>
        /// Called when a <see cref="Document"/> node starts being visited.
        /// </summary>
        /// <param name="doc">The document node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitDocumentStart(Document doc)
        {
            this.nodes.Add(new XmlTag(NodeKind.Start, "document"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Document"/> node ends being visited.
        /// </summary>
        /// <param name="doc">The document node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitDocumentEnd(Document doc)
        {
            this.nodes.Add(new XmlTag(NodeKind.End, "document"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Section"/> node starts being visited.
        /// </summary>
        /// <param name="section">The section node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitSectionStart(Section section)
        {
            this.nodes.Add(new XmlTag(NodeKind.Start, "section"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Section"/> node ends being visited.
        /// </summary>
        /// <param name="section">The section node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitSectionEnd(Section section)
        {
            this.nodes.Add(new XmlTag(NodeKind.End, "section"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Paragraph"/> node starts being visited.
        /// </summary>
        /// <param name="paragraph">The paragraph node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitParagraphStart(Paragraph paragraph)
        {
            // A paragraph holding only whitespace or cell markers emits nothing, and its runs are
            // skipped with it.
            if (string.IsNullOrEmpty(paragraph.GetText().Replace(ControlChar.CellChar, ' ').Trim()))
            {
                return VisitorAction.SkipThisNode;
            }

            if (paragraph.IsListItem)
            {
                // PreviousSibling may be a table or another non-paragraph node; the cast then
                // yields null and a new list is opened.
                Paragraph previousParagraph = paragraph.PreviousSibling as Paragraph;
                bool listTypeChanged = (GetListLevel(paragraph) == GetListLevel(previousParagraph)) &&
                    (GetListType(paragraph) != GetListType(previousParagraph));
                // A new list opens for the first item, after a non-list paragraph, on a type
                // change at the same level, or when the level goes deeper. For example, levels 0,
                // 1, 1 open two lists: one at level 0 and one at level 1.
                if ((previousParagraph == null) ||
                    !previousParagraph.IsListItem ||
                    listTypeChanged ||
                    (GetListLevel(previousParagraph) < GetListLevel(paragraph)))
                {
                    string list = GetListType(paragraph);
                    this.nodes.Add(new XmlTag(NodeKind.Start, list));
                    // The pushed name records which list tag is open at this depth.
                    this.listNestingStack.Push(list);
                }

                this.nodes.Add(new XmlTag(NodeKind.Start, "li"));
            }
            else
            {
                StyleIdentifier styleIdentifier = paragraph.ParagraphFormat.StyleIdentifier;
                XmlTag tag;
                // Only styles found in the static map get a "style" attribute; any other style
                // yields a bare p.
                if (paragraphStyles.ContainsKey(styleIdentifier))
                {
                    IList<MetadataItem> properties = null;
                    properties = MetadataHelpers.AddMetadataItem(properties, "style", paragraphStyles[styleIdentifier]);
                    tag = new XmlTag(NodeKind.Start, "p", null, properties);
                }
                else
                {
                    tag = new XmlTag(NodeKind.Start, "p");
                }

                this.nodes.Add(tag);
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Paragraph"/> node ends being visited.
        /// </summary>
        /// <param name="paragraph">The paragraph node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
        {
            if (paragraph.IsListItem)
            {
                // No li or list end tag is added in this method; list closing is left to
                // EnsureListLevel.
                this.EnsureListLevel(paragraph);
            }
            else
            {
                this.nodes.Add(new XmlTag(NodeKind.End, "p"));
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="FieldStart"/> node starts being visited.
        /// </summary>
        /// <param name="fieldStart">The field start node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitFieldStart(FieldStart fieldStart)
        {
            // While this field is set, runs of the field code are not emitted. For a hyperlink,
            // only the result text after the separator becomes runs inside the hyperlink element.
            this.field = fieldStart.GetField();
            if (this.field.Type == FieldType.FieldHyperlink)
            {
                FieldHyperlink fieldHyperlink = this.field as FieldHyperlink;
                // The type is FieldHyperlink, so the as-cast gives the hyperlink field and its
                // address becomes the url.
                this.nodes.Add(new XmlTag(NodeKind.Start, "hyperlink", new MetadataItem[] { new MetadataItem("url", fieldHyperlink.Address) }));
            }
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="FieldSeparator"/> node starts being visited.
        /// </summary>
        /// <param name="fieldSeparator">The field separator node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
        {
            // Clearing at the separator lets the field's result runs be emitted.
            this.field = null;
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="FieldEnd"/> node starts being visited.
        /// </summary>
        /// <param name="fieldEnd">The field end node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
        {
            // The field is also cleared here, which covers fields that have no separator.
            this.field = null;
            if (fieldEnd.FieldType == FieldType.FieldHyperlink)
            {
                this.nodes.Add(new XmlTag(NodeKind.End, "hyperlink"));
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Run"/> node may be visited.
        /// </summary>
        /// <param name="run">The run node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitRun(Run run)
        {
            // This run belongs to a field code, between a field start and its separator.
            if (this.field != null)
            {
                return VisitorAction.Continue;
            }

            var runText = run.Text;

            // A leading vertical tab is a line break. It becomes a separate br element before the
            // run. Only one leading break is handled; for example, "\x0bHello" gives br and then
            // run "Hello".
            if (runText.StartsWith("\x0b"))
            {
                this.nodes.Add(new XmlTag(NodeKind.None, "br"));

                runText = runText.Substring(1);
            }

            // A run that held only the break emits just the br.
            if (string.IsNullOrEmpty(runText))
            {
                return VisitorAction.SkipThisNode;
            }

            IList<MetadataItem> properties = null;
            properties = MetadataHelpers.AddMetadataItem(properties, "isItalic", run.Font.Italic);
            properties = MetadataHelpers.AddMetadataItem(properties, "isBold", run.Font.Bold);

            this.nodes.Add(new XmlTag(NodeKind.None, "run", runText, properties));

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Table"/> node starts being visited.
        /// </summary>
        /// <param name="table">The table node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitTableStart(Table table)
        {
            // The handler is pushed before any row or cell is visited, so the Peek calls in
            // VisitCellStart find this table.
            this.tableCellStack.Push(new TableHandler(this.layoutCollector, this.layoutEnumerator, table));
            this.nodes.Add(new XmlTag(NodeKind.Start, "table"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Table"/> node ends being visited.
        /// </summary>
        /// <param name="table">The table node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitTableEnd(Table table)
        {
            TableHandler grid = this.tableCellStack.Pop();
            this.nodes.Add(new XmlTag(NodeKind.End, "table"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Row"/> node starts being visited.
        /// </summary>
        /// <param name="row">The row node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitRowStart(Row row)
        {
            this.nodes.Add(new XmlTag(NodeKind.Start, "tr"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Row"/> node ends being visited.
        /// </summary>
        /// <param name="row">The row node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitRowEnd(Row row)
        {
            this.nodes.Add(new XmlTag(NodeKind.End, "tr"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Cell"/> node starts being visited.
        /// </summary>
        /// <param name="cell">The cell node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitCellStart(Cell cell)
        {
            if (cell != null)
            {
                // Positions and spans come from the innermost table's handler.
                var rowIndex = this.tableCellStack.Peek().GetRowIndex(cell);
                var columnIndex = this.tableCellStack.Peek().GetColumnIndex(cell);
                var rowSpan = this.tableCellStack.Peek().GetRowSpan(cell);
                var columnSpan = this.tableCellStack.Peek().GetColumnSpan(cell);

                IList<MetadataItem> properties = null;
                properties = MetadataHelpers.AddMetadataItem(properties, "rowIndex", rowIndex);
                properties = MetadataHelpers.AddMetadataItem(properties, "columnIndex", columnIndex);
                properties = MetadataHelpers.AddMetadataItem(properties, "rowSpan", rowSpan);
                properties = MetadataHelpers.AddMetadataItem(properties, "columnSpan", columnSpan);

                this.nodes.Add(new XmlTag(NodeKind.Start, "td", null, properties));
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Cell"/> node ends being visited.
        /// </summary>
        /// <param name="cell">The cell node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitCellEnd(Cell cell)
        {
            this.nodes.Add(new XmlTag(NodeKind.End, "td"));
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Shape"/> node starts being visited.
        /// </summary>
        /// <param name="shape">The shape node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitShapeStart(Shape shape)
        {
            // A shape without text is dropped together with its children.
            if (string.IsNullOrEmpty(shape.GetText()))
            {
                return VisitorAction.SkipThisNode;
            }

            this.nodes.Add(new XmlTag(NodeKind.Start, "shape"));

            // The shape's link is emitted as a standalone element and does not wrap the shape
            // content.
            if (!string.IsNullOrEmpty(shape.HRef))
            {
                this.nodes.Add(new XmlTag(NodeKind.None, "hyperlink", new MetadataItem[] { new MetadataItem("url", shape.HRef) }));
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when a <see cref="Shape"/> node ends being visited.
        /// </summary>
        /// <param name="shape">The shape node.</param>
        /// <returns>The visit action.</returns>
        public override VisitorAction VisitShapeEnd(Shape shape)
        {
            this.nodes.Add(new XmlTag(NodeKind.End, "shape"));
            return VisitorAction.Continue;
        }

        #endregion
    }
}
