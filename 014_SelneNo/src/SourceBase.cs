/// <summary>
/// A byte stream that reads through its base one byte at a time and can report read-ahead from a
/// length limit that the subclass supplies.
/// </summary>
internal abstract class SourceBase : ByteArrayStream2
{
    /// <summary>
    /// Gets the number of bytes available.
    /// </summary>
    protected abstract int GetLengthLimit();

    protected SourceBase()
    {
    }

    /// <summary>
    /// Succeeds if the base already can read ahead, or if the subclass limit covers the requested
    /// byte count.
    /// </summary>
    public override bool CanReadAhead(int bytesCount)
    {
        if (base.CanReadAhead(bytesCount))
            return true;
        return GetLengthLimit() >= bytesCount;
    }
    public override int Read(byte[] buffer, int offset, int count)
    {
        for (int i = offset; i < offset + count; i++)
        {
            int b = base.ReadByte();
            // A negative byte ends the read early and returns the number of bytes copied so far.
            // For example, with offset 2 and count 5, a stream that ends after 3 bytes returns 3.
            if (b < 0)
                return i - offset;
            buffer[i] = (byte)b;
        }
        return count;
    }
}
