using System.Collections.Generic;

/// <summary>
/// Content item that holds child items together with the node they were built from.
/// </summary>
internal sealed class CompositeNode2 : ContentItem
{
    private readonly MathNode mSource;
    private bool mEnabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeNode2"/> class.
    /// </summary>
    /// <param name="source">The source node.</param>
    public CompositeNode2(MathNode source) : this(source, new TextFormat())
    {
    }

    /// <summary>
    /// Starts empty, never null, so AddChild, GetChildren and Visit work on a freshly built node.
    /// </summary>
    private List<ContentItem> mItems = new List<ContentItem>();

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeNode2"/> class.
    /// </summary>
    /// <param name="source">The source node.</param>
    /// <param name="format">The text format.</param>
    public CompositeNode2(MathNode source, TextFormat format)
    {
        SetTextFormat(format);
        mSource = source;
    }

    /// <inheritdoc />
    public override ContentItem Clone()
    {
        var myClone = (CompositeNode2)base.Clone();
        if (mItems != null)
        {
            // Sizes the clone's list from the source count and fills it with deep copies, so the
            // clone never shares child items with the original.
            myClone.mItems = new List<ContentItem>(mItems.Count);
            foreach (var item in mItems)
                myClone.AddChild(item.Clone());
        }

        return myClone;
    }

    internal void AddChild(ContentItem item)
    {
        mItems.Add(item);
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers that change it change this node.
    /// </summary>
    internal IList<ContentItem> GetChildren()
    {
        return mItems;
    }

    internal MathNode GetSource()
    {
        return mSource;
    }

    /// <summary>
    /// Gets a value indicating whether the node is enabled.
    /// </summary>
    public bool IsEnabled()
    {
        return mEnabled;
    }

    /// <summary>
    /// Sets a value indicating whether the node is enabled.
    /// </summary>
    public void SetEnabled(bool value)
    {
        mEnabled = value;
    }

    /// <inheritdoc />
    public override void Visit(NodeReference2 visitor)
    {
        // The node itself is visited before its children, and children are visited in insertion
        // order.
        base.Visit(visitor);
        foreach (var item in mItems)
            item.Visit(visitor);
    }
}
