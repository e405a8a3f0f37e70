/*
 * Holds a 16-bit word read from a BinaryReader, split into a one-bit flag in bit 0 and a 15-bit
 * value in bits 1 to 15.
 */
using System.IO;

internal struct PackedFlags36
{
    private ushort packedValue;

    public ushort GetFlag()
    {
        const ushort mask = 0x0001;
        return (ushort)((this.packedValue & mask));
    }

    public void SetFlag(ushort value)
    {
        this.packedValue &= 0xFFFE;
        this.packedValue |= (ushort)(0x0001 & value);
    }

    /// <summary>
    /// For a stored word 0x0007 this yields 3, while GetFlag yields 1.
    /// </summary>
    public ushort GetValue()
    {
        return (ushort)((this.packedValue & 0xFFFE) >> 1);
    }

    public void SetValue(ushort value)
    {
        this.packedValue &= 0x0001;
        // The value is shifted up one bit, so its own bit 15 is dropped and only its low 15 bits
        // are kept.
        this.packedValue |= (ushort)(0xFFFE & (value << 1));
    }

    public PackedFlags36 Read(BinaryReader rs)
    {
        this.packedValue = rs.ReadUInt16();
        return this;
    }
}
