/*
 * Packs fifteen fields into one 32-bit word: Kind in bits 0–4, four flags in bits 5–8, Level in
 * 9–16, Color in 17–20, seven flags in 21–27 and Reserved in 28–31, so every bit belongs to
 * exactly one field. Each getter masks its bits and shifts them down, and ReadFrom replaces the
 * whole word at once.
 */
using System.IO;

internal struct FlagsField
{
    private uint value;

    public uint GetKind()
        => (value & 0x1Fu);

    /// <summary>
    /// Setters clear the field's bits and then mask the shifted argument, so excess high bits are
    /// dropped without touching neighbouring fields: SetColor(0x13) stores 3, and SetIsHidden(2)
    /// stores 0.
    /// </summary>
    public void SetKind(uint a)
        => value = (uint)((value & ~0x1Fu) | ((a << 0) & 0x1Fu));

    public uint GetIsHidden()
        => (uint)((value & 0x20u) >> 5);

    public void SetIsHidden(uint a)
        => value = (uint)((value & ~0x20u) | ((a << 5) & 0x20u));

    public uint GetIsLocked()
        => (uint)((value & 0x40u) >> 6);

    public void SetIsLocked(uint a)
        => value = (uint)((value & ~0x40u) | ((a << 6) & 0x40u));

    public uint GetIsFrozen()
        => (uint)((value & 0x80u) >> 7);

    public void SetIsFrozen(uint a)
        => value = (uint)((value & ~0x80u) | ((a << 7) & 0x80u));

    public uint GetIsSnapped()
        => (uint)((value & 0x100u) >> 8);

    public void SetIsSnapped(uint a)
        => value = (uint)((value & ~0x100u) | ((a << 8) & 0x100u));

    /// <summary>
    /// Eight bits wide, so levels run from 0 to 255.
    /// </summary>
    public uint GetLevel()
        => (uint)((value & 0x1FE00u) >> 9);

    public void SetLevel(uint a)
        => value = (uint)((value & ~0x1FE00u) | ((a << 9) & 0x1FE00u));

    /// <summary>
    /// Four bits wide, so colours run from 0 to 15.
    /// </summary>
    public uint GetColor()
        => (uint)((value & 0x1E0000u) >> 17);

    public void SetColor(uint a)
        => value = (uint)((value & ~0x1E0000u) | ((a << 17) & 0x1E0000u));

    public uint GetIsFilled()
        => (uint)((value & 0x200000u) >> 21);

    public void SetIsFilled(uint a)
        => value = (uint)((value & ~0x200000u) | ((a << 21) & 0x200000u));

    public uint GetIsDashed()
        => (uint)((value & 0x400000u) >> 22);

    public void SetIsDashed(uint a)
        => value = (uint)((value & ~0x400000u) | ((a << 22) & 0x400000u));

    public uint GetIsWeighted()
        => (uint)((value & 0x800000u) >> 23);

    public void SetIsWeighted(uint a)
        => value = (uint)((value & ~0x800000u) | ((a << 23) & 0x800000u));

    public uint GetIsVisible()
        => (uint)((value & 0x1000000u) >> 24);

    public void SetIsVisible(uint a)
        => value = (uint)((value & ~0x1000000u) | ((a << 24) & 0x1000000u));

    public uint GetIsTemplate()
        => (uint)((value & 0x2000000u) >> 25);

    public void SetIsTemplate(uint a)
        => value = (uint)((value & ~0x2000000u) | ((a << 25) & 0x2000000u));

    public uint GetIsDisplayed()
        => (uint)((value & 0x4000000u) >> 26);

    public void SetIsDisplayed(uint a)
        => value = (uint)((value & ~0x4000000u) | ((a << 26) & 0x4000000u));

    public uint GetIsSelectable()
        => (uint)((value & 0x8000000u) >> 27);

    public void SetIsSelectable(uint a)
        => value = (uint)((value & ~0x8000000u) | ((a << 27) & 0x8000000u));

    public uint GetReserved()
        => (uint)((value & 0xF0000000u) >> 28);

    public void SetReserved(uint a)
        => value = (uint)((value & ~0xF0000000u) | ((a << 28) & 0xF0000000u));

    /// <summary>
    /// Reads four bytes in BinaryReader's little-endian order into the word and returns a copy of
    /// the struct, so the result can be assigned in one expression.
    /// </summary>
    public FlagsField ReadFrom(System.IO.BinaryReader reader)
    {
        value = reader.ReadUInt32();
        return this;
    }
}
