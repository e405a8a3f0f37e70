/*
 * Reads a fixed binary record: a 32-bit word of packed flags and small fields, a 32-bit offset and
 * two Record blocks. Each getter masks and shifts its bit range out of the word; each setter
 * clears that range and inserts only the value's low bits, leaving every other field unchanged.
 */
using System.IO;

internal struct PackedFlags21
{
    /// <summary>
    /// Layout from bit 0: A, B, ModeBits 2 to 5, C at 6, D 7 to 10, E 11 to 14, F at 15, G 16 to
    /// 17, H, I, J, K at 18 to 21, L 22 to 24, M 25 to 31.
    /// </summary>
    private uint bits;
    public uint offset;
    public Record firstBlock;
    public Record secondBlock;

    public uint GetFlagA() => bits & 1;
    public void SetFlagA(uint value) => bits = (bits & 0xFFFFFFFE) | (value & 1U);
    public uint GetFlagB() => (bits & 2U) >> 1;
    public void SetFlagB(uint value) => bits = (bits & 0xFFFFFFFD) | ((value << 1) & 2U);
    public uint GetModeBits() => (bits & 0x3C) >> 2;
    /// <summary>
    /// Extra high bits are dropped: SetModeBits(0x13) shifts to 0x4C, masks to 0x0C, so GetModeBits
    /// then returns 3.
    /// </summary>
    public void SetModeBits(uint value) => bits = (bits & 0xFFFFFFC3) | ((value << 2) & 0x3C);
    public uint GetFlagC() => (bits & 0x40) >> 6;
    public void SetFlagC(uint value) => bits = (bits & 0xFFFFFFBF) | ((value << 6) & 0x40);
    public uint GetFieldD() => (bits & 0x780) >> 7;
    public void SetFieldD(uint value) => bits = (bits & 0xFFFFF87F) | ((value << 7) & 0x780);
    public uint GetFieldE() => (bits & 0x7800) >> 11;
    public void SetFieldE(uint value) => bits = (bits & 0xFFFF87FF) | ((value << 11) & 0x7800);
    public uint GetFlagF() => (bits & 0x8000) >> 15;
    public void SetFlagF(uint value) => bits = (bits & 0xFFFF7FFF) | ((value << 15) & 0x8000);
    public uint GetFieldG() => (bits & 0x30000) >> 16;
    public void SetFieldG(uint value) => bits = (bits & 0xFFFCFFFF) | ((value << 16) & 0x30000);
    public uint GetFlagH() => (bits & 0x40000) >> 18;
    public void SetFlagH(uint value) => bits = (bits & 0xFFFBFFFF) | ((value << 18) & 0x40000);
    public uint GetFlagI() => (bits & 0x80000) >> 19;
    public void SetFlagI(uint value) => bits = (bits & 0xFFF7FFFF) | ((value << 19) & 0x80000);
    public uint GetFlagJ() => (bits & 0x100000) >> 20;
    public void SetFlagJ(uint value) => bits = (bits & 0xFFEFFFFF) | ((value << 20) & 0x100000);
    public uint GetFlagK() => (bits & 0x200000) >> 21;
    public void SetFlagK(uint value) => bits = (bits & 0xFFDFFFFF) | ((value << 21) & 0x200000);
    public uint GetFieldL() => (bits & 0x1C00000) >> 22;
    public void SetFieldL(uint value) => bits = (bits & 0xFE3FFFFF) | ((value << 22) & 0x1C00000);
    public uint GetFieldM() => (bits & 0xFE000000) >> 25;
    public void SetFieldM(uint value) => bits = (bits & 0x1FFFFFF) | ((value << 25) & 0xFE000000);

    /// <summary>
    /// Reads the word, the offset and both blocks in that order, fills this instance and returns a
    /// copy of it, since the struct is a value type.
    /// </summary>
    public PackedFlags21 ReadFrom(BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        offset = reader.ReadUInt32();
        firstBlock = new Record().ReadFrom(reader);
        secondBlock = new Record().ReadFrom(reader);
        return this;
    }
}
