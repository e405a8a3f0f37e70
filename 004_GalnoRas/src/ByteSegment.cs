/// <summary>
///     Key parameter that also carries a byte count.
/// </summary>
internal sealed class ByteSegment : KeyParameter
{
    /// <summary>
    /// Number of bytes.
    /// </summary>
    private readonly int byteCount;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ByteSegment" /> class based on the specified key.
    /// </summary>
    /// <param name="key">The key data.</param>
    /// <param name="byteCount">Number of bytes.</param>
    public ByteSegment(byte[] key, int byteCount)
        : base(key)
    {
        // The byte count is stored as given and is not tied to the key's length.
        this.byteCount = byteCount;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ByteSegment" /> class based on a part of the specified key.
    /// </summary>
    /// <param name="key">The key data.</param>
    /// <param name="keyOffset">Starting index in key data.</param>
    /// <param name="keyLength">Number of key bytes to use.</param>
    /// <param name="byteCount">Number of bytes.</param>
    public ByteSegment(byte[] key, int keyOffset, int keyLength, int byteCount)
        : base(key, keyOffset, keyLength)
    {
        // Here the key is a slice of keyLength bytes starting at keyOffset. The byte count is
        // still kept separately from it.
        this.byteCount = byteCount;
    }

    /// <summary>
    /// Gets the number of bytes.
    /// </summary>
    /// <returns>The number of bytes.</returns>
    public int GetByteCount()
    {
        return this.byteCount;
    }
}
