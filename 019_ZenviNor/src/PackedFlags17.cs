/*
 * Packs bit 0, bit 1 and a 30-bit upper field into one uint, read as four bytes from a stream.
 */
using System.IO;

internal struct PackedFlags17
{
    private uint bits;

    public uint GetBit0()
    {
        return bits & 1u;
    }

    public void SetBit0(uint num)
    {
        // The mask -2 clears only bit 0, and num & 1 keeps only the low bit of the new value.
        bits = (uint)((bits & -2) | (int)(num & 1));
    }

    public uint GetBit1()
    {
        return (bits & 2u) >> 1;
    }

    public void SetBit1(uint num)
    {
        bits = (uint)((bits & -3) | (int)((num << 1) & 2));
    }

    public uint GetUpperBits()
    {
        // For bits = 0b1101 this gives 0b11, which is 3.
        return (uint)(bits & -4) >> 2;
    }

    public void SetUpperBits(uint num)
    {
        // Shifting num left by 2 drops its top two bits, so only 30 bits fit.
        bits = (uint)((bits & 3) | (int)((num << 2) & -4));
    }

    /// <summary>
    /// A struct method: it fills this copy and returns it, so a caller must store the result.
    /// </summary>
    public PackedFlags17 ReadFrom(BinaryReader binaryReader)
    {
        bits = binaryReader.ReadUInt32();
        return this;
    }
}
