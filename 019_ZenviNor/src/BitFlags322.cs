/// <summary>
/// Packs twenty-eight one-bit flags and two two-bit fields (bits 7-8 and 16-17) into one 32-bit
/// word. Each getter masks out its field and shifts it down to bit 0. Each setter clears only its
/// own field and ORs in the shifted, masked value, so the other fields are preserved. ReadFrom
/// replaces the whole word at once from a binary stream.
/// </summary>
internal struct BitFlags322
{
    /// <summary>
    /// This word is the only storage: every accessor reads or rewrites a slice of it, and a default
    /// instance has every field at 0.
    /// </summary>
    private uint bits;

    public uint GetBit0()
    {
        return this.bits & 1u;
    }

    public void SetBit0(uint value)
    {
        // The clearing constant is 64-bit with every bit set except bit 0. The & promotes to ulong
        // and the cast back to uint keeps the low 32 bits, so only bit 0 is cleared. Only the
        // lowest bit of value is used, so SetBit0(2) stores 0.
        this.bits = (uint)(this.bits & (18446744073709551614u) | value & 1u);
    }

    public uint GetBit1()
    {
        return (this.bits & 2u) >> 1;
    }

    public void SetBit1(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551613u) | (value << 1) & 2u);
    }

    public uint GetBit2()
    {
        return (this.bits & 4u) >> 2;
    }

    public void SetBit2(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551611u) | (value << 2) & 4u);
    }

    public uint GetBit3()
    {
        return (this.bits & 8u) >> 3;
    }

    public void SetBit3(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551607u) | (value << 3) & 8u);
    }

    public uint GetBit4()
    {
        return (this.bits & 16u) >> 4;
    }

    public void SetBit4(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551599u) | (value << 4) & 16u);
    }

    public uint GetBit5()
    {
        return (this.bits & 32u) >> 5;
    }

    public void SetBit5(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551583u) | (value << 5) & 32u);
    }

    public uint GetBit6()
    {
        return (this.bits & 64u) >> 6;
    }

    public void SetBit6(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551551u) | (value << 6) & 64u);
    }

    public uint GetBits7To8()
    {
        // Two-bit field: 384 is 0x180, covering bits 7 and 8, so the result is in 0..3.
        return (this.bits & 384u) >> 7;
    }

    public void SetBits7To8(uint value)
    {
        // Bits of value wider than the field are dropped: SetBits7To8(5) shifts to 640, masks to
        // 128 and stores field value 1.
        this.bits = (uint)(this.bits & (18446744073709551231u) | (value << 7) & 384u);
    }

    public uint GetBit9()
    {
        return (this.bits & 512u) >> 9;
    }

    public void SetBit9(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709551103u) | (value << 9) & 512u);
    }

    public uint GetBit10()
    {
        return (this.bits & 1024u) >> 10;
    }

    public void SetBit10(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709550591u) | (value << 10) & 1024u);
    }

    public uint GetBit11()
    {
        return (this.bits & 2048u) >> 11;
    }

    public void SetBit11(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709549567u) | (value << 11) & 2048u);
    }

    public uint GetBit12()
    {
        return (this.bits & 4096u) >> 12;
    }

    public void SetBit12(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709547519u) | (value << 12) & 4096u);
    }

    public uint GetBit13()
    {
        return (this.bits & 8192u) >> 13;
    }

    public void SetBit13(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709543423u) | (value << 13) & 8192u);
    }

    public uint GetBit14()
    {
        return (this.bits & 16384u) >> 14;
    }

    public void SetBit14(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709535231u) | (value << 14) & 16384u);
    }

    public uint GetBit15()
    {
        return (this.bits & 32768u) >> 15;
    }

    public void SetBit15(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709518847u) | (value << 15) & 32768u);
    }

    public uint GetBits16To17()
    {
        // Second two-bit field: 196608 is 0x30000, covering bits 16 and 17, and the result is in
        // 0..3.
        return (this.bits & 196608u) >> 16;
    }

    public void SetBits16To17(uint value)
    {
        // As with the other setters, only value & 3 lands in the field and every other bit is left
        // as it was.
        this.bits = (uint)(this.bits & (18446744073709355007u) | (value << 16) & 196608u);
    }

    public uint GetBit18()
    {
        return (this.bits & 262144u) >> 18;
    }

    public void SetBit18(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709289471u) | (value << 18) & 262144u);
    }

    public uint GetBit19()
    {
        return (this.bits & 524288u) >> 19;
    }

    public void SetBit19(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073709027327u) | (value << 19) & 524288u);
    }

    public uint GetBit20()
    {
        return (this.bits & 1048576u) >> 20;
    }

    public void SetBit20(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073708503039u) | (value << 20) & 1048576u);
    }

    public uint GetBit21()
    {
        return (this.bits & 2097152u) >> 21;
    }

    public void SetBit21(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073707454463u) | (value << 21) & 2097152u);
    }

    public uint GetBit22()
    {
        return (this.bits & 4194304u) >> 22;
    }

    public void SetBit22(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073705357311u) | (value << 22) & 4194304u);
    }

    public uint GetBit23()
    {
        return (this.bits & 8388608u) >> 23;
    }

    public void SetBit23(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073701163007u) | (value << 23) & 8388608u);
    }

    public uint GetBit24()
    {
        return (this.bits & 16777216u) >> 24;
    }

    public void SetBit24(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073692774399u) | (value << 24) & 16777216u);
    }

    public uint GetBit25()
    {
        return (this.bits & 33554432u) >> 25;
    }

    public void SetBit25(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073675997183u) | (value << 25) & 33554432u);
    }

    public uint GetBit26()
    {
        return (this.bits & 67108864u) >> 26;
    }

    public void SetBit26(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073642442751u) | (value << 26) & 67108864u);
    }

    public uint GetBit27()
    {
        return (this.bits & 134217728u) >> 27;
    }

    public void SetBit27(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073575333887u) | (value << 27) & 134217728u);
    }

    public uint GetBit28()
    {
        return (this.bits & 268435456u) >> 28;
    }

    public void SetBit28(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073441116159u) | (value << 28) & 268435456u);
    }

    public uint GetBit29()
    {
        return (this.bits & 536870912u) >> 29;
    }

    public void SetBit29(uint value)
    {
        this.bits = (uint)(this.bits & (18446744073172680703u) | (value << 29) & 536870912u);
    }

    public uint GetBit30()
    {
        return (this.bits & 1073741824u) >> 30;
    }

    public void SetBit30(uint value)
    {
        this.bits = (uint)(this.bits & (18446744072635809791u) | (value << 30) & 1073741824u);
    }

    public uint GetBit31()
    {
        // The 64-bit mask has 0x80000000 as its low half, so after the shift the result is 0 or 1.
        return (uint)((this.bits & 18446744071562067968u) >> 31);
    }

    public void SetBit31(uint value)
    {
        // 2147483647 keeps bits 0..30, and only the lowest bit of value ends up in bit 31 once the
        // cast drops the mask's upper half.
        this.bits = (uint)(this.bits & 2147483647u | (value << 31) & 18446744071562067968u);
    }

    /// <summary>
    /// Overwrites every field with the next four bytes, which BinaryReader reads little-endian, and
    /// advances the stream by four.
    /// </summary>
    public BitFlags322 ReadFrom(System.IO.BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        // The struct is returned by value, so the caller gets a copy holding the word just read,
        // which allows chaining such as new BitFlags322().ReadFrom(reader).
        return this;
    }
}
