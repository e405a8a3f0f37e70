/*
 * Splits a 16-bit value read from a binary stream into bit 0 and bits 1-15, with masked setters
 * that leave the other field unchanged.
 */
using System;

internal struct PackedUShortFlags
{
    private UInt16 field;

    public UInt16 GetLowBit()
    {
        return (UInt16) (this.field & 0x0001);
    }

    public void SetLowBit(UInt16 a)
    {
        this.field = (UInt16) (((field & ~((UInt16) 0x0001)) | (a & (UInt16) 0x0001)));
    }

    public UInt16 GetHighBits()
    {
        return (UInt16) ((field & 0xFFFE) >> 0x0001);
    }

    public void SetHighBits(UInt16 value)
    {
        // Bit 15 of the input is shifted out, so SetHighBits(0x8001) stores 1.
        this.field = (UInt16) ((field & 0x0001) | ((value << 1) & 0xFFFE));
    }

    public PackedUShortFlags Read(System.IO.BinaryReader a)
    {
        field = a.ReadUInt16();
        return(this);
    }
}
