/// <summary>
/// A StateBase child holding an owner ParentNode and a short index and count, each set and read
/// separately. Nothing checks index against count or requires an owner to be set.
/// </summary>
internal sealed class IndexedChild : StateBase
{
    private ParentNode owner;
    private short index;
    private short count;

    public IndexedChild(StateBase parent)
        : base(parent)
    {
    }

    internal ParentNode Owner()
    {
        return owner;
    }

    internal void SetOwner(ParentNode value)
    {
        owner = value;
    }

    internal short Index()
    {
        return index;
    }

    internal void SetIndex(short value)
    {
        index = value;
    }

    internal short Count()
    {
        return count;
    }

    internal void SetCount(short value)
    {
        count = value;
    }
}
