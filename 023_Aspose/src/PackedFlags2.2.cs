/// <summary>
/// Reads bytes and single bits from a packed flag set.
/// </summary>
internal static class PackedFlags2
{
    internal static int LowByte(FlagSet flags)
    {
        return (int)flags & 0xFF;
    }

    internal static int HighByte(FlagSet flags)
    {
        // Masks bits 8 to 15 and then shifts them down, so flags 0x1234 give 0x12 (18).
        return ((int)flags & 0xFF00) >> 8;
    }

    /// <summary>
    /// Each bit test ANDs with one mask above the two bytes, so 0x10000u is bit 16, and any other
    /// bits set in flags don't change the result.
    /// </summary>
    internal static bool IsBit16Set(FlagSet flags)
    {
        return (flags & (FlagSet)0x10000u) != 0;
    }

    internal static bool IsBit17Set(FlagSet flags)
    {
        return (flags & (FlagSet)0x20000u) != 0;
    }

    internal static bool IsBit18Set(FlagSet flags)
    {
        return (flags & (FlagSet)0x40000u) != 0;
    }

    internal static bool IsBit19Set(FlagSet flags)
    {
        return (flags & (FlagSet)0x80000u) != 0;
    }

    internal static bool IsBit20Set(FlagSet flags)
    {
        return (flags & (FlagSet)0x100000u) != 0;
    }

    /// <summary>
    /// Bit 21 is the highest bit this class reads.
    /// </summary>
    internal static bool IsBit21Set(FlagSet flags)
    {
        return (flags & (FlagSet)0x200000u) != 0;
    }
}
