/*
 * Splits one 32-bit word into a 6-bit low field and a 26-bit high field. For example, 0x1C5 gives
 * low 5 and high 7. Setters mask their argument, so SetLowBits(0x45) stores 5.
 */
using System.IO;

internal struct PackedFlags4 {
    private uint bits;
    public uint GetLowBits() {
        ref PackedFlags4 a = ref this;
        return a.bits & 0x3F;
    }
    public void SetLowBits(uint a) {
        bits = (bits & ~0x3FU) | (a & 0x3F);
    }
    public uint GetHighBits() {
        ref PackedFlags4 a = ref this;
        return (a.bits & ~0x3FU) >> 6;
    }
    public void SetHighBits(uint a) {
        bits = (bits & 0x3F) | ((a << 6) & ~0x3FU);
    }
    /// <summary>
    /// Replaces the whole word from the reader and returns a copy of the struct.
    /// </summary>
    public PackedFlags4 Read(BinaryReader a) {
        bits = a.ReadUInt32();
        return this;
    }
}
