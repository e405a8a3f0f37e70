/// <summary>
/// Reads single bits, most significant first, from a byte window set by Reset, which must be called
/// before ReadBit so the buffer, offset and length are in place. ReadBit loads buffer[offset +
/// position] once the eight bits of the current byte are spent. Past length it supplies 255, so
/// every later bit reads as 1. After a byte equal to 255, the next loaded byte yields only its
/// seven low bits. The other accessors expose the fields directly, and marker is only stored.
/// </summary>
internal sealed class BitReader2
{
    private byte currentByte;
    private uint bitIndex;
    private uint length;
    private uint position;
    private uint offset;
    private uint marker;
    private byte[] buffer;

    public BitReader2()
    {
    }

    public byte GetCurrentByte()
    {
        return currentByte;
    }

    public void SetCurrentByte(byte value)
    {
        currentByte = value;
    }

    public uint GetBitIndex()
    {
        return bitIndex;
    }

    public void SetBitIndex(uint value)
    {
        bitIndex = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public uint GetPosition()
    {
        return position;
    }

    public void SetPosition(uint value)
    {
        position = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public uint GetMarker()
    {
        return marker;
    }

    public void SetMarker(uint value)
    {
        marker = value;
    }

    public void Reset(byte[] data, uint dataOffset, uint dataLength)
    {
        SetBuffer(data);
        offset = dataOffset;
        length = dataLength;
        position = 0u;
        currentByte = 0;
        bitIndex = 0u;
    }

    public uint ReadBit()
    {
        if (bitIndex == 0u)
        {
            bitIndex = 8u;
            if (position == length)
            {
                currentByte = 255;
            }
            else
            {
                if (currentByte == 255)
                {
                    bitIndex = 7u;
                }

                currentByte = GetBuffer()[(int)(offset + position)];
                position++;
            }
        }

        bitIndex--;
        return (uint)(currentByte >> (int)bitIndex & 1);
    }
}
