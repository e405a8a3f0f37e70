/*
 * Holds per-node state for a LayoutNode11: four links, layout info, a style, metrics, sequence and
 * sort counters, an enabled flag and optional start and end offsets. Only the enabled flag is
 * seeded from the node, through fasu() at construction. Everything else starts at its default and
 * changes only through the plain getters and setters.
 */
using ZenbeMex.XAttr;

internal sealed class NodeBinding
{
    [xzi]
    LayoutNode11 primaryLink;
    [xzi]
    LayoutNode11 secondaryLink;
    [xzi]
    LayoutNode11 tertiaryLink;
    ContentKind2 layoutInfo;
    /// <summary>
    /// sequence and sortOrder start at 0 and have no reserved unset value, unlike the offsets
    /// below.
    /// </summary>
    int sequence = 0;
    [xzi]
    LayoutNode11 quaternaryLink;
    one style;
    int sortOrder = 0;
    NodeMetrics context;
    bool isEnabled;
    /// <summary>
    /// int.MinValue marks an unset offset, and HasStartOffset and HasEndOffset test for exactly
    /// that value. Storing int.MinValue through a setter therefore reads back as unset.
    /// </summary>
    int startOffset = int.MinValue;
    int endOffset = int.MinValue;

    /// <summary>
    /// The node itself is not kept, and every link starts null until its setter runs.
    /// </summary>
    public NodeBinding(LayoutNode11 node)
    {
        isEnabled = node.fasu();
    }

    internal LayoutNode11 GetPrimaryLink()
    {
        return primaryLink;
    }

    internal void SetPrimaryLink(LayoutNode11 value)
    {
        primaryLink = value;
    }

    internal LayoutNode11 GetTertiaryLink()
    {
        return tertiaryLink;
    }

    internal void SetTertiaryLink(LayoutNode11 value)
    {
        tertiaryLink = value;
    }

    internal LayoutNode11 GetSecondaryLink()
    {
        return secondaryLink;
    }

    internal void SetSecondaryLink(LayoutNode11 value)
    {
        secondaryLink = value;
    }

    internal ContentKind2 GetLayoutInfo()
    {
        return layoutInfo;
    }

    internal void SetLayoutInfo(ContentKind2 value)
    {
        layoutInfo = value;
    }

    internal int GetSequence()
    {
        return sequence;
    }

    internal void SetSequence(int value)
    {
        sequence = value;
    }

    internal int GetEndOffset()
    {
        return endOffset;
    }

    internal void SetEndOffset(int value)
    {
        endOffset = value;
    }

    internal bool HasEndOffset()
    {
        return !(endOffset == int.MinValue);
    }

    internal LayoutNode11 GetQuaternaryLink()
    {
        return quaternaryLink;
    }

    internal void SetQuaternaryLink(LayoutNode11 value)
    {
        quaternaryLink = value;
    }

    internal one GetStyle()
    {
        return style;
    }

    internal void SetStyle(one value)
    {
        style = value;
    }

    internal NodeMetrics GetContext()
    {
        return context;
    }

    internal void SetContext(NodeMetrics value)
    {
        context = value;
    }

    internal int GetSortOrder()
    {
        return sortOrder;
    }

    internal void SetSortOrder(int value)
    {
        sortOrder = value;
    }

    internal int GetStartOffset()
    {
        return startOffset;
    }

    internal void SetStartOffset(int value)
    {
        startOffset = value;
    }

    internal bool HasStartOffset()
    {
        return !(startOffset == int.MinValue);
    }

    internal bool GetIsEnabled()
    {
        return isEnabled;
    }

    internal void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }
}
