/*
 * Reads a 16-byte record made of two 32-bit words and a double, and exposes bit fields of the
 * first word. Bits 0, 1, 6 and 7 are single flags; bits 2-3, 4-5 and 8-9 are two-bit fields; bits
 * 10-31 hold a 22-bit index. Each setter clears its field, then shifts and masks the value into
 * it, dropping bits that do not fit.
 */
using System.IO;

internal struct PackedFlags13
{
    private uint bits;
    private uint extra;
    public double value;

    public uint GetVisibleFlag()
    {
        return bits & 1u;
    }

    public void SetVisibleFlag(uint value)
    {
        bits = (uint)((bits & -2) | (value & 1));
    }

    public uint GetLockedFlag()
    {
        return (bits & 2u) >> 1;
    }

    public void SetLockedFlag(uint value)
    {
        bits = (uint)((bits & -3) | ((value << 1) & 2));
    }

    public uint GetLayerMode()
    {
        return (bits & 0xCu) >> 2;
    }

    public void SetLayerMode(uint value)
    {
        // Example: SetLayerMode(5) stores (5 << 2) & 12 = 4, so GetLayerMode returns 1.
        bits = (uint)((bits & -13) | ((value << 2) & 12));
    }

    public uint GetStyle()
    {
        return (bits & 0x30u) >> 4;
    }

    public void SetStyle(uint value)
    {
        bits = (uint)((bits & -49) | ((value << 4) & 48));
    }

    public uint GetHidden()
    {
        return (bits & 0x40u) >> 6;
    }

    public void SetHidden(uint value)
    {
        bits = (uint)((bits & -65) | ((value << 6) & 64));
    }

    public uint GetSelected()
    {
        return (bits & 0x80u) >> 7;
    }

    public void SetSelected(uint value)
    {
        bits = (uint)((bits & -129) | ((value << 7) & 128));
    }

    public uint GetWeight()
    {
        return (bits & 0x300u) >> 8;
    }

    public void SetWeight(uint value)
    {
        bits = (uint)((bits & -769) | ((value << 8) & 768));
    }

    public uint GetIndex()
    {
        return (uint)(bits & 0xFFFFFFFFFFFFFC00uL) >> 10;
    }

    public void SetIndex(uint value)
    {
        bits = (uint)((bits & 0x3FF) | ((value << 10) & -1024));
    }

    public PackedFlags13 Read(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        extra = reader.ReadUInt32();
        value = reader.ReadDouble();
        return this;
    }
}
