/// <summary>
/// Record holding width, height and depth values.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Done"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
internal sealed class DimensionsRecord : ChecksummedBlock
{
    /// <summary>The width</summary>
    private int width;

    /// <summary>The height</summary>
    private int height;

    /// <summary>The depth</summary>
    private int depth;

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    public int GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetWidth(int value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <value>The height.</value>
    public int GetHeight()
    {
        return this.height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    /// Gets the depth.
    /// </summary>
    /// <value>The depth.</value>
    public int GetDepth()
    {
        return this.depth;
    }

    /// <summary>
    /// Sets the depth.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetDepth(int value)
    {
        this.depth = value;
    }

    /// <summary>
    /// Converts the values of this instance to a byte array.
    /// </summary>
    /// <returns>
    /// A byte array that can be sent or stored for later reconstruction of this instance.
    /// </returns>
    protected override byte[] GetPayload()
    {
        var buffer = new byte[13];

        BigEndianConverter.WriteBytesBigEndianUInt32(1883789683u, buffer, 0);

        // Width
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this.width, buffer, 4);

        // Height
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this.height, buffer, 8);

        // Depth
        buffer[12] = (byte)this.depth;

        return buffer;
    }
}
