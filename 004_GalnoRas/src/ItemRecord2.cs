/// <summary>
/// Pairs an index, a name and a length, fixed at construction, with a ContentHandler. The handler
/// is the only mutable field. It is null until SetHandler is called, and GetHandler returns
/// whatever was last set.
/// </summary>
internal sealed class ItemRecord2
{
    private readonly int index;
    private readonly string name;
    private ContentHandler handler;
    private readonly int length;

    public ItemRecord2(int index, string name, int length)
    {
        this.index = index;
        this.name = name;
        this.length = length;
    }

    public int GetIndex()
    {
        return index;
    }

    public string GetName()
    {
        return name;
    }

    public int GetLength()
    {
        return length;
    }

    public ContentHandler GetHandler()
    {
        return handler;
    }

    public void SetHandler(ContentHandler value)
    {
        handler = value;
    }
}
