/// <summary>
/// Reads single bits from a byte buffer, most significant first. After any 0xFF byte it takes only
/// the low seven bits of the next byte, skipping that byte's top bit. IsMarkerAhead reports whether
/// meaningful bits remain. Reset and Refill clear the bit position so the next read fetches a fresh
/// byte.
/// </summary>
internal sealed class EntropyBitReader
{
    internal GrowableByteBuffer source;
    internal int currentByte;
    internal int bitIndex = -1;

    public EntropyBitReader(GrowableByteBuffer buffer)
    {
        source = buffer;
    }

    public int ReadBit()
    {
        if (bitIndex < 0)
        {
            if ((currentByte & 255) != 255)
            {
                currentByte = source.TryReadByte();
                bitIndex = 7;
            }
            else
            {
                currentByte = source.TryReadByte();
                bitIndex = 6;
            }
        }
        // When TryReadByte has returned -1, every shift of -1 yields 1, so reads past the end
        // return ones.
        return currentByte >> bitIndex-- & 1;
    }

    public bool IsMarkerAhead()
    {
        if (bitIndex < 0 && (currentByte & 255) == 255)
        {
            currentByte = source.TryReadByte();
            bitIndex = 6;
        }
        if (bitIndex >= 0 && (currentByte & (1 << bitIndex + 1) - 1) != 85 >> 7 - bitIndex)
        {
            return true;
        }
        if (currentByte != -1)
        {
            if (currentByte == 255 && bitIndex == 0)
            {
                if ((source.TryReadByte() & 255) >= 128)
                {
                    return true;
                }
            }
            else if (source.TryReadByte() != -1)
            {
                return true;
            }
        }
        return false;
    }

    internal void Reset()
    {
        currentByte = 0;
        bitIndex = -1;
    }

    internal void Refill(byte[] data, int offset, int length)
    {
        source.Reset(data, offset, length);
        currentByte = 0;
        bitIndex = -1;
    }
}
