/// <summary>
/// Packs seven one-bit fields into bits 0 to 6 of one 16-bit value, in the order the accessors
/// appear, and a 9-bit level into bits 7 to 15 (mask 65408). Each getter masks its field and shifts
/// it down, so a flag reads as 0 or 1. Each setter clears its field and then ORs in the shifted
/// value masked to that field, so only the lowest bit of a flag argument counts, and a level is cut
/// to 9 bits: SetLevel(513) stores 1. Read replaces every bit with a little-endian UInt16 and
/// returns a copy of the struct.
/// </summary>
internal struct CadFlagBits
{
    private ushort flags;

    public ushort IsVisible()
    {
        return (ushort)(flags & 1);
    }

    public void SetVisible(ushort value)
    {
        flags = (ushort)((flags & ~1) | (value & 1));
    }

    public ushort IsFrozen()
    {
        return (ushort)((flags & 2) >> 1);
    }

    public void SetFrozen(ushort value)
    {
        flags = (ushort)((flags & ~2) | (value << 1 & 2));
    }

    public ushort IsLocked()
    {
        return (ushort)((flags & 4) >> 2);
    }

    public void SetLocked(ushort value)
    {
        flags = (ushort)((flags & ~4) | (value << 2 & 4));
    }

    public ushort IsHidden()
    {
        return (ushort)((flags & 8) >> 3);
    }

    public void SetHidden(ushort value)
    {
        flags = (ushort)((flags & ~8) | (value << 3 & 8));
    }

    public ushort IsPlottable()
    {
        return (ushort)((flags & 16) >> 4);
    }

    public void SetPlottable(ushort value)
    {
        flags = (ushort)((flags & ~16) | (value << 4 & 16));
    }

    public ushort IsSelectable()
    {
        return (ushort)((flags & 32) >> 5);
    }

    public void SetSelectable(ushort value)
    {
        flags = (ushort)((flags & ~32) | (value << 5 & 32));
    }

    public ushort IsReadOnly()
    {
        return (ushort)((flags & 64) >> 6);
    }

    public void SetReadOnly(ushort value)
    {
        flags = (ushort)((flags & ~64) | (value << 6 & 64));
    }

    public ushort GetLevel()
    {
        return (ushort)((flags & 65408) >> 7);
    }

    public void SetLevel(ushort value)
    {
        flags = (ushort)((flags & ~65408) | (value << 7 & 65408));
    }

    public CadFlagBits Read(System.IO.BinaryReader reader)
    {
        flags = reader.ReadUInt16();
        return this;
    }
}
