/// <summary>
/// Serialized container for one layer entry: a record header, two 16-bit values named index and
/// level, an unsigned 32-bit offset, a signed size and a label. Each field has a getter and setter
/// that store or return the value unchecked. The default constructor leaves the header and label
/// null and the numbers zero.
/// </summary>
[Configuration(FormatKind.Explicit)]
internal sealed class LayerRecord
{
    [Serialized]
    private RecordHeader header;
    [Serialized]
    private ushort index;
    [Serialized]
    private ushort level;
    [Serialized]
    private uint offset;
    [Serialized]
    private int size;
    [Serialized]
    private string label;

    [DefaultConstructor]
    public LayerRecord()
    {
    }

    public RecordHeader Header()
    {
        return header;
    }

    public void SetHeader(RecordHeader value)
    {
        header = value;
    }

    public ushort Index()
    {
        return index;
    }

    public void SetIndex(ushort value)
    {
        index = value;
    }

    public ushort Level()
    {
        return level;
    }

    public void SetLevel(ushort value)
    {
        level = value;
    }

    public uint Offset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public int Size()
    {
        return size;
    }

    public void SetSize(int value)
    {
        size = value;
    }

    public string Label()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
