/// <summary>
/// Holds a length together with a byte array and a short array.
/// </summary>
internal struct DataBlock2
{
    /// <summary>
    /// Length is stored on its own and is never checked against either array, so it can differ from
    /// their sizes.
    /// </summary>
    private int length;

    private byte[] bytes;

    private short[] shorts;

    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    [ArrayProperty]
    public int Length
    {
        get
        {
            return this.length;
        }

        set
        {
            this.length = value;
        }
    }

    /// <summary>
    /// Gets or sets the byte array.
    /// </summary>
    [ArrayProperty]
    public byte[] Bytes
    {
        get
        {
            return this.bytes;
        }

        set
        {
            this.bytes = value;
        }
    }

    /// <summary>
    /// Gets or sets the short array.
    /// </summary>
    [ArrayProperty]
    public short[] Shorts
    {
        get
        {
            return this.shorts;
        }

        set
        {
            this.shorts = value;
        }
    }
}
