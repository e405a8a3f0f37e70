/*
 * Record of a 32-bit flag word plus an identifier and a double, read in that order as 16 bytes.
 * Bit 0 and bit 1 are single flags, and bits 2 to 31 hold a shifted value. For example, flags 0x0D
 * give flag one 1, flag two 0 and a shifted value of 3.
 */
using System.IO;

internal struct PackedRecord2 {
    private uint flags;
    public uint identifier;
    public double value;
    public uint GetFlagOne() {
        ref PackedRecord2 a = ref this;
        return a.flags & 0x01;
    }
    public void SetFlagOne(uint a) {
        flags = (flags & ~0x01U) | (a & 0x01);
    }
    public uint GetFlagTwo() {
        ref PackedRecord2 a = ref this;
        return (a.flags & 0x02) >> 1;
    }
    public void SetFlagTwo(uint a) {
        flags = (flags & ~0x02U) | ((a << 1) & 0x02);
    }
    public uint GetShiftedValue() {
        ref PackedRecord2 a = ref this;
        return (a.flags & ~0x03U) >> 2;
    }
    /// <summary>
    /// The shift drops the argument's top two bits, because only 30 bits fit above the flags.
    /// </summary>
    public void SetShiftedValue(uint a) {
        flags = (flags & 0x03U) | ((a << 2) & ~0x03U);
    }
    public PackedRecord2 Read(BinaryReader a) {
        flags = a.ReadUInt32();
        identifier = a.ReadUInt32();
        value = a.ReadDouble();
        return this;
    }
}
