/*
 * Packs flags into one uint: bits 0-13 and bit 16 are single flags, bits 14-15 form a two-bit
 * field and bits 17-31 a fifteen-bit field. Getters mask their positions and shift them down to
 * the low end. Setters clear their positions, then OR in value shifted and masked, so oversized
 * values are cut silently instead of spilling into neighbouring flags. ReadFrom replaces all 32
 * bits from four stream bytes.
 */
using System.IO;

internal struct BitFlags324
{
    private uint bits;

    public uint GetBit0()
    {
        return this.bits & 1U;
    }

    public void SetBit0(uint value)
    {
        // value & 1U keeps only its low bit, so value 2 clears bit 0.
        this.bits = this.bits & ~1U | value & 1U;
    }

    public uint GetBit1()
    {
        return (this.bits & 2U) >> 1;
    }

    public void SetBit1(uint value)
    {
        this.bits = this.bits & ~2U | value << 1 & 2U;
    }

    public uint GetBit2()
    {
        return (this.bits & 4U) >> 2;
    }

    public void SetBit2(uint value)
    {
        this.bits = this.bits & ~4U | value << 2 & 4U;
    }

    public uint GetBit3()
    {
        return (this.bits & 8U) >> 3;
    }

    public void SetBit3(uint value)
    {
        this.bits = this.bits & ~8U | value << 3 & 8U;
    }

    public uint GetBit4()
    {
        return (this.bits & 16U) >> 4;
    }

    public void SetBit4(uint value)
    {
        this.bits = this.bits & ~16U | value << 4 & 16U;
    }

    public uint GetBit5()
    {
        return (this.bits & 32U) >> 5;
    }

    public void SetBit5(uint value)
    {
        this.bits = this.bits & ~32U | value << 5 & 32U;
    }

    public uint GetBit6()
    {
        return (this.bits & 64U) >> 6;
    }

    public void SetBit6(uint value)
    {
        this.bits = this.bits & ~64U | value << 6 & 64U;
    }

    public uint GetBit7()
    {
        return (this.bits & 128U) >> 7;
    }

    public void SetBit7(uint value)
    {
        this.bits = this.bits & ~128U | value << 7 & 128U;
    }

    public uint GetBit8()
    {
        return (this.bits & 256U) >> 8;
    }

    public void SetBit8(uint value)
    {
        this.bits = this.bits & ~256U | value << 8 & 256U;
    }

    public uint GetBit9()
    {
        return (this.bits & 512U) >> 9;
    }

    public void SetBit9(uint value)
    {
        this.bits = this.bits & ~512U | value << 9 & 512U;
    }

    public uint GetBit10()
    {
        return (this.bits & 1024U) >> 10;
    }

    public void SetBit10(uint value)
    {
        this.bits = this.bits & ~1024U | value << 10 & 1024U;
    }

    public uint GetBit11()
    {
        return (this.bits & 2048U) >> 11;
    }

    public void SetBit11(uint value)
    {
        this.bits = this.bits & ~2048U | value << 11 & 2048U;
    }

    public uint GetBit12()
    {
        return (this.bits & 4096U) >> 12;
    }

    public void SetBit12(uint value)
    {
        this.bits = this.bits & ~4096U | value << 12 & 4096U;
    }

    public uint GetBit13()
    {
        return (this.bits & 8192U) >> 13;
    }

    public void SetBit13(uint value)
    {
        this.bits = this.bits & ~8192U | value << 13 & 8192U;
    }

    public uint GetBits14To15()
    {
        return (this.bits & 49152U) >> 14;
    }

    public void SetBits14To15(uint value)
    {
        // Only the two low bits of value count; value 6 (110b) stores 2.
        this.bits = this.bits & ~49152U | value << 14 & 49152U;
    }

    public uint GetBit16()
    {
        return (this.bits & 65536U) >> 16;
    }

    public void SetBit16(uint value)
    {
        this.bits = this.bits & ~65536U | value << 16 & 65536U;
    }

    public uint GetBits17To31()
    {
        // The result ranges from 0 to 32767, since fifteen bits remain after the shift.
        return (this.bits & 0xFFFE0000U) >> 17;
    }

    public void SetBits17To31(uint value)
    {
        // 0x1FFFF keeps bits 0-16; value 0x8001 shifts its top bit out of the uint, so the field
        // then reads 1.
        this.bits = this.bits & 0x1FFFFU | value << 17 & 0xFFFE0000U;
    }

    public BitFlags324 ReadFrom(BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        // Returns a copy of the struct after its bits have been replaced.
        return this;
    }
}
