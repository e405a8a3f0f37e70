/*
 * Unpacks a 32-bit flag word from a binary stream into named bit fields and keeps a second raw
 * 32-bit value beside it. The layout is a four-bit level in bits 0–3 and a two-bit mode in bits
 * 4–5. Bits 6 to 15 are single flags, and bits 16–31 hold the high field. Each getter masks the
 * word and shifts the field down. Each setter clears the field, then ORs in the new value shifted
 * into place and cut to the field width, so bits outside the field are never touched.
 */
using System.IO;

internal struct FlagWord {
    private uint flags;
    public uint Extra;
    public uint GetLevel() => this.flags & 15u;
    /// <summary>
    /// Only the low four bits of the argument survive: SetLevel(0x13) stores 3.
    /// </summary>
    public void SetLevel(uint value) => this.flags = ((this.flags & ~15u) | (value & 15u));
    public uint GetMode() => (this.flags & 48u) >> 4;
    /// <summary>
    /// The mode is two bits wide, so SetMode(5) stores 1, because 5 &lt;&lt; 4 = 80 and 80 &amp; 48
    /// = 16.
    /// </summary>
    public void SetMode(uint value) => this.flags = ((this.flags & ~48u) | ((value << 4) & 48u));
    public uint GetBit6() => (this.flags & 64u) >> 6;
    public void SetBit6(uint value) => this.flags = ((this.flags & ~64u) | ((value << 6) & 64u));
    public uint GetBit7() => (this.flags & 128u) >> 7;
    public void SetBit7(uint value) => this.flags = ((this.flags & ~128u) | ((value << 7) & 128u));
    public uint GetBit8() => (this.flags & 256u) >> 8;
    public void SetBit8(uint value) => this.flags = ((this.flags & ~256u) | ((value << 8) & 256u));
    public uint GetBit9() => (this.flags & 512u) >> 9;
    public void SetBit9(uint value) => this.flags = ((this.flags & ~512u) | ((value << 9) & 512u));
    public uint GetBit10() => (this.flags & 1024u) >> 10;
    public void SetBit10(uint value) => this.flags = ((this.flags & ~1024u) | ((value << 10) & 1024u));
    public uint GetBit11() => (this.flags & 2048u) >> 11;
    public void SetBit11(uint value) => this.flags = ((this.flags & ~2048u) | ((value << 11) & 2048u));
    public uint GetBit12() => (this.flags & 4096u) >> 12;
    public void SetBit12(uint value) => this.flags = ((this.flags & ~4096u) | ((value << 12) & 4096u));
    public uint GetBit13() => (this.flags & 8192u) >> 13;
    public void SetBit13(uint value) => this.flags = ((this.flags & ~8192u) | ((value << 13) & 8192u));
    public uint GetBit14() => (this.flags & 16384u) >> 14;
    public void SetBit14(uint value) => this.flags = ((this.flags & ~16384u) | ((value << 14) & 16384u));
    public uint GetBit15() => (this.flags & 32768u) >> 15;
    public void SetBit15(uint value) => this.flags = ((this.flags & ~32768u) | ((value << 15) & 32768u));
    /// <summary>
    /// The result ranges from 0 to 65535, since the shift drops the low sixteen bits.
    /// </summary>
    public uint GetHighBits() => (this.flags & ~65535u) >> 16;
    public void SetHighBits(uint value) => this.flags = ((this.flags & 65535u) | ((value << 16) & ~65535u));
    /// <summary>
    /// The flag word must come first and Extra second; both are read as little-endian UInt32, as
    /// BinaryReader always does.
    /// </summary>
    public FlagWord Read(BinaryReader reader) {
        this.flags = reader.ReadUInt32();
        this.Extra = reader.ReadUInt32();
        return this;
    }
}
