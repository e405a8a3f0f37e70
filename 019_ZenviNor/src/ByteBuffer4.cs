using System.IO;

internal sealed class ByteBuffer4
{
    private readonly byte[] data;
    private int position;

    /// <summary>
    /// Creates a buffer of the given length.
    /// </summary>
    /// <param name="length">The length of data.</param>
    public ByteBuffer4(int length)
    {
        this.data = new byte[length];
        this.position = 0;
    }

    /// <summary>
    /// Gets the contained raw data.
    /// </summary>
    public byte[] GetBuffer() { return data; }

    /// <summary>
    /// Check for data completeness.
    /// </summary>
    public bool IsFull()
    {
        return position == data.Length;
    }

    /// <summary>
    /// Add additional data.
    /// </summary>
    /// <param name="length">The length of the additional data.</param>
    /// <param name="additionalData">The reader supplying the data.</param>
    /// <returns>Returns true if all data filled.</returns>
    public bool Fill(int length, BinaryReader additionalData)
    {
        if (position >= data.Length)
            throw new BlockFormatException(ResourceStrings2.GetString(-923686196));
        if (position + length > data.Length)
            throw new BlockFormatException(ResourceStrings2.GetString(-923686240));

        position += additionalData.Read(data, position, length);
        return position == data.Length;
    }

    public bool Fill(byte[] additionalData)
    {
        if (additionalData == null)
            throw new System.ArgumentException(ResourceStrings2.GetString(-923686213));

        int length = additionalData.Length;
        if (position >= this.data.Length)
            throw new BlockFormatException(ResourceStrings2.GetString(-923686196));
        if (position + length > data.Length)
            throw new BlockFormatException(ResourceStrings2.GetString(-923686240));

        System.Array.Copy(additionalData, 0, data, position, additionalData.Length);
        position += length;
        return position == data.Length;
    }
}
