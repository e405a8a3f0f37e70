/// <summary>
/// Reads parts of a FlagWord as an integer: the low byte, the next byte up, and single bits 16
/// through 21, each found by masking.
/// </summary>
internal static class PackedFlags2
{
    internal static int GetLowByte(FlagWord flags)
    {
        return (int)flags & 0xFF;
    }

    internal static int GetHighByte(FlagWord flags)
    {
        // For example 0x00031234 gives low byte 0x34, high byte 0x12, and HasBit16 and HasBit17
        // both true.
        return ((int)flags & 0xFF00) >> 8;
    }

    internal static bool HasBit16(FlagWord flags)
    {
        return (flags & (FlagWord)65536u) != 0;
    }

    internal static bool HasBit17(FlagWord flags)
    {
        return (flags & (FlagWord)131072u) != 0;
    }

    internal static bool HasBit18(FlagWord flags)
    {
        return (flags & (FlagWord)262144u) != 0;
    }

    internal static bool HasBit19(FlagWord flags)
    {
        return (flags & (FlagWord)524288u) != 0;
    }

    internal static bool HasBit20(FlagWord flags)
    {
        return (flags & (FlagWord)1048576u) != 0;
    }

    internal static bool HasBit21(FlagWord flags)
    {
        return (flags & (FlagWord)2097152u) != 0;
    }
}
