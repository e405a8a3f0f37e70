/// <summary>
/// Pair of 16-bit values.
/// </summary>
internal struct ShortPair
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly short first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly short second;

    /// <summary>
    /// Initializes a new instance of the ShortPair struct.
    /// </summary>
    internal ShortPair(short d, short y)
    {
        this.first = d;
        this.second = y;
    }

    /// <summary>
    /// Initializes a new instance of the ShortPair struct from a reader.
    /// </summary>
    internal ShortPair(EndianBinaryReader f)
    {
        // Reads first and then second, the order WriteTo writes them, so a round trip keeps the
        // pairing.
        this.first = f.ReadInt16();
        this.second = f.ReadInt16();
    }

    /// <summary>
    /// Writes both values to the given writer.
    /// </summary>
    /// <param name="bi"> Where to write the data </param>
    internal void WriteTo(RecordWriter5 bi)
    {
        bi.WriteShort(this.X());
        bi.WriteShort(this.Y());
    }

    /// <summary>
    /// Gets the first value
    /// </summary>
    public short X()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the second value
    /// </summary>
    public short Y()
    {
        return this.second;
    }
}
