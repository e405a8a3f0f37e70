/*
 * Splits a 32-bit value read from a binary stream into three bit fields: bits 0-2, bits 3-5 and
 * bits 6-31. Each setter masks its input so the other fields stay unchanged.
 */
using System;

internal struct PackedUIntFields
{
    private UInt32 value;

    public UInt32 GetLow3Bits()
    {
        return (UInt32) (this.value & 0x0007);
    }

    public void SetLow3Bits(UInt32 a)
    {
        this.value = (UInt32) (((value & ~((UInt32) 0x0007)) | (a & (UInt32) 0x0007)));
    }

    public UInt32 GetMiddle3Bits()
    {
        return (UInt32) ((value & 0x0038) >> 0x0003);
    }

    public void SetMiddle3Bits(UInt32 a)
    {
        // Extra input bits are dropped: SetMiddle3Bits(9) shifts to 72, masking with 0x38 leaves
        // 8, and the field then reads 1.
        this.value = (UInt32) (((value & ~((UInt32) 0x0038)) | ((a << 3) & (UInt32) 0x0038)));
    }

    public UInt32 GetHighBits()
    {
        return (UInt32) ((value & 0xFFFFFFC0) >> 0x0006);
    }

    public void SetHighBits(UInt32 a)
    {
        this.value = (UInt32) (((value & (UInt32) 0x003F) | ((a << 6) & 0xFFFFFFC0)));
    }

    /// <summary>
    /// Returning this from a struct returns a copy, so callers must use the returned value.
    /// </summary>
    public PackedUIntFields Read(System.IO.BinaryReader reader)
    {
        this.value = reader.ReadUInt32();
        return(this);
    }
}
