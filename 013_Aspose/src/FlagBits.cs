/// <summary>
/// Reads fields from a RecordFlags value by masking its unsigned form: bits 0–7 and bits 8–15 come
/// back as integers, and bits 16 through 21 each as a boolean. For example, flags 0x12345 give low
/// byte 0x45, high byte 0x23, and only bit 16 set.
/// </summary>
internal static class FlagBits
{
    internal static int LowByte(RecordFlags flags)
    {
        return (int)((uint)flags & 0xFFu);
    }

    internal static int HighByte(RecordFlags flags)
    {
        return (int)(((uint)flags & 0xFF00u) >> 8);
    }

    internal static bool HasBit16(RecordFlags flags)
    {
        return ((uint)flags & 0x10000u) != 0;
    }

    internal static bool HasBit17(RecordFlags flags)
    {
        return ((uint)flags & 0x20000u) != 0;
    }

    internal static bool HasBit18(RecordFlags flags)
    {
        return ((uint)flags & 0x40000u) != 0;
    }

    internal static bool HasBit19(RecordFlags flags)
    {
        return ((uint)flags & 0x80000u) != 0;
    }

    internal static bool HasBit20(RecordFlags flags)
    {
        return ((uint)flags & 0x100000u) != 0;
    }

    internal static bool HasBit21(RecordFlags flags)
    {
        return ((uint)flags & 0x200000u) != 0;
    }
}
