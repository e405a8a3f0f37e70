/// <summary>
/// Takes nodes one at a time from the siblings of a source row node, and keeps at most one pending
/// node in current. The constructor takes the first sibling as the header. Each Take method fills
/// current from the source when it is empty, and clears it once the node is used. TakeData calls
/// TakeNextTag first if no tag has been taken yet.
/// </summary>
internal sealed class ValueCursor
{
    private IRowNode source;

    private OctetStringWrapper header;

    private IContentProvider current;

    private bool headerTaken;

    public ValueCursor(IRowNode tokenizer)
    {
        source = tokenizer;
        header = (OctetStringWrapper)tokenizer.Sibling();
    }

    public OctetStringWrapper GetHeader()
    {
        OctetStringWrapper result = header;
        return result;
    }

    public OriginatorInfo TakeNextTag()
    {
        headerTaken = true;
        if (current == null)
        {
            current = source.Sibling();
        }
        // Only a sized node of size zero counts as the tag. Anything else stays in current and
        // null is returned, so the next Take call sees the same node.
        if (current is ISizedNode sizedNode && sizedNode.Size() == 0)
        {
            IRowNode node = (IRowNode)sizedNode.Resize(16, false);
            current = null;
            return OriginatorInfo.bwht(node.GetContent());
        }
        return null;
    }

    public IGroupNode TakeData()
    {
        if (!headerTaken)
        {
            TakeNextTag();
        }
        if (current == null)
        {
            current = source.Sibling();
        }
        IGroupNode result = (IGroupNode)current;
        current = null;
        return result;
    }

    public ContentData TakeEntry()
    {
        if (current == null)
        {
            current = source.Sibling();
        }
        // A null from the source means no nodes remain, and null is returned instead of an
        // exception.
        if (current != null)
        {
            IRowNode node = (IRowNode)current;
            current = null;
            return new ContentData(node);
        }
        return null;
    }

    public IGroupNode TakeValue()
    {
        if (current == null)
        {
            current = source.Sibling();
        }
        if (current != null)
        {
            IContentProvider node = current;
            current = null;
            return (IGroupNode)((ISizedNode)node).Resize(17, false);
        }
        return null;
    }
}
