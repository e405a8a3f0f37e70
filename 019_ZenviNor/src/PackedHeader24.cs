/// <summary>
/// Holds a record prefix made of a 32-bit flag word and two nested records, and reads them from a
/// binary stream in that order. The flag word packs kind (bits 0–3) and level (4–7). It has
/// single-bit visible, locked, hidden and selectable flags (8–11), a 9-bit index (12–20), a 10-bit
/// group (21–30) and a dirty bit (31). Each field has a getter that masks and shifts, and a setter
/// that replaces only that field's bits.
/// </summary>
internal struct PackedHeader24
{
    private uint bits;
    public RecordHeader2 Header;
    public IntTriple2 Trailer;

    public uint GetKind()
    {
        return bits & 0xFu;
    }

    public void SetKind(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFFFFFF0ul) | ((ulong)value & 0xFul));
    }

    public uint GetLevel()
    {
        return (bits & 0xF0u) >> 4;
    }

    public void SetLevel(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFFFFF0Ful) | ((ulong)(value << 4) & 0xF0ul));
    }

    public uint GetVisible()
    {
        return (bits & 0x100u) >> 8;
    }

    public void SetVisible(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFFFFEFFul) | ((ulong)(value << 8) & 0x100ul));
    }

    public uint GetLocked()
    {
        return (bits & 0x200u) >> 9;
    }

    public void SetLocked(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFFFFDFFul) | ((ulong)(value << 9) & 0x200ul));
    }

    public uint GetHidden()
    {
        return (bits & 0x400u) >> 10;
    }

    public void SetHidden(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFFFFBFFul) | ((ulong)(value << 10) & 0x400ul));
    }

    public uint GetSelectable()
    {
        return (bits & 0x800u) >> 11;
    }

    public void SetSelectable(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFFFF7FFul) | ((ulong)(value << 11) & 0x800ul));
    }

    public uint GetIndex()
    {
        return (bits & 0x1FF000u) >> 12;
    }

    public void SetIndex(uint value)
    {
        // Values wider than the field are cut to its low bits, so SetIndex(600) stores 600 & 511 =
        // 88.
        bits = (uint)((((ulong)bits) & 0xFFFFFFFFFFE00FFFul) | ((ulong)(value << 12) & 0x1FF000ul));
    }

    public uint GetGroup()
    {
        return (bits & 0x7FE00000u) >> 21;
    }

    public void SetGroup(uint value)
    {
        bits = (uint)((((ulong)bits) & 0xFFFFFFFF801FFFFFul) | ((ulong)(value << 21) & 0x7FE00000ul));
    }

    public uint GetDirty()
    {
        return (uint)((bits & 0xFFFFFFFF80000000ul) >> 31);
    }

    public void SetDirty(uint value)
    {
        // Only the low bit of value survives, because shifting a uint left by 31 drops every
        // higher bit.
        bits = (uint)((((ulong)bits) & 0x7FFFFFFFul) | ((ulong)(value << 31) & 0xFFFFFFFF80000000ul));
    }

    public PackedHeader24 ReadFrom(global::System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        Header = new RecordHeader2().Read(reader);
        Trailer = new IntTriple2().ReadFrom(reader);
        // Returns a copy of the struct with its fields filled, so a read and an assignment can
        // share one expression.
        return this;
    }
}
