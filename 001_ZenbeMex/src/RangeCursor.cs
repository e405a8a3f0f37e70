/// <summary>
/// Holds a fixed source collection, start and end indexes that are both -1 until set, and an
/// arbitrary stored object; it only stores these values and checks none of them.
/// </summary>
internal sealed class RangeCursor
{
    internal RangeCursor(IIndexedCollection source)
    {
        this.source = source;
    }

    public IIndexedCollection GetSource()
    {
        return source;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    internal void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    internal void SetEndIndex(int value)
    {
        endIndex = value;
    }

    public object GetStoredValue()
    {
        return storedValue;
    }

    internal void SetStoredValue(object value)
    {
        storedValue = value;
    }

    private readonly IIndexedCollection source;

    private int startIndex = -1;

    private int endIndex = -1;

    private object storedValue;
}
