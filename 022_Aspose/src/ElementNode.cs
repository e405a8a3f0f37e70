/// <summary>
/// Node of a tree built with AppendChild, where each node keeps links to its parent, its siblings
/// and its first and last child. ApplyTo writes one record per node with the element name and the
/// indexes of the linked nodes. It then recurses into the children in order, so a subtree is
/// written depth-first with each parent before its children.
/// </summary>
internal sealed class ElementNode : AdjustmentLayerBase
{
    #region Fields

    internal System.String elementName;

    /// <summary>
    /// Depth that ApplyTo compares with the expanded-levels option to decide the sign of the child
    /// count.
    /// </summary>
    internal System.Int32 level;

    internal PointLabelWriter content;

    internal ElementNode parent;

    internal ElementNode previousSibling;

    internal ElementNode nextSibling;

    internal ElementNode firstChild;

    internal ElementNode lastChild;

    #endregion

    #region Constructors

    internal ElementNode(RenderContext3 context, System.String name, System.Int32 depth, PointLabelWriter destination) : base(context)
    {
        elementName = name;
        level = depth;
        content = destination;
    }

    #endregion

    #region Methods

    public override void ApplyTo(ImageResourceWriter writer)
    {
        writer.WriteText(GetSelectionMask());
        writer.AddEntry(this);
        writer.WriteOpen();
        writer.WriteNamedUnicode(StringTable.DecodeString(2109712737), elementName);
        // parent is read without a null check, so ApplyTo needs a node that has been appended
        // under another node.
        writer.WriteNamedValue(StringTable.DecodeString(2109711262), parent.DescribeIndex());
        if (previousSibling != null)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109711240), previousSibling.DescribeIndex());
        }

        if (nextSibling != null)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109711284), nextSibling.DescribeIndex());
        }

        if (firstChild != null)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109713505), firstChild.DescribeIndex());
        }

        if (lastChild != null)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109711250), lastChild.DescribeIndex());
        }

        if (firstChild != null)
        {
            // Example: three children give 3 when level is below the limit and -3 when it is at or
            // past it.
            System.Int32 count = CountChildren();
            // Levels below the expanded limit write a positive count. Levels at or past the limit
            // write a negative count.
            if (level >= layer.GetOptions().GetExpandedLevels())
            {
                count = -count;
            }

            writer.WriteNamedInt(StringTable.DecodeString(2109711264), count);
        }

        writer.WriteText(StringTable.DecodeString(2109726230));
        content.WriteLabel(writer);
        writer.WriteClose();
        // The node's own record is finished before any child is written.
        writer.Finish();
        for (ElementNode child = firstChild; child != null; child = child.nextSibling)
        {
            child.ApplyTo(writer);
        }
    }

    /// <summary>
    /// Appends in constant time through lastChild and links the new node both ways with the
    /// previous last child. Only previousSibling and parent are set on the child, so a child that
    /// already sits in another list keeps its old nextSibling.
    /// </summary>
    internal void AppendChild(ElementNode child)
    {
        if (firstChild == null)
        {
            firstChild = child;
        }
        else
        {
            lastChild.nextSibling = child;
            child.previousSibling = lastChild;
        }

        lastChild = child;
        child.parent = this;
    }

    /// <summary>
    /// Counts by walking the sibling chain from firstChild and returns 0 when there is none, though
    /// ApplyTo calls it only when a first child exists.
    /// </summary>
    private System.Int32 CountChildren()
    {
        System.Int32 count = 0;
        for (ElementNode child = firstChild; child != null; child = child.nextSibling)
        {
            count++;
        }

        return count;
    }

    #endregion
}
