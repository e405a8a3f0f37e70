/*
 * Packs six bit fields into one 32-bit word and reads the header from a binary stream in a fixed
 * order: the word, a length, then three records. Each getter masks and shifts its own field. Each
 * setter clears only that field's bits and masks the new value, so values too wide for the field
 * are cut off.
 */
using System.IO;

internal struct PackedHeader22
{
    private uint bits;

    public uint Length;

    public Record Primary;

    public Record Secondary;

    public Record Tertiary;

    public uint GetLowNibble()
    {
        return (bits & 0xf);
    }

    public void SetLowNibble(uint value)
    {
        // Example: with bits 0xAB and value 0x13, the result is 0xA0 | 3 = 0xA3, and the upper
        // bits of the value are dropped.
        bits = (bits & 0xfffffff0) | (value & 0xf);
    }

    public uint GetHighNibble()
    {
        return ((bits & 0xf0) >> 4);
    }

    public void SetHighNibble(uint value)
    {
        bits = (bits & 0xffffff0f) | (value << 4 & 0xf0);
    }

    public uint GetBit8()
    {
        return ((bits & 0x100) >> 0x8);
    }

    public void SetBit8(uint value)
    {
        bits = (bits & 0xfffffeff) | (value << 0x8 & 0x100);
    }

    public uint GetBits9To12()
    {
        return ((bits & 0x1e00) >> 0x9);
    }

    public void SetBits9To12(uint value)
    {
        bits = (bits & 0xffffe1ff) | (value << 0x9 & 0x1e00);
    }
    public uint GetBit13()
    {
        return ((bits & 0x2000) >> 0xd);
    }

    public void SetBit13(uint value)
    {
        bits = (bits & 0xffffdfff) | (value << 0xd & 0x2000);
    }
    public uint GetBitsFrom14()
    {
        return ((bits & 0xffffc000) >> 0xe);
    }
    public void SetBitsFrom14(uint value)
    {
        // Keeps bits 0 to 13 and stores the low 18 bits of the value above them.
        bits = (bits & 0x3fff) | (value << 0xe & 0xffffc000);
    }

    public PackedHeader22 ReadFrom(BinaryReader stream)
    {
        bits = stream.ReadUInt32();
        Length = stream.ReadUInt32();
        Primary = new Record().ReadFrom(stream);
        Secondary = new Record().ReadFrom(stream);
        Tertiary = new Record().ReadFrom(stream);
        // Returns a copy of this struct after its fields have been filled.
        return this;
    }
}
