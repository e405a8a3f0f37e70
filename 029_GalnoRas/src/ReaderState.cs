/// <summary>
/// Holds mutable reader state: an offset, a length, a label and an element list. Each field uses
/// the same method name for reading and writing. The element list starts as an empty new instance,
/// and the other fields keep their defaults until set.
/// </summary>
internal sealed class ReaderState
{
    private long offset;
    private string label;
    private ElementList2 context;
    private long length;

    public ReaderState()
    {
        context = new ElementList2();
    }

    public long Offset()
    {
        return offset;
    }

    public void Offset(long value)
    {
        offset = value;
    }

    public string Label()
    {
        return label;
    }

    public void Label(string value)
    {
        label = value;
    }

    public ElementList2 Context()
    {
        return context;
    }

    public void Context(ElementList2 value)
    {
        context = value;
    }

    public long Length()
    {
        return length;
    }

    public void Length(long value)
    {
        length = value;
    }
}
