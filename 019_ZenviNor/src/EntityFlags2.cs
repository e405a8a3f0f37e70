/*
 * Holds one 32-bit word of packed bit fields beside four plain values, and fills all five from a
 * binary stream. Each Get/Set pair works on one field: Get masks the field and shifts it down to
 * bit 0. Set clears the field and inserts the new value shifted into place, so the other fields
 * are untouched. Because this is a struct, changes made through a copy do not reach the original.
 */
using System;
using System.IO;

internal struct EntityFlags2
{
    /// <summary>
    /// Bit layout from low to high: priority 0-9, locked 10, style 11-13, selected 14, hidden 15,
    /// read-only 16, deleted 17, dirty 18, frozen 19, color index 20-22, clipped 23, weight index
    /// 24-25, anchored 26, grouped 27, justify 28-29, kind 30-31, so all 32 bits are used.
    /// </summary>
    private uint flags;

    public uint oblique;
    public double last_height;
    public double widthFactor;
    public double fixedTextHeight;

    public uint GetPriority()
    {
        return this.flags & 0x000003FF;
    }

    public void SetPriority(uint value)
    {
        // The complement is taken in 64 bits, and the cast back to uint drops the upper half,
        // leaving every bit outside the field set. Values wider than 10 bits are truncated, so
        // SetPriority(1025) stores 1.
        this.flags = (uint)((this.flags & ~((UInt64)0b1111111111)) | (value & 0b1111111111));
    }

    public uint GetLocked()
    {
        return (this.flags & 0x00000400) >> 10;
    }

    public void SetLocked(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b10000000000)) | ((value << 10) & 0b10000000000));
    }

    public uint GetStyle()
    {
        return (this.flags & 0x00003800) >> 11;
    }

    public void SetStyle(uint value)
    {
        // Excess bits are masked off after shifting. For example, SetStyle(9) gives 9 << 11 =
        // 0x4800, and & 0x3800 keeps 0x0800, so GetStyle then returns 1.
        this.flags = (uint)((this.flags & ~((UInt64)0b00000000000000000011100000000000)) | ((value << 11) & 0b00000000000000000011100000000000));
    }

    public uint GetSelected()
    {
        return (this.flags & 0x00004000) >> 14;
    }

    public void SetSelected(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b100000000000000)) | ((value << 14) & 0b100000000000000));
    }

    public uint GetHidden()
    {
        return (this.flags & 0x00008000) >> 15;
    }

    public void SetHidden(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b1000000000000000)) | ((value << 15) & 0b1000000000000000));
    }

    public uint GetReadOnly()
    {
        return (this.flags & 0x00010000) >> 16;
    }

    public void SetReadOnly(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b10000000000000000)) | ((value << 16) & 0b10000000000000000));
    }

    public uint GetDeleted()
    {
        return (this.flags & 0x00020000) >> 17;
    }

    public void SetDeleted(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b100000000000000000)) | ((value << 17) & 0b100000000000000000));
    }

    public uint GetDirty()
    {
        return (this.flags & 0x00040000) >> 18;
    }

    public void SetDirty(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b1000000000000000000)) | ((value << 18) & 0b1000000000000000000));
    }

    public uint GetFrozen()
    {
        return (this.flags & 0x00080000) >> 19;
    }

    public void SetFrozen(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0x00080000)) | ((value << 19) & 0x00080000));
    }

    public uint GetColorIndex()
    {
        return (this.flags & 0x00700000) >> 20;
    }

    public void SetColorIndex(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b000000000000011100000000000000000000)) | ((value << 20) & 0b000000000000011100000000000000000000));
    }

    public uint GetClipped()
    {
        return (this.flags & 0x00800000) >> 23;
    }

    public void SetClipped(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0x00800000)) | ((value << 23) & 0x00800000));
    }

    public uint GetWeightIndex()
    {
        return (this.flags & 0x03000000) >> 24;
    }

    public void SetWeightIndex(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0x03000000)) | ((value << 24) & 0x03000000));
    }

    public uint GetAnchored()
    {
        return (this.flags & 0x4000000) >> 26;
    }

    public void SetAnchored(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0x04000000)) | ((value << 26) & 0x04000000));
    }

    public uint GetGrouped()
    {
        return (this.flags & 0x8000000) >> 27;
    }

    public void SetGrouped(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0x08000000)) | ((value << 27) & 0x08000000));
    }

    public uint GetJustify()
    {
        return (this.flags & 0x30000000) >> 28;
    }

    public void SetJustify(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0x30000000)) | ((value << 28) & 0x30000000));
    }

    public uint GetKind()
    {
        // The top two bits are shifted down to give a value from 0 to 3.
        return (this.flags & 0xC0000000) >> 30;
    }

    public void SetKind(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0xC0000000)) | ((value << 30) & 0xC0000000));
    }

    /// <summary>
    /// Reads the flag word, oblique and then the three doubles in that fixed order, 32 bytes in
    /// all. It returns a copy of the updated struct.
    /// </summary>
    public EntityFlags2 ReadFrom(BinaryReader reader)
    {
        this.flags = reader.ReadUInt32();
        this.oblique = reader.ReadUInt32();
        this.last_height = reader.ReadDouble();
        this.widthFactor = reader.ReadDouble();
        this.fixedTextHeight = reader.ReadDouble();

        return this;
    }
}
