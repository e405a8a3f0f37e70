/*
 * Packs four fields into one 32-bit value: bit 0 is the lock flag, bits 1–2 the mode, bits 3–6 the
 * level and bits 7–31 the extra value. Each setter masks its input, so surplus bits are dropped:
 * SetMode(5) stores 1.
 */
using System.IO;

internal struct PackedFlags14
{
    private uint bits;

    public uint GetLockFlag()
    {
        return bits & 1u;
    }

    public void SetLockFlag(uint value)
    {
        bits = (bits & 0xFFFFFFFEu) | (value & 1u);
    }

    public uint GetMode()
    {
        return (bits & 6u) >> 1;
    }

    public void SetMode(uint value)
    {
        bits = (bits & 0xFFFFFFF9u) | ((value << 1) & 6u);
    }

    public uint GetLevel()
    {
        return (bits & 120u) >> 3;
    }

    public void SetLevel(uint value)
    {
        bits = (bits & 0xFFFFFF87u) | ((value << 3) & 120u);
    }

    public uint GetExtra()
    {
        return (bits & 0xFFFFFF80u) >> 7;
    }

    public void SetExtra(uint value)
    {
        bits = (bits & 127u) | ((value << 7) & 0xFFFFFF80u);
    }

    public PackedFlags14 Read(BinaryReader reader)
    {
        // All four fields are replaced at once, and a copy of the struct is returned.
        bits = reader.ReadUInt32();
        return this;
    }
}
