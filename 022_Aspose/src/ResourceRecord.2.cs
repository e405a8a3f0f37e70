/// <summary>
/// Describes one stored resource.
/// </summary>
internal sealed class ResourceRecord
{
    private long offset;
    private string name;
    private BlockCollection descriptor;
    private long length;

    /// <summary>
    /// Descriptor starts as an empty BlockCollection rather than null, while Offset and Length
    /// start at 0 and Name at null; no setter validates its value.
    /// </summary>
    public ResourceRecord()
    {
        descriptor = new BlockCollection();
    }

    public long Offset
    {
        get { return offset; }
        set { offset = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public BlockCollection Descriptor
    {
        get { return descriptor; }
        set { descriptor = value; }
    }

    public long Length
    {
        get { return length; }
        set { length = value; }
    }
}
