/*
 * Packs sixteen flag positions into one ushort, which ReadFrom fills from two stream bytes. Each
 * getter masks its positions and shifts them down, so single bits read 0 or 1, bits 6-7 read 0 to
 * 3 and bits 12-14 read 0 to 7. Each setter clears its own positions and ORs in only the low bits
 * of value, so all other positions keep their state.
 */
using System.IO;

internal struct BitFlags16
{
    private ushort bits;

    public ushort GetBit0()
    {
        return (ushort)(this.bits & 1);
    }

    public void SetBit0(ushort value)
    {
        // -2 is ~1 as an int, so only bit 0 is cleared; value 3 stores 1, since just its low bit
        // is kept.
        this.bits = (ushort)((int)this.bits & -2 | (int)value & 1);
    }

    public ushort GetBit1()
    {
        return (ushort)((ushort)(this.bits & 2) >> 1);
    }

    public void SetBit1(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -3 | ((int)value << 1 & 2));
    }

    public ushort GetBit2()
    {
        return (ushort)((ushort)(this.bits & 4) >> 2);
    }

    public void SetBit2(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -5 | ((int)value << 2 & 4));
    }

    public ushort GetBit3()
    {
        return (ushort)((ushort)(this.bits & 8) >> 3);
    }

    public void SetBit3(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -9 | ((int)value << 3 & 8));
    }

    public ushort GetBit4()
    {
        return (ushort)((ushort)(this.bits & 16) >> 4);
    }

    public void SetBit4(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -17 | ((int)value << 4 & 16));
    }

    public ushort GetBit5()
    {
        return (ushort)((ushort)(this.bits & 32) >> 5);
    }

    public void SetBit5(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -33 | ((int)value << 5 & 32));
    }

    public ushort GetBits6To7()
    {
        return (ushort)((ushort)(this.bits & 192) >> 6);
    }

    public void SetBits6To7(ushort value)
    {
        // -193 is ~192; value 5 (101b) shifts to 320, and masking with 192 keeps 64, so the field
        // then reads back 1.
        this.bits = (ushort)((int)this.bits & -193 | ((int)value << 6 & 192));
    }

    public ushort GetBit8()
    {
        return (ushort)((ushort)(this.bits & 256) >> 8);
    }

    public void SetBit8(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -257 | ((int)value << 8 & 256));
    }

    public ushort GetBit9()
    {
        return (ushort)((ushort)(this.bits & 512) >> 9);
    }

    public void SetBit9(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -513 | ((int)value << 9 & 512));
    }

    public ushort GetBit10()
    {
        return (ushort)((ushort)(this.bits & 1024) >> 10);
    }

    public void SetBit10(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -1025 | ((int)value << 10 & 1024));
    }

    public ushort GetBit11()
    {
        return (ushort)((ushort)(this.bits & 2048) >> 11);
    }

    public void SetBit11(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -2049 | ((int)value << 11 & 2048));
    }

    public ushort GetBits12To14()
    {
        return (ushort)((ushort)(this.bits & 28672) >> 12);
    }

    public void SetBits12To14(ushort value)
    {
        // 28672 is 0x7000, a three-bit field; value 9 (1001b) stores 1, because its fourth bit
        // falls outside the mask.
        this.bits = (ushort)((int)this.bits & -28673 | ((int)value << 12 & 28672));
    }

    public ushort GetBit15()
    {
        return (ushort)((ushort)(this.bits & 32768) >> 15);
    }

    public void SetBit15(ushort value)
    {
        this.bits = (ushort)((int)this.bits & -32769 | ((int)value << 15 & 32768));
    }

    public BitFlags16 ReadFrom(BinaryReader reader)
    {
        // Replaces every position at once; since this is a struct, the returned value is a copy of
        // the updated instance.
        this.bits = reader.ReadUInt16();
        return this;
    }
}
