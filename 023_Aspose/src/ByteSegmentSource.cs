using System;

/// <summary>
/// Byte source that keeps its own copy of a segment of bytes together with the source it came from.
/// </summary>
/// <seealso cref="ByteSource2" />
internal sealed class ByteSegmentSource : ByteSource2
{
    private readonly ByteSource2 resolver;

    private readonly byte[] extra_kit;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSegmentSource"/> class.
    /// </summary>
    /// <param name="provider">Source of the bytes.</param>
    /// <param name="raw">Raw array of bytes.</param>
    public ByteSegmentSource(ByteSource2 provider, byte[] raw)
        : this(provider, raw, 0, raw == null ? 0 : raw.Length)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSegmentSource"/> class.
    /// </summary>
    /// <param name="provider">Source of the bytes.</param>
    /// <param name="raw">Raw array of bytes.</param>
    /// <param name="start">Start index of the segment.</param>
    /// <param name="length">Segment length.</param>
    public ByteSegmentSource(ByteSource2 provider, byte[] raw, int start, int length)
    {
        // Both arguments are checked before any copy is made, so a failed construction leaves no
        // partial state.
        if (provider == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405737764));
        }
        if (raw == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405737112));
        }
        resolver = provider;
        // The segment is copied into a private array, so later changes to the caller's array do
        // not reach this instance; a zero length gives an empty copy.
        extra_kit = new byte[length];
        // Throws if start or length fall outside the raw array.
        Array.Copy(raw, start, extra_kit, 0, length);
    }

    /// <summary>
    /// Returns a copy of the stored bytes.
    /// </summary>
    public byte[] CopyData()
    {
        // Returns a fresh clone each call, so callers cannot alter the stored bytes.
        return (byte[])extra_kit.Clone();
    }

    /// <summary>
    /// Returns the source of the bytes.
    /// </summary>
    public ByteSource2 GetSource()
    {
        return resolver;
    }
}
