using System;

/// <summary>
/// Supplies byte blocks built from an incrementing counter.
/// </summary>
internal sealed class CounterGenerator : IByteSource
{
    public CounterGenerator(int offset, int size)
    {
        // Zero is rejected as well as negatives, for both offset and size.
        if (offset <= 0)
        {
            throw new ArgumentException("Value must be positive.", "offset");
        }
        if (size <= 0)
        {
            throw new ArgumentException("Value must be positive.", "size");
        }
        mOffset = offset;
        mSize = size;
    }

    /// <summary>
    /// Increments the counter and returns its new value as bytes.
    /// </summary>
    public byte[] GetBytes()
    {
        lock (this)
        {
            // The lock makes the read and increment one step, so concurrent callers never get the
            // same value. The first call returns 1.
            uint value = mCounter + 1u;
            mCounter = value;
            return ByteWordConverter.ToBytes(value);
        }
    }

    public int GetOffset()
    {
        return mOffset;
    }

    public int GetSize()
    {
        return mSize;
    }

    private readonly int mOffset;
    private readonly int mSize;
    private uint mCounter;
}
