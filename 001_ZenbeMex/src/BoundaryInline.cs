/// <summary>
/// An inline marker that delimiter matching does not cross.
/// </summary>
internal sealed class BoundaryInline : LeafInline
{
    /// <summary>
    /// Constructs the marker.
    /// </summary>
    internal BoundaryInline(InlineText text, int position) : base(text, position)
    {
    }

    /// <summary>
    /// Walks back through the preceding nodes and returns the first one that accepts this node,
    /// or null when another boundary is met first.
    /// </summary>
    internal override InlineNode FindOpener()
    {
        // The search starts at the node just before this marker and only ever moves backwards.
        InlineNode node = (InlineNode)PreviousNode();
        while (node != null)
        {
            // While this marker is suppressed, every preceding node is passed over and the search
            // ends with null.
            if (IsSuppressed())
            {
                node = (InlineNode)node.PreviousNode();
                continue;
            }
            // A preceding boundary ends the search, so openers never match across two boundaries.
            if (node.Kind == InlineKind.Boundary)
                return null;

            // A matched opener at the same or a greater depth encloses a finished span. The walk
            // jumps back to its partner instead of testing the nodes in between.
            if (node.IsOpener() && node.IsMatched() && Depth() <= node.Depth())
            {
                InlineNode partner = node.Partner;
                while (node != partner)
                {
                    // A boundary inside the skipped span still stops the search.
                    if (node.Kind == InlineKind.Boundary)
                        return null;

                    node = (InlineNode)node.PreviousNode();
                }
            }
            else if (node.Accepts(this))
            {
                // The first node that accepts this marker is returned, and nothing further back is
                // examined.
                return node;
            }

            node = (InlineNode)node.PreviousNode();
        }

        return null;
    }

    /// <summary>
    /// This node accepts no other node.
    /// </summary>
    /// <param name="other">The node offered.</param>
    /// <returns>Always false.</returns>
    internal override bool Accepts(InlineNode other)
    {
        // A boundary never acts as an opener for another node.
        return false;
    }

    /// <summary>
    /// The kind of node we provide.
    /// </summary>
    internal override InlineKind Kind
    {
        get { return InlineKind.Boundary; }
    }

    /// <summary>
    /// The node is visible unless it is suppressed.
    /// </summary>
    protected override bool IsVisible
    {
        // A suppressed boundary is hidden but stays in the node list.
        get { return !IsSuppressed(); }
    }
}
