/// <summary>
/// Holds a source kind, a destination flag set and a count as plain fields, each read and replaced
/// through its own get/set pair with no validation or defaults beyond the field initial values.
/// </summary>
internal sealed class ConnectionItem : ByteBufferBase
{
    private LayoutKind source;
    private LayoutFlags destination;
    private int count;

    public LayoutKind GetSource()
    {
        return source;
    }

    public void SetSource(LayoutKind value)
    {
        source = value;
    }

    public LayoutFlags GetDestination()
    {
        return destination;
    }

    public void SetDestination(LayoutFlags value)
    {
        destination = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }
}
