/*
 * Packs eight one-bit flags into bits 0 to 7 and one byte into bits 8 to 15 of one ushort. Each
 * getter masks and shifts its bits down; each setter clears its own bits, masks the shifted value
 * into them and keeps every other bit.
 */
using System.IO;

internal struct PackedFlags15
{
    private ushort bits;

    public ushort GetFlag0()
    {
        return (ushort)(bits & 1);
    }

    public void SetFlag0(ushort value)
    {
        // bits & -2 clears bit 0 and value & 1 keeps only the input's low bit, so SetFlag0(3)
        // stores 1.
        bits = (ushort)((bits & -2) | ((uint)value & 1u));
    }

    public ushort GetFlag1()
    {
        return (ushort)((bits & 2) >> 1);
    }

    public void SetFlag1(ushort value)
    {
        // Same pattern one bit up: SetFlag1(1) adds (1 << 1) & 2 = 2, while SetFlag1(2) stores 0
        // because its shifted bit falls outside the mask.
        bits = (ushort)((bits & -3) | (((uint)value << 1) & 2u));
    }

    public ushort GetFlag2()
    {
        return (ushort)((bits & 4) >> 2);
    }

    public void SetFlag2(ushort value)
    {
        bits = (ushort)((bits & -5) | (((uint)value << 2) & 4u));
    }

    public ushort GetFlag3()
    {
        return (ushort)((bits & 8) >> 3);
    }

    public void SetFlag3(ushort value)
    {
        bits = (ushort)((bits & -9) | (((uint)value << 3) & 8u));
    }

    public ushort GetFlag4()
    {
        return (ushort)((bits & 0x10) >> 4);
    }

    public void SetFlag4(ushort value)
    {
        bits = (ushort)((bits & -17) | (((uint)value << 4) & 0x10u));
    }

    public ushort GetFlag5()
    {
        return (ushort)((bits & 0x20) >> 5);
    }

    public void SetFlag5(ushort value)
    {
        bits = (ushort)((bits & -33) | (((uint)value << 5) & 0x20u));
    }

    public ushort GetFlag6()
    {
        return (ushort)((bits & 0x40) >> 6);
    }

    public void SetFlag6(ushort value)
    {
        bits = (ushort)((bits & -65) | (((uint)value << 6) & 0x40u));
    }

    public ushort GetFlag7()
    {
        return (ushort)((bits & 0x80) >> 7);
    }

    public void SetFlag7(ushort value)
    {
        bits = (ushort)((bits & -129) | (((uint)value << 7) & 0x80u));
    }

    public ushort GetHighByte()
    {
        return (ushort)((bits & 0xFF00) >> 8);
    }

    public void SetHighByte(ushort value)
    {
        // Only the low eight bits of value survive: SetHighByte(0x1FF) stores 0xFF and the flag
        // bits stay unchanged.
        bits = (ushort)((bits & -65281) | (((uint)value << 8) & 0xFF00u));
    }

    /// <summary>
    /// Overwrites all flags and the high byte at once; the returned copy is the only result when
    /// called on a temporary.
    /// </summary>
    public PackedFlags15 ReadFrom(BinaryReader reader)
    {
        bits = reader.ReadUInt16();
        return this;
    }
}
