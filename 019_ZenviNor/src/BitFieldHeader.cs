/*
 * Packs a 32-bit flags word into a two-bit mode field (bits 0–1), two single-bit flags (bits 2 and
 * 3) and a 28-bit upper field (bits 4–31), and reads that word and two 32-bit integers from a
 * stream.
 */
using System;
using System.IO;

internal struct BitFieldHeader
{
    uint flags;
    public Int32 dataOffset, dataLength;

    public uint GetModeBits()
    {
        return flags & 3u;
    }

    public void SetModeBits(uint value)
    {
        // Setters mask the incoming value to their field's width, so SetModeBits(5) stores 1 and
        // leaves the other bits unchanged.
        flags = (flags & 0xFFFFFFFCu) | (value & 3u);
    }

    public uint GetFlagBit()
    {
        return (flags & 4u) >> 2;
    }

    public void SetFlagBit(uint value)
    {
        flags = (flags & 0xFFFFFFFBu) | ((value << 2) & 4u);
    }

    public uint GetSecondFlagBit()
    {
        return (flags & 8u) >> 3;
    }

    public void SetSecondFlagBit(uint value)
    {
        flags = (flags & 0xFFFFFFF7u) | ((value << 3) & 8u);
    }

    public uint GetUpperBits()
    {
        return (flags & 0xFFFFFFF0u) >> 4;
    }

    public void SetUpperBits(uint value)
    {
        flags = (flags & 15u) | ((value << 4) & 0xFFFFFFF0u);
    }

    public BitFieldHeader Read(BinaryReader reader)
    {
        flags = reader.ReadUInt32();
        dataOffset = reader.ReadInt32();
        dataLength = reader.ReadInt32();
        // Fields are read in stream order flags, offset, length, and the struct is returned by
        // value as a copy.
        return this;
    }
}
