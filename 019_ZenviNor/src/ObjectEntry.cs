using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Describes an object inside a stream.
/// </summary>
internal class ObjectEntry
{
    /// <summary>
    /// The type
    /// </summary>
    private int type;
    /// <summary>
    /// The stream
    /// </summary>
    private BitBuffer stream;
    /// <summary>
    /// The offset
    /// </summary>
    private long offset;
    /// <summary>
    /// The size
    /// </summary>
    private long size;
    /// <summary>
    /// The position
    /// </summary>
    private long position;
    /// <summary>
    /// The flags
    /// </summary>
    private long flags;
    /// <summary>
    /// The name
    /// </summary>
    private string name;

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectEntry" /> class.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="size">The size.</param>
    /// <param name="position">The position.</param>
    /// <param name="flags">The flags.</param>
    public ObjectEntry(int type, BitBuffer stream, long offset, long size, long position, long flags)
    {
        // The name is not set here and stays null until SetName is called.
        this.SetPosition(position);
        this.type = type;
        this.stream = stream;
        this.offset = offset;
        this.size = size;
        this.flags = flags;
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <returns>int.</returns>
    public int Type()
    {
        return this.type;
    }

    /// <summary>
    /// Sets the type.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetType(int value)
    {
        type = value;
    }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    /// <returns>long.</returns>
    public long Offset()
    {
        return this.offset;
    }

    /// <summary>
    /// Sets the offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset(long value)
    {
        offset = value;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>The stream.</returns>
    public BitBuffer Stream()
    {
        return this.stream;
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <returns>long.</returns>
    public long Size()
    {
        return this.size;
    }

    /// <summary>
    /// Sets the size.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSize(long value)
    {
        size = value;
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <returns>long.</returns>
    public long Position()
    {
        return this.position;
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPosition(long value)
    {
        position = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>long.</returns>
    public long Flags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlags(long value)
    {
        flags = value;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>System.String.</returns>
    internal string Name()
    {
        return this.name;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Converts to string.
    /// </summary>
    /// <returns>System.String.</returns>
    public override string ToString()
    {
        var format = ResourceStrings2.GetString(-923302516);
        // The type code is cast to the object type enumeration for display, so an unknown code
        // prints as its number.
        return string.Format(format, (AcDbObjectType)Type(), Size());
    }
}
