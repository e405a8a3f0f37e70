/*
 * Holds a 32-bit word as ten single-bit flags, a four-bit and a two-bit group, three more flags
 * and a 13-bit upper field. Getters mask and shift each field down to bit 0. Setters clear the
 * field, then merge the shifted value under the same mask, which truncates it to the field's width
 * and leaves other bits untouched. Flag 9, flags 16-18 and the upper field sit at the same bits as
 * in DrawFlags.
 */
using System.IO;

/// <summary>
/// Packed 32-bit flag word: single flags 0-9, groups 10-13 and 14-15, single flags 16-18 and the bits from 19 up.
/// </summary>
internal struct MaterialFlags
{
    private uint bits;

    public uint GetFlag0()
    {
        return bits & 0x1u;
    }

    public void SetFlag0(uint value)
    {
        // Bit 0 needs no shift; SetFlag0(2) stores 0 because only the lowest bit of the value
        // survives the mask.
        bits = (bits & ~0x1u) | (value & 0x1u);
    }

    public uint GetFlag1()
    {
        return (bits & 0x2u) >> 1;
    }

    public void SetFlag1(uint value)
    {
        bits = (bits & ~0x2u) | ((value << 1) & 0x2u);
    }

    public uint GetFlag2()
    {
        return (bits & 0x4u) >> 2;
    }

    public void SetFlag2(uint value)
    {
        bits = (bits & ~0x4u) | ((value << 2) & 0x4u);
    }

    public uint GetFlag3()
    {
        return (bits & 0x8u) >> 3;
    }

    public void SetFlag3(uint value)
    {
        bits = (bits & ~0x8u) | ((value << 3) & 0x8u);
    }

    public uint GetFlag4()
    {
        return (bits & 0x10u) >> 4;
    }

    public void SetFlag4(uint value)
    {
        bits = (bits & ~0x10u) | ((value << 4) & 0x10u);
    }

    public uint GetFlag5()
    {
        return (bits & 0x20u) >> 5;
    }

    public void SetFlag5(uint value)
    {
        bits = (bits & ~0x20u) | ((value << 5) & 0x20u);
    }

    public uint GetFlag6()
    {
        return (bits & 0x40u) >> 6;
    }

    public void SetFlag6(uint value)
    {
        bits = (bits & ~0x40u) | ((value << 6) & 0x40u);
    }

    public uint GetFlag7()
    {
        return (bits & 0x80u) >> 7;
    }

    public void SetFlag7(uint value)
    {
        bits = (bits & ~0x80u) | ((value << 7) & 0x80u);
    }

    public uint GetFlag8()
    {
        return (bits & 0x100u) >> 8;
    }

    public void SetFlag8(uint value)
    {
        bits = (bits & ~0x100u) | ((value << 8) & 0x100u);
    }

    public uint GetFlag9()
    {
        return (bits & 0x200u) >> 9;
    }

    public void SetFlag9(uint value)
    {
        bits = (bits & ~0x200u) | ((value << 9) & 0x200u);
    }

    public uint GetGroup10To13()
    {
        return (bits & 0x3C00u) >> 10;
    }

    public void SetGroup10To13(uint value)
    {
        // Four bits: SetGroup10To13(19) gives 19 << 10 = 0x4C00, masked to 0x0C00, so the group
        // reads back as 3.
        bits = (bits & ~0x3C00u) | ((value << 10) & 0x3C00u);
    }

    public uint GetGroup14To15()
    {
        return (bits & 0xC000u) >> 14;
    }

    public void SetGroup14To15(uint value)
    {
        // Two bits, so values 0-3 round-trip and larger ones keep only their low two bits.
        bits = (bits & ~0xC000u) | ((value << 14) & 0xC000u);
    }

    public uint GetFlag16()
    {
        return (bits & 0x10000u) >> 16;
    }

    public void SetFlag16(uint value)
    {
        bits = (bits & ~0x10000u) | ((value << 16) & 0x10000u);
    }

    public uint GetFlag17()
    {
        return (bits & 0x20000u) >> 17;
    }

    public void SetFlag17(uint value)
    {
        bits = (bits & ~0x20000u) | ((value << 17) & 0x20000u);
    }

    public uint GetFlag18()
    {
        return (bits & 0x40000u) >> 18;
    }

    public void SetFlag18(uint value)
    {
        bits = (bits & ~0x40000u) | ((value << 18) & 0x40000u);
    }

    public uint GetHighBits()
    {
        return (bits & 0xFFF80000u) >> 19;
    }

    public void SetHighBits(uint value)
    {
        // Keeps bits 0-18 intact and writes the low 13 bits of the value above them.
        bits = (bits & 0x7FFFFu) | ((value << 19) & 0xFFF80000u);
    }

    public MaterialFlags Read(BinaryReader reader)
    {
        // Reads four bytes from the stream into the whole word, replacing every field, and returns
        // a copy of the struct.
        bits = reader.ReadUInt32();
        return this;
    }
}
