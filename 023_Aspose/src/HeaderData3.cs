/// <summary>
/// A record holding three shorts, a string and a byte array. It is built from another RecordBase4
/// through the base constructor. Its own fields start at 0 or null until the setters fill them.
/// </summary>
internal sealed class HeaderData3 : RecordBase4
{
    private short width;

    private string label;

    private short height;

    private short depth;

    /// <summary>
    /// Stays null until SetPayload is called. The array is stored and returned by reference, so
    /// later changes to it are visible through this record.
    /// </summary>
    private byte[] payload;

    /// <summary>
    /// Initializes a new instance of the <see cref="HeaderData3"/> class.
    /// </summary>
    /// <param name="other">The other object.</param>
    public HeaderData3(RecordBase4 other) : base(other)
    {
    }

    internal short GetWidth()
    {
        return width;
    }

    internal void SetWidth(short value)
    {
        width = value;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    internal short GetHeight()
    {
        return height;
    }

    internal void SetHeight(short value)
    {
        height = value;
    }

    internal short GetDepth()
    {
        return depth;
    }

    internal void SetDepth(short value)
    {
        depth = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }
}
