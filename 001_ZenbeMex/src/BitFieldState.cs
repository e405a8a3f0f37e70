/// <summary>
/// Holds a packed flags word, four auxiliary words and five seven-element slot arrays. Only the
/// flags word is decoded: bit 0 means enabled, bit 1 hidden, bits 2–3 a mode from 0 to 3, bit 15
/// extended and bit 16 compact, and any nonzero value in bits 18–20 means special mode. For
/// example, flags 0xD reads as enabled, not hidden, mode 3.
/// </summary>
internal sealed class BitFieldState
{
    internal int index;
    internal uint flags;
    internal uint AuxFlagsOne;
    internal uint AuxFlagsTwo;
    internal uint AuxFlagsThree;
    internal uint AuxFlagsFour;
    internal readonly ushort[] shortSlots = new ushort[7];
    internal readonly byte[] byteSlots = new byte[7];
    internal readonly sbyte[] signedSlots = new sbyte[7];
    internal readonly byte[] byteSlotsB = new byte[7];
    internal readonly sbyte[] signedSlotsB = new sbyte[7];

    internal bool IsEnabled()
    {
        return (flags & 1u) != 0u;
    }

    internal bool IsHidden()
    {
        return (flags & 2u) != 0u;
    }

    internal int GetModeBits()
    {
        return (int)(flags >> 2) & 3;
    }

    internal bool IsExtended()
    {
        return (flags & 0x8000u) != 0u;
    }

    internal bool IsCompact()
    {
        return (flags & 0x10000u) != 0u;
    }

    internal bool HasSpecialMode()
    {
        return (flags >> 18 & 7u) != 0u;
    }
}
