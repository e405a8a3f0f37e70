/// <summary>
/// A mutable record of a named stream entry: its position, its size and a MemoryBuffer, each with a
/// get/set pair. The constructor supplies a new MemoryBuffer, while position and size start at zero
/// and name starts as null.
/// </summary>
sealed class StreamEntry
{
    private long position;
    private string name;
    private MemoryBuffer buffer;
    private long size;

    public StreamEntry()
    {
        this.buffer = new MemoryBuffer();
    }

    public long GetPosition()
    {
        return position;
    }

    public void SetPosition(long value)
    {
        position = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public MemoryBuffer GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(MemoryBuffer value)
    {
        buffer = value;
    }

    public long GetSize()
    {
        return size;
    }

    public void SetSize(long value)
    {
        size = value;
    }
}
