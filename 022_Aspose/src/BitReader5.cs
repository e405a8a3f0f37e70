/// <summary>
/// Reads bits most significant first from a window of a byte list that starts at offset and spans
/// length bytes. Init sets the window and clears the read state, and must run before ReadBit. The
/// getters and setters expose every field so callers can save or restore the reader's state. After
/// a 0xFF byte the next byte gives only its low seven bits, and past the end the reader serves 0xFF
/// bytes instead of throwing.
/// </summary>
internal sealed class BitReader5
{
    private byte currentByte; //BYTE value
    private uint bitsRemaining; //NUMBER of bits in BYTE
    private uint length; //HOLDS stream length
    private uint position;
    private uint offset;
    private System.Collections.Generic.IList<byte> source; //stream data buffer
    private uint tag;

    public BitReader5()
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

    public uint GetBitsRemaining()
    {
        return bitsRemaining;
    }

    public void SetBitsRemaining(uint value)
    {
        bitsRemaining = value;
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

    public System.Collections.Generic.IList<byte> GetSource()
    {
        return source;
    }

    public void SetSource(System.Collections.Generic.IList<byte> value)
    {
        source = value;
    }

    public uint GetTag()
    {
        return tag;
    }

    public void SetTag(uint value)
    {
        tag = value;
    }

    public void Init(System.Collections.Generic.IList<byte> data, uint dataOffset, uint dataLength)
    {
        //Assign passed parameters
        source = data;
        offset = dataOffset;
        length = dataLength;

        //Set default state data
        position = 0;
        currentByte = 0;
        bitsRemaining = 0;
    }

    public uint ReadBit()
    {
        //Read the next bit
        if (bitsRemaining == 0)
        {
            //Move to next BYTE
            bitsRemaining = 8;

            //Read the next BYTE from the byte array
            if (position == length)
            {
                // Past the end a synthetic 0xFF is served, so each later refill yields eight 1
                // bits.
                currentByte = 0xFF;
            }
            else
            {
                // currentByte still holds the previous byte here; after 0xFF, starting at 7 skips
                // the new byte's top bit, so FF then 7F gives fifteen 1 bits.
                if (currentByte == 0xFF)
                    bitsRemaining = 0x7;
                currentByte = source[(int)(offset + position)];
                position++;
            }
        }

        // Decrementing first turns the count into the shift, so a fresh count of 8 reads bit 7.
        bitsRemaining--;
        uint bit = (uint)((currentByte >> (int)bitsRemaining) & 1);

        return bit;
    }
}
