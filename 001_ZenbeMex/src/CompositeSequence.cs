/// <summary>
/// Holds a cloned array of IPositionHolder items with HeaderBlock.Default and turns them into a
/// ValueCollection2 of the header and a ValueWrapper3 of the items. Wrap returns null for null and
/// an existing CompositeSequence unchanged, and builds the rest from ArgumentList.FromObject. The
/// two stream factories differ only in which ArgumentList reader they call.
/// </summary>
internal sealed class CompositeSequence : NodeBase2
{
    private readonly HeaderBlock header;

    private readonly IPositionHolder[] items;

    public CompositeSequence(IPositionHolder[] set)
    {
        this.header = HeaderBlock.Default;
        // Both the constructor and GetItems clone, so arrays passed in or handed out can't change
        // the stored ones; Array.Clone is shallow, so the items themselves are shared, and a null
        // set throws here.
        this.items = CloneItems(set);
    }

    public static CompositeSequence Wrap(object value)
    {
        if (value == null)
        {
            return null;
        }
        CompositeSequence obj = value as CompositeSequence;
        if (obj != null)
        {
            return obj;
        }
        return new CompositeSequence(ArgumentList.FromObject(value));
    }

    public static CompositeSequence CreateFrom(SourceStream stream, bool isExplicit)
    {
        return new CompositeSequence(ArgumentList.FromStream(stream, isExplicit));
    }

    public static CompositeSequence CreateFromFlagged(SourceStream stream, bool isExplicit)
    {
        return new CompositeSequence(ArgumentList.ReadFromStream(stream, isExplicit));
    }

    public int GetCount()
    {
        // Comes from the header's size, not from the items array's length.
        return this.header.GetSize();
    }

    public IPositionHolder[] GetItems()
    {
        return CloneItems(this.items);
    }

    private static IPositionHolder[] CloneItems(IPositionHolder[] source)
    {
        return (IPositionHolder[])source.Clone();
    }

    public override AsnObject ToZipSequence()
    {
        HeaderBlock headerBlock = this.header;
        NodeBase2[] elements = this.items;
        return new ValueCollection2((NodeBase2)headerBlock, (NodeBase2)new ValueWrapper3(elements));
    }
}
