/// <summary>
/// Holds one page entry: a short index, label, flags, level and a raw byte payload; setters store
/// values as given with no validation or copying.
/// </summary>
internal sealed class PageRecord : ShapeRecord5
{
    private short index;
    private string label;
    private short flags;
    private short level;
    private byte[] payload;

    /// <summary>
    /// Gets the index.
    /// </summary>
    internal short GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(short value)
    {
        this.index = value;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    internal short GetFlags12()
    {
        // The getter name differs from its setter, SetFlags; both read and write the same field.
        return this.flags;
    }

    internal void SetFlags(short value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Gets the level.
    /// </summary>
    internal short GetLevel()
    {
        return this.level;
    }

    internal void SetLevel(short value)
    {
        this.level = value;
    }

    /// <summary>
    /// Gets the payload.
    /// </summary>
    public byte[] GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }
}
