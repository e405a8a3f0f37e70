#pragma warning disable CS0109

/// <summary>Builds a content tree from the reader of a document writer and returns its root <see cref="CompositeNode2" />.</summary>
internal sealed partial class ContentTreeBuilder : ReaderBase, IPageBuilder
{
    private ContentTreeBuilder(DocumentWriter3 writer)
    {
        this.writer = writer;
    }

    internal static CompositeNode2 Build(DocumentWriter3 writer)
    {
        ContentTreeBuilder builder = new ContentTreeBuilder(writer);
        builder.ReadContent();
        // Empty input still yields a tree, with a root built from a default schema.
        CompositeNode2 result = builder.root == null ? new CompositeNode2((MathNode)new DefaultSchema()) : builder.root;
        result.SetEnabled(true);
        return result;
    }

    private void ReadContent()
    {
        while (this.Complete().ReadChild(StringTable2.Lookup(-2076887530)))
        {
            string name = this.Complete().GetLocalName();

            if (name == StringTable2.Lookup(-2076316835))
                MathObjectReader.ReadMathElement(this);
            else if (name == StringTable2.Lookup(-2076316855))
                MathObjectReader.ReadMathBlock(this);
            else
                ReaderBase.SkipElement(this.Complete());
        }
    }

    /// <summary>Starts a new node with a default format.</summary>
    public void Add(MathNode node)
    {
        this.Add(node, new TextFormat());
    }

    /// <summary>Starts a new node with the given format and attaches it to the current node.</summary>
    public void Add(MathNode node, IValidatable format)
    {
        // The first node added becomes the root; later ones attach to the node on top of the
        // stack, and each new node is pushed so it receives the children that follow.
        CompositeNode2 child = new CompositeNode2(node, (TextFormat)format);

        if (this.GetCurrentNode() == null)
            this.root = child;
        else
            this.GetCurrentNode().AddChild(child);

        this.nodeStack.Push(child);
    }

    /// <summary>Ends the current node.</summary>
    public void Add() => this.nodeStack.Pop();

    /// <summary>Creates a new format.</summary>
    public IValidatable Get() => new TextFormat();

    /// <summary>Reads an item and adds it to the current node.</summary>
    public void Clear()
    {
        ContentItem item = ChartElementWriter.ReadItem(this.Create());
        // Items the reader cannot produce are dropped; this assumes some node is already open.
        if (item != null)
            this.GetCurrentNode().AddChild(item);
    }

    /// <summary>Reads format properties into the given format.</summary>
    public void Add(IValidatable format)
    {
        // Unknown child elements are skipped to their end, so they do not break the read loop.
        while (this.Complete().ReadChild(StringTable2.Lookup(-2076316809)))
        {
            if (this.Complete().GetLocalName() == StringTable2.Lookup(-2076316807))
                ChartElementWriter.ReadFormat((TextFormat)format, this.Create());
            else
                this.Complete().SkipToEnd();
        }
    }

    /// <summary>Returns the writer this builder reads from.</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public DocumentWriter3 Create() => this.writer;

    /// <summary>Gets the reader of the writer.</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ReaderBase2 Complete() => this.writer.GetReader();

    private readonly DocumentWriter3 writer;
    private CompositeNode2 root;
    private readonly System.Collections.Generic.Stack<CompositeNode2> nodeStack = new System.Collections.Generic.Stack<CompositeNode2>();
}
