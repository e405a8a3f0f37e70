/// <summary>
/// Immutable value that bundles a list of items, a stream and an index, and hands each back
/// unchanged. The list and stream are reference types, so every copy shares them.
/// </summary>
internal struct RecordContext
{
    private readonly int index;
    private readonly System.IO.Stream stream;
    private readonly System.Collections.Generic.List<object> items;

    internal RecordContext(System.Collections.Generic.List<object> items, System.IO.Stream stream, int index)
    {
        this.items = items;
        this.stream = stream;
        this.index = index;
    }

    public readonly int GetIndex()
    {
        return index;
    }

    public readonly System.IO.Stream GetStream()
    {
        return stream;
    }

    public readonly System.Collections.Generic.List<object> GetItems()
    {
        return items;
    }
}
