/*
 * Packs eight options and a 23-bit extra field into one 32-bit word beside two plain values, and
 * reads all three from a binary stream. Get masks a field and shifts it to bit 0. Set clears the
 * field and inserts the shifted value, leaving the other bits intact.
 */
using System;
using System.IO;

internal struct PackedOptions
{
    /// <summary>
    /// Layout: enabled is bit 0 and mode is bits 1-2. Visible, cached, dirty, fixed, linked and
    /// marked take bits 3 to 8, and extra flags take bits 9-31.
    /// </summary>
    private UInt32 flags;
    public UInt32 xfixedHeight;
    public double xfixedHeight2;

    public uint GetIsEnabled()
    {
        return (flags & 0x00000001);
    }

    public void SetIsEnabled(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b1)) | (value & 0b1));
    }

    public uint GetMode()
    {
        return (flags & (uint)0b110) >> 1;
    }

    public void SetMode(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b110)) | ((value << 1) & 0b110));
    }

    public uint GetIsVisible()
    {
        return (flags & (uint)0b1000) >> 3;
    }

    public void SetIsVisible(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b1000)) | ((value << 3) & 0b1000));
    }

    public uint GetIsCached()
    {
        return (flags & 0b10000) >> 4;
    }

    public void SetIsCached(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b10000)) | ((value << 4) & 0b10000));
    }

    public uint GetIsDirty()
    {
        return (flags & 0b100000) >> 5;
    }

    public void SetIsDirty(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b100000)) | ((value << 5) & 0b100000));
    }

    public uint GetIsFixed()
    {
        return (flags & 0b1000000) >> 6;
    }

    public void SetIsFixed(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b1000000)) | ((value << 6) & 0b1000000));
    }

    public uint GetIsLinked()
    {
        return (flags & 0b10000000) >> 7;
    }

    public void SetIsLinked(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b10000000)) | ((value << 7) & 0b10000000));
    }

    public uint GetIsMarked()
    {
        return (flags & 0b100000000) >> 8;
    }

    public void SetIsMarked(uint value)
    {
        this.flags = (uint)((this.flags & ~((UInt64)0b100000000)) | ((value << 8) & 0b100000000));
    }

    public uint GetExtraFlags()
    {
        // Returns the upper 23 bits, so the result ranges from 0 to 8388607.
        return (flags & 0xFFFFFE00) >> 9;
    }

    public void SetExtraFlags(uint value)
    {
        // Bits of value above bit 22 are shifted past bit 31 and lost, so SetExtraFlags(0x800001)
        // stores 1.
        this.flags = (uint)((this.flags & ~((UInt64)0xFFFFFE00)) | ((value << 9) & 0xFFFFFE00));
    }

    /// <summary>
    /// Reads flags, xfixedHeight and then one double, 16 bytes in all, and returns a copy of the
    /// struct.
    /// </summary>
    public PackedOptions ReadFrom(BinaryReader reader)
    {
        this.flags = reader.ReadUInt32();
        this.xfixedHeight = reader.ReadUInt32();
        this.xfixedHeight2 = reader.ReadDouble();
        return this;
    }
}
