/*
 * Holds one fixed-size binary record that ReadFrom reads in field order, and packs a 16-bit flag
 * word into named parts. Bits 0 to 5 are the layer index, bits 6 and 7 the priority, and bits 8 to
 * 15 are one-bit flags from Locked up to Enabled. Each setter clears only its own bits and masks
 * the new value, so it never disturbs the other parts.
 */
using System.IO;

internal struct FlaggedRecord
{
    public ushort Kind;
    private ushort _flags;
    public uint Size;
    public uint Length;
    public uint Checksum;
    public ulong Timestamp;
    public double Weight;
    public long StreamPosition;

    public ushort GetLayerIndex()
    {
        // Returns a value from 0 to 63.
        return (ushort)(_flags & 0x3F);
    }

    public void SetLayerIndex(ushort value)
    {
        // Extra high bits are dropped: setting 70 (0x46) stores 6.
        _flags = (ushort)((_flags & ~0x3F) | (value & 0x3F));
    }

    public ushort GetPriority()
    {
        return (ushort)((_flags & 0xC0) >> 6);
    }

    public void SetPriority(ushort value)
    {
        // Only two bits fit. Setting 5 gives (5 << 6) & 0xC0 = 0x40, so GetPriority returns 1.
        _flags = (ushort)((_flags & ~0xC0) | ((value << 6) & 0xC0));
    }

    public ushort GetLocked()
    {
        return (ushort)((_flags & 0x100) >> 8);
    }

    public void SetLocked(ushort value)
    {
        // Only the lowest bit of the value counts: 2 is stored as 0 and 3 as 1.
        _flags = (ushort)((_flags & ~0x100) | ((value << 8) & 0x100));
    }

    public ushort GetHidden()
    {
        return (ushort)((_flags & 0x200) >> 9);
    }

    public void SetHidden(ushort value)
    {
        _flags = (ushort)((_flags & ~0x200) | ((value << 9) & 0x200));
    }

    public ushort GetReadOnly()
    {
        return (ushort)((_flags & 0x400) >> 10);
    }

    public void SetReadOnly(ushort value)
    {
        _flags = (ushort)((_flags & ~0x400) | ((value << 10) & 0x400));
    }

    public ushort GetSelected()
    {
        return (ushort)((_flags & 0x800) >> 11);
    }

    public void SetSelected(ushort value)
    {
        _flags = (ushort)((_flags & ~0x800) | ((value << 11) & 0x800));
    }

    public ushort GetDeleted()
    {
        return (ushort)((_flags & 0x1000) >> 12);
    }

    public void SetDeleted(ushort value)
    {
        _flags = (ushort)((_flags & ~0x1000) | ((value << 12) & 0x1000));
    }

    public ushort GetDirty()
    {
        return (ushort)((_flags & 0x2000) >> 13);
    }

    public void SetDirty(ushort value)
    {
        _flags = (ushort)((_flags & ~0x2000) | ((value << 13) & 0x2000));
    }

    public ushort GetExpanded()
    {
        return (ushort)((_flags & 0x4000) >> 14);
    }

    public void SetExpanded(ushort value)
    {
        _flags = (ushort)((_flags & ~0x4000) | ((value << 14) & 0x4000));
    }

    public ushort GetEnabled()
    {
        return (ushort)((_flags & 0x8000) >> 15);
    }

    public void SetEnabled(ushort value)
    {
        _flags = (ushort)((_flags & ~0x8000) | ((value << 15) & 0x8000));
    }

    /// <summary>
    /// First saves the start position, then reads 32 bytes little-endian in declaration order
    /// (2+2+4+4+4+8+8). It fills this value and returns a copy of it.
    /// </summary>
    internal FlaggedRecord ReadFrom(BinaryReader reader)
    {
        this.StreamPosition = reader.BaseStream.Position;
        this.Kind = reader.ReadUInt16();
        this._flags = reader.ReadUInt16();
        this.Size = reader.ReadUInt32();
        this.Length = reader.ReadUInt32();
        this.Checksum = reader.ReadUInt32();
        this.Timestamp = reader.ReadUInt64();
        // Every timestamp that is read is also recorded in the shared long table.
        TableRegistry.GetInstance().GetLongTable().Register(this.Timestamp);
        this.Weight = reader.ReadDouble();
        Utilities.DescribeFormat(this);
        return this;
    }
}
