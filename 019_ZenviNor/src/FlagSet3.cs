/*
 * Packs single-bit and two-bit fields into one 32-bit value read from a stream. Each getter masks
 * its field and shifts it down to start at bit 0. Each setter clears only its field, then writes
 * the low bits of its argument that fit, leaving every other bit as it was.
 */
using System.IO;

internal struct FlagSet3
{
    /// <summary>
    /// Holds every field: bit 0 is Flag0, and bits 20-21, 25-26, 28-29 and 30-31 form two-bit
    /// fields whose getters return 0 to 3.
    /// </summary>
    private uint bits;

    public uint GetFlag0() => this.bits & 1U;

    /// <summary>
    /// The mask -2 is all ones except bit 0, so bit 0 is cleared; the argument is ANDed with 1, so
    /// SetFlag0(3) stores 1 and SetFlag0(2) stores 0.
    /// </summary>
    public void SetFlag0(uint a) => this.bits = (uint)((long)this.bits & -2L | (long)a & 1L);

    public uint GetFlag1() => (this.bits & 2U) >> 1;

    /// <summary>
    /// The argument is shifted before masking, so only its lowest bit reaches bit 1: SetFlag1(2)
    /// gives (2 &lt;&lt; 1) &amp; 2 = 0 and clears the flag.
    /// </summary>
    public void SetFlag1(uint a) => this.bits = (uint)((long)this.bits & -3L | (long)a << 1 & 2L);

    public uint GetFlag2() => (this.bits & 4U) >> 2;

    public void SetFlag2(uint a) => this.bits = (uint)((long)this.bits & -5L | (long)a << 2 & 4L);

    public uint GetFlag3() => (this.bits & 8U) >> 3;

    public void SetFlag3(uint a) => this.bits = (uint)((long)this.bits & -9L | (long)a << 3 & 8L);

    public uint GetFlag4() => (this.bits & 16U) >> 4;

    public void SetFlag4(uint a) => this.bits = (uint)((long)this.bits & -17L | (long)a << 4 & 16L);

    public uint GetFlag5() => (this.bits & 32U) >> 5;

    public void SetFlag5(uint a) => this.bits = (uint)((long)this.bits & -33L | (long)a << 5 & 32L);

    public uint GetFlag6() => (this.bits & 64U) >> 6;

    public void SetFlag6(uint a) => this.bits = (uint)((long)this.bits & -65L | (long)a << 6 & 64L);

    public uint GetFlag7() => (this.bits & 128U) >> 7;

    public void SetFlag7(uint a) => this.bits = (uint)((long)this.bits & -129L | (long)a << 7 & 128L);

    public uint GetFlag8() => (this.bits & 256U) >> 8;

    public void SetFlag8(uint a) => this.bits = (uint)((long)this.bits & -257L | (long)a << 8 & 256L);

    public uint GetFlag9() => (this.bits & 512U) >> 9;

    public void SetFlag9(uint a) => this.bits = (uint)((long)this.bits & -513L | (long)a << 9 & 512L);

    public uint GetFlag10() => (this.bits & 1024U) >> 10;

    public void SetFlag10(uint a) => this.bits = (uint)((long)this.bits & -1025L | (long)a << 10 & 1024L);

    public uint GetFlag11() => (this.bits & 2048U) >> 11;

    public void SetFlag11(uint a) => this.bits = (uint)((long)this.bits & -2049L | (long)a << 11 & 2048L);

    public uint GetFlag12() => (this.bits & 4096U) >> 12;

    public void SetFlag12(uint a) => this.bits = (uint)((long)this.bits & -4097L | (long)a << 12 & 4096L);

    public uint GetFlag13() => (this.bits & 8192U) >> 13;

    public void SetFlag13(uint a) => this.bits = (uint)((long)this.bits & -8193L | (long)a << 13 & 8192L);

    public uint GetFlag14() => (this.bits & 16384U) >> 14;

    public void SetFlag14(uint a) => this.bits = (uint)((long)this.bits & -16385L | (long)a << 14 & 16384L);

    public uint GetFlag15() => (this.bits & 32768U) >> 15;

    public void SetFlag15(uint a) => this.bits = (uint)((long)this.bits & -32769L | (long)a << 15 & 32768L);

    public uint GetFlag16() => (this.bits & 65536U) >> 16;

    public void SetFlag16(uint a) => this.bits = (uint)((long)this.bits & -65537L | (long)a << 16 & 65536L);

    public uint GetFlag17() => (this.bits & 131072U) >> 17;

    public void SetFlag17(uint a) => this.bits = (uint)((long)this.bits & -131073L | (long)a << 17 & 131072L);

    public uint GetFlag18() => (this.bits & 262144U) >> 18;

    public void SetFlag18(uint a) => this.bits = (uint)((long)this.bits & -262145L | (long)a << 18 & 262144L);

    public uint GetFlag19() => (this.bits & 524288U) >> 19;

    public void SetFlag19(uint a) => this.bits = (uint)((long)this.bits & -524289L | (long)a << 19 & 524288L);

    public uint GetFlags20To21() => (this.bits & 3145728U) >> 20;

    /// <summary>
    /// In a two-bit field, values above 3 are cut to their low two bits, e.g. SetFlags20To21(5)
    /// stores 5 &amp; 3 = 1.
    /// </summary>
    public void SetFlags20To21(uint a) => this.bits = (uint)((long)this.bits & -3145729L | (long)a << 20 & 3145728L);

    public uint GetFlag22() => (this.bits & 4194304U) >> 22;

    public void SetFlag22(uint a) => this.bits = (uint)((long)this.bits & -4194305L | (long)a << 22 & 4194304L);

    public uint GetFlag23() => (this.bits & 8388608U) >> 23;

    public void SetFlag23(uint a) => this.bits = (uint)((long)this.bits & -8388609L | (long)a << 23 & 8388608L);

    public uint GetFlag24() => (this.bits & 16777216U) >> 24;

    public void SetFlag24(uint a) => this.bits = (uint)((long)this.bits & -16777217L | (long)a << 24 & 16777216L);

    public uint GetFlags25To26() => (this.bits & 100663296U) >> 25;

    public void SetFlags25To26(uint a) => this.bits = (uint)((long)this.bits & -100663297L | (long)a << 25 & 100663296L);

    public uint GetFlag27() => (this.bits & 134217728U) >> 27;

    public void SetFlag27(uint a) => this.bits = (uint)((long)this.bits & -134217729L | (long)a << 27 & 134217728L);

    public uint GetFlags28To29() => (this.bits & 805306368U) >> 28;

    public void SetFlags28To29(uint a) => this.bits = (uint)((long)this.bits & -805306369L | (long)a << 28 & 805306368L);

    /// <summary>
    /// The uint is widened to long before the AND, so the sign-extended mask keeps only bits 30 and
    /// 31, and the shift yields 0 to 3 with no sign effects.
    /// </summary>
    public uint GetFlags30To31() => (uint)((long)(this.bits & -1073741824L) >> 30);

    /// <summary>
    /// 1073741823 keeps the low 30 bits, and the uint cast drops anything shifted past bit 31, so
    /// SetFlags30To31(7) stores 3.
    /// </summary>
    public void SetFlags30To31(uint a) => this.bits = (uint)((long)this.bits & 1073741823L | (long)a << 30 & -1073741824L);

    /// <summary>
    /// Reads 4 bytes as a little-endian UInt32 and replaces all fields at once. It overwrites this
    /// instance and also returns a copy of the struct.
    /// </summary>
    public FlagSet3 ReadFrom(BinaryReader a)
    {
        this.bits = a.ReadUInt32();
        return this;
    }
}
