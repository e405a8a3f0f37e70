/*
 * Reads a 32-bit word split into bit 0 and a 31-bit upper field, then a 32-bit Handle and a
 * double, sixteen bytes in all.
 */
using System.IO;

internal struct PackedHeader16
{
    private uint bits;
    public uint Handle;
    public double Value;

    public uint GetFlag()
    {
        return bits & 1;
    }

    public void SetFlag(uint a)
    {
        // The 64-bit mask clears bit 0 before the result is narrowed back to uint.
        bits = (uint) ((bits & 18446744073709551614UL) | (a & 1));
    }

    public uint GetValueBits()
    {
        // Example: bits of 7 give value bits 3 and flag 1.
        return (uint) (bits & 18446744073709551614UL) >> 1;
    }

    public void SetValueBits(uint a)
    {
        bits = (uint) ((bits & 1) | ((a << 1) & 18446744073709551614UL));
    }

    public PackedHeader16 Read(BinaryReader a)
    {
        bits = a.ReadUInt32();
        Handle = a.ReadUInt32();
        Value = a.ReadDouble();
        return this;
    }
}
