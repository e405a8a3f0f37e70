/*
 * Reads one 32-bit word and exposes it as four fields: bit 0, bits 1-2, bits 3-4 and bits 5-31.
 * Each setter clears its field and masks the shifted value to the field's width, so values that
 * are too large lose their high bits.
 */
using System.IO;

internal struct SmallPackedFlags
{
    private uint bits;

    public uint GetModeA()
    {
        return bits & 1u;
    }

    public void SetModeA(uint value)
    {
        bits = (uint)((bits & -2) | (value & 1));
    }

    public uint GetModeB()
    {
        return (bits & 6u) >> 1;
    }

    public void SetModeB(uint value)
    {
        bits = (uint)((bits & -7) | ((value << 1) & 6));
    }

    public uint GetModeC()
    {
        return (bits & 0x18u) >> 3;
    }

    public void SetModeC(uint value)
    {
        bits = (uint)((bits & -25) | ((value << 3) & 24));
    }

    public uint GetModeD()
    {
        return (uint)(bits & 0xFFFFFFFFFFFFFFE0uL) >> 5;
    }

    public void SetModeD(uint value)
    {
        bits = (uint)((bits & 0x1F) | ((value << 5) & -32));
    }

    public SmallPackedFlags Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}
