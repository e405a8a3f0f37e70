/*
 * Holds six 16-bit words and a flag byte, and writes them as a big-endian block preceded by its
 * padded length. The getters and setters only store values; WriteTo sets the layout.
 */
using SelneNo;

internal sealed class RecordHeader3
{
    private short word1;
    private short word2;
    private short word3;
    private short word4;
    private short word5;
    private short word6;
    private byte flags;
    public RecordHeader3()
    {
    }

    public int GetPaddedSize()
    {
        // Six shorts plus the flag byte make 13 bytes, rounded up to the next multiple of 4, so
        // the result is always 16.
        int size = 13;
        if ((size % 4) != 0)
            size += (4 - (size % 4));
        return size;
    }

    public short GetWord1()
    {
        return word1;
    }

    public void SetWord1(short value)
    {
        word1 = value;
    }

    public short GetWord2()
    {
        return word2;
    }

    public void SetWord2(short value)
    {
        word2 = value;
    }

    public short GetWord3()
    {
        return word3;
    }

    public void SetWord3(short value)
    {
        word3 = value;
    }

    public short GetWord4()
    {
        return word4;
    }

    public void SetWord4(short value)
    {
        word4 = value;
    }

    public short GetWord5()
    {
        return word5;
    }

    public void SetWord5(short value)
    {
        word5 = value;
    }

    public short GetWord6()
    {
        return word6;
    }

    public void SetWord6(short value)
    {
        word6 = value;
    }

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    internal void WriteTo(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetPaddedSize()));
        // Fields are written in the order word1, word3, word4, word5, word2, word6, not in numeric
        // order, so changing this order changes the stored layout.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(word1));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(word3));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(word4));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(word5));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(word2));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(word6));
        // The flag byte and three zero bytes bring the body to the 16 bytes announced by the
        // length field.
        stream.Write(new byte[4]
        {
            flags,
            0,
            0,
            0
        });
    }
}
