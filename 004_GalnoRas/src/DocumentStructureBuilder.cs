using System.Collections.Generic;

/// <summary>
/// Builds the tagged-PDF structure tree during a document walk. Each Enter opens an element under
/// the current one and the matching Leave pops it, so the stack mirrors the document's nesting.
/// </summary>
internal sealed class DocumentStructureBuilder : ElementVisitor2
{
    private readonly FormFieldContext context;
    private StructTreeRootWriter structTreeRoot;
    /// <summary>
    /// The stack
    /// </summary>
    private readonly Stack<ContentHandler> stack = new Stack<ContentHandler>();

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentStructureBuilder"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    public DocumentStructureBuilder(FormFieldContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Processes the whole document.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <returns>The structure tree root.</returns>
    public StructTreeRootWriter Build(IStateHolder document)
    {
        // The walk must come first. It sets the handlers on bookmark entries and the tags on
        // links, and BuildParentTree reads both.
        Prepare(document);
        this.structTreeRoot.ParentTree(BuildParentTree());
        return this.structTreeRoot;
    }

    /// <summary>
    /// Prepares the document.
    /// </summary>
    /// <param name="document">The document.</param>
    private void Prepare(IStateHolder document)
    {
        // Each build starts from a new root, which stays at the bottom of the stack. Current
        // therefore always has an element as long as every Leave matches an Enter that pushed.
        this.structTreeRoot = new StructTreeRootWriter(this.context);
        this.stack.Push(this.structTreeRoot);
        document.Accept(this);
    }

    private NumberedEntryList BuildParentTree()
    {
        NumberedEntryList parentTree = new NumberedEntryList(this.context);
        // Numbering continues from the next free parent-tree key held in the shared state.
        parentTree.SetIndex(this.context.SharedState().GetParentTreeNextKey());
        foreach (ContentRecorder recorder in this.context.SharedState().GetRecorders())
        {
            // One entry per recorder, keyed by its position. Each item index maps to the element
            // stored on it during the walk.
            RangeSet range = new RangeSet(recorder.GetPosition());
            foreach (ItemRecord2 entry in recorder.GetEntries())
                range.Add(entry.GetIndex(), entry.GetHandler());
            parentTree.AddEntry(range);
        }
        foreach (ItemRecord record in this.context.SharedState().GetRecords().GetAll())
        {
            // Records with a negative struct parent or no tag are skipped. A link gets its tag
            // only when visited in a hyperlink.
            if (record.Source().GetStructParent() >= 0 && record.Tag() != null)
            {
                StyleValueWriter writer = new StyleValueWriter(record.Tag(), record.Source().GetStructParent());
                parentTree.AddEntry(writer);
            }
        }
        return parentTree;
    }

    /// <summary>
    /// Visits the document start.
    /// </summary>
    public override void EnterNode(ElementNode3 node)
    {
        this.Open("/Document");
    }

    /// <summary>
    /// Visits the document end.
    /// </summary>
    public override void LeaveNode(ElementNode3 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Adds the element to the current one and makes it current.
    /// </summary>
    /// <param name="element">The element.</param>
    private void Open(PdfStructureElement element)
    {
        // The element is added to its parent before being pushed, so it becomes the current
        // element.
        ContentHandler current = this.Current();
        current.AddChild(element);
        this.stack.Push(element);
    }

    /// <summary>
    /// Opens an element.
    /// </summary>
    /// <param name="name">The name.</param>
    private void Open(string name)
    {
        this.Open(name, string.Empty);
    }

    /// <summary>
    /// Opens an element.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="attribute">The attribute.</param>
    private void Open(string name, string attribute)
    {
        PdfStructureElement element = new PdfStructureElement(this.context, name, attribute);
        this.Open(element);
    }

    /// <summary>
    /// Opens an element for the node.
    /// </summary>
    /// <param name="node">The node.</param>
    private void Open(VisitableNode4 node)
    {
        PdfStructureElement element = new PdfFormXObjectWriter(this.context, DocumentPaths.GetCaptionPath(node), node.GetLabel(), node.GetTarget());
        this.Open(element);
    }

    /// <summary>
    /// Opens a table cell.
    /// </summary>
    /// <param name="cell">The cell.</param>
    private void Open(FlagsNode cell)
    {
        // Table cells use a dedicated writer but keep the same add-then-push order.
        TableCellTagWriter writer = new TableCellTagWriter(this.context, cell);
        this.Current().AddChild(writer);
        this.stack.Push(writer);
    }

    /// <summary>
    /// Gets the current element.
    /// </summary>
    /// <returns>The current element.</returns>
    private ContentHandler Current()
    {
        return this.stack.Peek();
    }

    /// <summary>
    /// Leaves the current element.
    /// </summary>
    private void Leave()
    {
        // Pops without checking. An extra Leave would remove the root, and the next Current would
        // throw InvalidOperationException from Stack.Peek.
        this.stack.Pop();
    }

    /// <summary>
    /// Visits the paragraph start.
    /// </summary>
    public override void EnterNode(ElementIndexNode node)
    {
        this.Open(GetTagName(node));
    }

    /// <summary>
    /// Converts the paragraph level to a tag name.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>The tag name.</returns>
    private static string GetTagName(ElementIndexNode node)
    {
        // Indexes 0 through 5 become heading tags, offset by one: index 2 gives
        // FormatHeaderPath(3). Index 6 and above become plain paragraphs.
        if (node.Index() >= 6)
            return "/P";

        return DocumentPaths.FormatHeaderPath(node.Index() + 1);
    }

    /// <summary>
    /// Visits the paragraph end.
    /// </summary>
    public override void LeaveNode(ElementIndexNode node)
    {
        this.Leave();
    }

    public override void EnterNode(VisitableNode4 node)
    {
        this.Open(node);
    }

    public override void LeaveNode(VisitableNode4 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the list start.
    /// </summary>
    public override void EnterNode(ListSpec node)
    {
        this.Open("/L");
    }

    /// <summary>
    /// Visits the list end.
    /// </summary>
    public override void LeaveNode(ListSpec node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the list item start.
    /// </summary>
    public override void EnterNode(TraversableNode node)
    {
        this.Open("/LI");
    }

    /// <summary>
    /// Visits the list item end.
    /// </summary>
    public override void LeaveNode(TraversableNode node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the list label start.
    /// </summary>
    public override void EnterNode(VisitableNode2 node)
    {
        this.Open("/Lbl");
    }

    /// <summary>
    /// Visits the list label end.
    /// </summary>
    public override void LeaveNode(VisitableNode2 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the list body start.
    /// </summary>
    public override void EnterNode(VisitableElement2 node)
    {
        this.Open("/LBody");
    }

    /// <summary>
    /// Visits the list body end.
    /// </summary>
    public override void LeaveNode(VisitableElement2 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the table start.
    /// </summary>
    public override void EnterNode(TextNode node)
    {
        // The table element carries the node's text as its attribute.
        this.Open("/Table", node.GetText());
    }

    /// <summary>
    /// Visits the table end.
    /// </summary>
    public override void LeaveNode(TextNode node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the table row start.
    /// </summary>
    public override void EnterNode(VisitableNode3 node)
    {
        this.Open("/TR");
    }

    /// <summary>
    /// Visits the table row end.
    /// </summary>
    public override void LeaveNode(VisitableNode3 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the table cell start.
    /// </summary>
    public override void EnterNode(FlagsNode node)
    {
        this.Open(node);
    }

    /// <summary>
    /// Visits the table cell end.
    /// </summary>
    public override void LeaveNode(FlagsNode node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the footnote.
    /// </summary>
    public override void EnterNode(ScopedNode node)
    {
        this.Open("/Footnote");
    }

    /// <summary>
    /// Leaves the footnote.
    /// </summary>
    public override void LeaveNode(ScopedNode node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the endnote.
    /// </summary>
    public override void EnterNode(ElementNode node)
    {
        this.Open("/Endnote");
    }

    /// <summary>
    /// Leaves the endnote.
    /// </summary>
    public override void LeaveNode(ElementNode node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the annotation.
    /// </summary>
    public override void EnterNode(VisitableElement node)
    {
        this.Open("/Annotation");
    }

    /// <summary>
    /// Leaves the annotation.
    /// </summary>
    public override void LeaveNode(VisitableElement node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the textbox.
    /// </summary>
    public override void EnterNode(VisitableNode node)
    {
        this.Open("/Textbox");
    }

    /// <summary>
    /// Leaves the textbox.
    /// </summary>
    public override void LeaveNode(VisitableNode node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits a language span.
    /// </summary>
    public override void EnterNode(NamedNode2 node)
    {
        PdfStructureElement element = new LangSpanTag(this.context, node.GetName());
        this.Open(element);
    }

    /// <summary>
    /// Leaves a language span.
    /// </summary>
    public override void LeaveNode(NamedNode2 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the bookmark start.
    /// </summary>
    public override void EnterNode(ArchiveEntryNode node)
    {
        // Bookmarks open no element and have no Leave. The bookmark is attached to the current
        // element, and that element is stored on the item for the parent tree. An unknown index is
        // ignored.
        ItemRecord2 bookmarkItem = this.context.SharedState().GetBookmark(node.GetIndex());

        if (bookmarkItem == null)
            return;

        ContentHandler current = this.Current();
        current.AddChild(bookmarkItem.GetIndex(), bookmarkItem.GetName());
        bookmarkItem.SetHandler(current);
    }

    /// <summary>
    /// Visits the hyperlink start.
    /// </summary>
    public override void EnterNode(StorageHolder node)
    {
        // /Link is pushed before the loop, so each link object is attached under it and /Link
        // becomes the link's tag. Unknown indexes are skipped.
        this.Open("/Link");
        for (int i = 0; i < node.GetStorage().Count(); i++)
        {
            int index = node.GetStorage()[i];
            ItemRecord link = this.context.SharedState().GetLink(index);

            if (link != null)
            {
                ContentHandler current = this.Current();
                current.AddChild((PdfIndirectObject)link.Source(), link.Name());
                link.SetTag(current);
            }
        }
    }

    /// <summary>
    /// Leaves the hyperlink start.
    /// </summary>
    public override void LeaveNode(StorageHolder node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the toc start.
    /// </summary>
    public override void EnterNode(VisitableNode5 node)
    {
        this.Open("/TOC");
    }

    /// <summary>
    /// Leaves the toc start.
    /// </summary>
    public override void LeaveNode(VisitableNode5 node)
    {
        this.Leave();
    }

    /// <summary>
    /// Visits the toc entry start.
    /// </summary>
    public override void EnterNode(VisitableNode6 node)
    {
        this.Open("/TOCI");
    }

    /// <summary>
    /// Leaves the toc entry start.
    /// </summary>
    public override void LeaveNode(VisitableNode6 node)
    {
        this.Leave();
    }
}
