/*
 * Packs flags read from a binary stream into three 32-bit words and exposes them through get/set
 * pairs: single bits in most positions, one 6-bit field in the low word and one 3-bit field in the
 * mid word. ReadFrom fills the words from a BinaryReader in the order low, mid, high. The getters
 * then decode by masking and shifting right. The low and mid setters clear their target bits with
 * an inverted mask and OR in the shifted, masked value, so neighbouring bits keep their state.
 */
using System.IO;

/// <summary>
/// Holds 96 bits of state as three uint words with value-type copy semantics. A setter called on a
/// copy, such as a struct returned from a property or held in a readonly field, changes only that
/// copy.
/// </summary>
internal struct FlagSet4
{
    /// <summary>
    /// Bits 0 to 22 and 29 to 31 are single flags, and bits 23 to 28 form one 6-bit field. This
    /// word takes the first four bytes consumed by ReadFrom.
    /// </summary>
    private uint lowFlags;
    /// <summary>
    /// Bits 0 to 26, 30 and 31 are single flags, and bits 27 to 29 form one 3-bit field. This word
    /// takes the second four bytes consumed by ReadFrom.
    /// </summary>
    private uint midFlags;
    /// <summary>
    /// Filled from the third four bytes consumed by ReadFrom.
    /// </summary>
    private uint highFlags;
    /// <summary>
    /// Single-bit getters return 0 or 1: the word is masked to the one bit and, for bits above 0,
    /// shifted down, so the result is never larger than 1.
    /// </summary>
    public uint GetLowBit0()
    {
        return (uint)this.lowFlags & 1;
    }
    /// <summary>
    /// Only the lowest bit of value counts: SetLowBit0(2) stores 0 because 2 &amp; 1 is 0, while
    /// SetLowBit0(3) stores 1.
    /// </summary>
    public void SetLowBit0(uint value)
    {
        // 18446744073709551614UL is ulong.MaxValue minus 1, so every bit is set except bit 0. The
        // uint field widens to ulong for the AND, and the outer cast keeps the low 32 bits. The
        // result is the old word with bit 0 cleared before the new bit is ORed in.
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551614UL) | (value & 1));
    }
    public uint GetLowBit1()
    {
        // Example: with lowFlags = 6 (binary 110), 6 & 2 is 2, and shifting right by 1 gives 1.
        return ((uint)this.lowFlags & 2) >> 1;
    }
    public void SetLowBit1(uint value)
    {
        // The value is shifted into bit 1 before masking with 2, so SetLowBit1(2) shifts to 4,
        // masks to 0 and clears the bit. Callers pass 0 or 1 in the lowest bit, not a value
        // already moved to the bit's position.
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551613UL) | ((value << 1) & 2));
    }
    public uint GetLowBit2()
    {
        return ((uint)this.lowFlags & 4) >> 2;
    }
    public void SetLowBit2(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551611UL) | ((value << 2) & 4));
    }
    public uint GetLowBit3()
    {
        return ((uint)this.lowFlags & 8) >> 3;
    }
    public void SetLowBit3(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551607UL) | ((value << 3) & 8));
    }
    public uint GetLowBit4()
    {
        return ((uint)this.lowFlags & 16) >> 4;
    }
    public void SetLowBit4(uint value)
    {
        // Each clear mask in this series equals ulong.MaxValue minus the bit's value. Here
        // 18446744073709551615 minus 16 gives 18446744073709551599, which leaves bit 4 as the only
        // zero in the low 32 bits.
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551599UL) | ((value << 4) & 16));
    }
    public uint GetLowBit5()
    {
        return ((uint)this.lowFlags & 32) >> 5;
    }
    public void SetLowBit5(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551583UL) | ((value << 5) & 32));
    }
    public uint GetLowBit6()
    {
        return ((uint)this.lowFlags & 64) >> 6;
    }
    public void SetLowBit6(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551551UL) | ((value << 6) & 64));
    }
    public uint GetLowBit7()
    {
        return ((uint)this.lowFlags & 128U) >> 7;
    }
    public void SetLowBit7(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551487UL) | ((value << 7) & 128));
    }
    public uint GetLowBit8()
    {
        return ((uint)this.lowFlags & 256U) >> 8;
    }
    public void SetLowBit8(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551359UL) | ((value << 8) & 256));
    }
    public uint GetLowBit9()
    {
        return ((uint)this.lowFlags & 512U) >> 9;
    }
    public void SetLowBit9(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709551103UL) | ((value << 9) & 512));
    }
    public uint GetLowBit10()
    {
        return ((uint)this.lowFlags & 1024U) >> 10;
    }
    public void SetLowBit10(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709550591UL) | ((value << 10) & 1024));
    }
    public uint GetLowBit11()
    {
        return ((uint)this.lowFlags & 2048U) >> 11;
    }
    public void SetLowBit11(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709549567UL) | ((value << 11) & 2048));
    }
    public uint GetLowBit12()
    {
        return ((uint)this.lowFlags & 4096U) >> 12;
    }
    public void SetLowBit12(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709547519UL) | ((value << 12) & 4096));
    }
    public uint GetLowBit13()
    {
        return ((uint)this.lowFlags & 8192U) >> 13;
    }
    public void SetLowBit13(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709543423UL) | ((value << 13) & 8192));
    }
    public uint GetLowBit14()
    {
        return ((uint)this.lowFlags & 16384U) >> 14;
    }
    public void SetLowBit14(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709535231UL) | ((value << 14) & 16384));
    }
    public uint GetLowBit15()
    {
        return ((uint)this.lowFlags & 32768U) >> 15;
    }
    public void SetLowBit15(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709518847UL) | ((value << 15) & 32768));
    }
    public uint GetLowBit16()
    {
        return ((uint)this.lowFlags & 65536U) >> 16;
    }
    public void SetLowBit16(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709486079UL) | ((value << 16) & 65536));
    }
    public uint GetLowBit17()
    {
        return ((uint)this.lowFlags & 131072U) >> 17;
    }
    public void SetLowBit17(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709420543UL) | ((value << 17) & 131072));
    }
    public uint GetLowBit18()
    {
        return ((uint)this.lowFlags & 262144U) >> 18;
    }
    public void SetLowBit18(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709289471UL) | ((value << 18) & 262144));
    }
    public uint GetLowBit19()
    {
        return ((uint)this.lowFlags & 524288U) >> 19;
    }
    public void SetLowBit19(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073709027327UL) | ((value << 19) & 524288));
    }
    public uint GetLowBit20()
    {
        return ((uint)this.lowFlags & 1048576U) >> 20;
    }
    public void SetLowBit20(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073708503039UL) | ((value << 20) & 1048576));
    }
    public uint GetLowBit21()
    {
        return ((uint)this.lowFlags & 2097152U) >> 21;
    }
    public void SetLowBit21(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073707454463UL) | ((value << 21) & 2097152));
    }
    public uint GetLowBit22()
    {
        return ((uint)this.lowFlags & 4194304U) >> 22;
    }
    public void SetLowBit22(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073705357311UL) | ((value << 22) & 4194304));
    }
    /// <summary>
    /// Returns a value from 0 to 63, because 528482304 has ones in bits 23 through 28 only and the
    /// shift by 23 moves them down to bits 0 to 5. Example: a word with bits 23 and 25 set yields 1
    /// + 4 = 5.
    /// </summary>
    public uint GetLowBits23To28()
    {
        return ((uint)this.lowFlags & 528482304U) >> 23;
    }
    public void SetLowBits23To28(uint value)
    {
        // Value bits beyond the six that fit are dropped rather than spilling into bit 29. For
        // example, 70 (binary 1000110) shifted by 23 and masked keeps only 6 (binary 110). The
        // clear mask is ulong.MaxValue minus 528482304, which zeroes just those six bits.
        this.lowFlags = (uint)((this.lowFlags & 18446744073181069311UL) | ((value << 23) & 528482304));
    }
    public uint GetLowBit29()
    {
        return ((uint)this.lowFlags & 536870912U) >> 29;
    }
    public void SetLowBit29(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744073172680703UL) | ((value << 29) & 536870912));
    }
    public uint GetLowBit30()
    {
        return ((uint)this.lowFlags & 1073741824U) >> 30;
    }
    public void SetLowBit30(uint value)
    {
        this.lowFlags = (uint)((this.lowFlags & 18446744072635809791UL) | ((value << 30) & 1073741824));
    }
    public uint GetLowBit31()
    {
        // This mask has bits 31 to 63 set. The uint field has nothing above bit 31, so the AND
        // keeps only bit 31, and after the cast the shift by 31 gives 0 or 1.
        return (uint)(this.lowFlags & 18446744071562067968UL) >> 31;
    }
    public void SetLowBit31(uint value)
    {
        // Bit 31 is cleared with 2147483647, which has the low 31 bits set. value << 31 is
        // computed as a uint, so input bits above bit 0 are shifted out of the 32-bit range before
        // the 64-bit mask applies; 3 << 31, for example, leaves only bit 31.
        this.lowFlags = (uint)((this.lowFlags & 2147483647UL) | ((value << 31) & 18446744071562067968));
    }
    /// <summary>
    /// The mid-word accessors follow the low-word scheme bit for bit, on their own field and with a
    /// 3-bit group in place of the 6-bit one.
    /// </summary>
    public uint GetMidBit0()
    {
        return (uint)this.midFlags & 1;
    }
    public void SetMidBit0(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551614UL) | (value & 1));
    }
    public uint GetMidBit1()
    {
        return ((uint)this.midFlags & 2) >> 1;
    }
    public void SetMidBit1(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551613UL) | ((value << 1) & 2));
    }
    public uint GetMidBit2()
    {
        return ((uint)this.midFlags & 4) >> 2;
    }
    public void SetMidBit2(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551611UL) | ((value << 2) & 4));
    }
    public uint GetMidBit3()
    {
        return ((uint)this.midFlags & 8) >> 3;
    }
    public void SetMidBit3(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551607UL) | ((value << 3) & 8));
    }
    public uint GetMidBit4()
    {
        return ((uint)this.midFlags & 16) >> 4;
    }
    public void SetMidBit4(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551599UL) | ((value << 4) & 16));
    }
    public uint GetMidBit5()
    {
        return ((uint)this.midFlags & 32) >> 5;
    }
    public void SetMidBit5(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551583UL) | ((value << 5) & 32));
    }
    public uint GetMidBit6()
    {
        return ((uint)this.midFlags & 64) >> 6;
    }
    public void SetMidBit6(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551551UL) | ((value << 6) & 64));
    }
    public uint GetMidBit7()
    {
        return ((uint)this.midFlags & 128) >> 7;
    }
    public void SetMidBit7(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551487UL) | ((value << 7) & 128));
    }
    public uint GetMidBit8()
    {
        return ((uint)this.midFlags & 256) >> 8;
    }
    public void SetMidBit8(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551359UL) | ((value << 8) & 256));
    }
    public uint GetMidBit9()
    {
        return ((uint)this.midFlags & 512) >> 9;
    }
    public void SetMidBit9(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709551103UL) | ((value << 9) & 512));
    }
    public uint GetMidBit10()
    {
        return ((uint)this.midFlags & 1024) >> 10;
    }
    public void SetMidBit10(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709550591UL) | ((value << 10) & 1024));
    }
    public uint GetMidBit11()
    {
        return ((uint)this.midFlags & 2048) >> 11;
    }
    public void SetMidBit11(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709549567UL) | ((value << 11) & 2048));
    }
    public uint GetMidBit12()
    {
        return ((uint)this.midFlags & 4096) >> 12;
    }
    public void SetMidBit12(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709547519UL) | ((value << 12) & 4096));
    }
    public uint GetMidBit13()
    {
        return ((uint)this.midFlags & 8192) >> 13;
    }
    public void SetMidBit13(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709543423UL) | ((value << 13) & 8192));
    }
    public uint GetMidBit14()
    {
        return ((uint)this.midFlags & 16384U) >> 14;
    }
    public void SetMidBit14(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709535231UL) | ((value << 14) & 16384));
    }
    public uint GetMidBit15()
    {
        return ((uint)this.midFlags & 32768U) >> 15;
    }
    public void SetMidBit15(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709518847UL) | ((value << 15) & 32768));
    }
    public uint GetMidBit16()
    {
        return ((uint)this.midFlags & 65536U) >> 16;
    }
    public void SetMidBit16(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709486079UL) | ((value << 16) & 65536));
    }
    public uint GetMidBit17()
    {
        return ((uint)this.midFlags & 131072U) >> 17;
    }
    public void SetMidBit17(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709420543UL) | ((value << 17) & 131072));
    }
    public uint GetMidBit18()
    {
        return ((uint)this.midFlags & 262144U) >> 18;
    }
    public void SetMidBit18(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709289471UL) | ((value << 18) & 262144));
    }
    public uint GetMidBit19()
    {
        return ((uint)this.midFlags & 524288U) >> 19;
    }
    public void SetMidBit19(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073709027327UL) | ((value << 19) & 524288));
    }
    public uint GetMidBit20()
    {
        return ((uint)this.midFlags & 1048576U) >> 20;
    }
    public void SetMidBit20(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073708503039UL) | ((value << 20) & 1048576));
    }
    public uint GetMidBit21()
    {
        return ((uint)this.midFlags & 2097152U) >> 21;
    }
    public void SetMidBit21(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073707454463UL) | ((value << 21) & 2097152));
    }
    public uint GetMidBit22()
    {
        return ((uint)this.midFlags & 4194304U) >> 22;
    }
    public void SetMidBit22(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073705357311UL) | ((value << 22) & 4194304));
    }
    public uint GetMidBit23()
    {
        return ((uint)this.midFlags & 8388608U) >> 23;
    }
    public void SetMidBit23(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073701163007UL) | ((value << 23) & 8388608));
    }
    public uint GetMidBit24()
    {
        return ((uint)this.midFlags & 16777216U) >> 24;
    }
    public void SetMidBit24(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073692774399UL) | ((value << 24) & 16777216));
    }
    public uint GetMidBit25()
    {
        return ((uint)this.midFlags & 33554432U) >> 25;
    }
    public void SetMidBit25(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073675997183UL) | ((value << 25) & 33554432));
    }
    public uint GetMidBit26()
    {
        return ((uint)this.midFlags & 67108864U) >> 26;
    }
    public void SetMidBit26(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744073642442751UL) | ((value << 26) & 67108864));
    }
    /// <summary>
    /// Returns 0 to 7, because 939524096 has only bits 27, 28 and 29 set. Example: a word with bits
    /// 27 and 29 set gives 1 + 4 = 5.
    /// </summary>
    public uint GetMidBits27To29()
    {
        return ((uint)this.midFlags & 939524096U) >> 27;
    }
    public void SetMidBits27To29(uint value)
    {
        // Inputs above 7 wrap to their low three bits, so 9 stores 1 and 8 stores 0. Bits 26 and
        // 30 stay as they were because the clear mask is ulong.MaxValue minus 939524096.
        this.midFlags = (uint)((this.midFlags & 18446744072770027519UL) | ((value << 27) & 939524096));
    }
    public uint GetMidBit30()
    {
        return ((uint)this.midFlags & 1073741824U) >> 30;
    }
    public void SetMidBit30(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 18446744072635809791UL) | ((value << 30) & 1073741824));
    }
    public uint GetMidBit31()
    {
        return (uint)(this.midFlags & 18446744071562067968UL) >> 31;
    }
    /// <summary>
    /// Works like SetLowBit31: the 31-bit clear mask and the 32-bit shift together mean only bit 0
    /// of value can reach bit 31.
    /// </summary>
    public void SetMidBit31(uint value)
    {
        this.midFlags = (uint)((this.midFlags & 2147483647UL) | ((value << 31) & 18446744071562067968));
    }
    public uint GetHighBit0()
    {
        return (uint)this.highFlags & 0;
    }
    public void SetHighBit0(uint value)
    {
        this.highFlags = (uint)((this.highFlags & 18446744073709551615UL) | (value & 0));
    }
    /// <summary>
    /// Consumes 12 bytes from the reader, overwrites all three words of this instance and returns a
    /// copy of the updated struct; called on a variable, both the variable and the returned value
    /// hold the new flags. BinaryReader reads each word little-endian and throws
    /// EndOfStreamException when fewer than four bytes remain. A throw on the second or third read
    /// leaves the earlier words already replaced.
    /// </summary>
    public FlagSet4 ReadFrom(BinaryReader reader)
    {
        // The read order fixes the byte layout: record bytes 0 to 3 go to lowFlags, 4 to 7 to
        // midFlags and 8 to 11 to highFlags. Reordering these lines changes which accessors see
        // which bits.
        this.lowFlags = reader.ReadUInt32();
        this.midFlags = (uint)reader.ReadUInt32();
        this.highFlags = (uint)reader.ReadUInt32();
        // Because the struct is returned by value, an expression such as new
        // FlagSet4().ReadFrom(reader) yields the filled flags even though the temporary it ran on
        // is discarded.
        return this;
    }
}
