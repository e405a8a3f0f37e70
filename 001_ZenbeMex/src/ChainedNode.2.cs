/// <summary>
/// A row-kind composite node that can chain with a following table block only when it is non-empty
/// and ImageShapeInserter.IsMatchingContext accepts the pair; its factory is an ImageShapeInserter.
/// GetPreviousNode returns the preceding sibling only when that sibling is a non-empty paragraph
/// that ends right where this node starts.
/// </summary>
internal sealed class ChainedNode : CompositeNodeBase
{
    internal ChainedNode(Context context, int index) : base(context, index)
    {
    }

    internal override bool IsChainable(Block3 block)
    {
        if (block.GetKind() != NodeType2.Table)
        {
            return false;
        }
        if (this.IsEmpty())
        {
            return false;
        }
        return ImageShapeInserter.IsMatchingContext(this, block);
    }

    internal override NodeType2 GetKind()
    {
        return NodeType2.Row;
    }

    internal override Block2 CreateFactory()
    {
        return new ImageShapeInserter();
    }

    internal ContextItem GetPreviousNode()
    {
        Block3 previous = (Block3)this.GetPreviousSibling();
        if (previous == null || previous.IsEmpty())
        {
            return null;
        }
        if (previous.GetKind() != NodeType2.Paragraph)
        {
            return null;
        }
        // Adjacency means the previous end index minus one equals this start index: a paragraph
        // with end index 10 qualifies only if this node starts at 9.
        if (previous.GetEndIndex() - 1 != this.GetStartIndex())
        {
            return null;
        }
        return (ContextItem)previous;
    }

    protected override bool IsPlaceholder()
    {
        return false;
    }
}
