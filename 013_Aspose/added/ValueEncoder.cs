/// <summary>
/// Reverses the byte order of integers, turning little-endian values into big-endian ones and back.
/// </summary>
internal static class ValueEncoder
{
    public static ushort SwapBytes(ushort value)
    {
        return (ushort)((value >> 8) | (value << 8));
    }

    public static uint SwapBytes(uint value)
    {
        return (value >> 24) | ((value >> 8) & 0x0000FF00u) | ((value << 8) & 0x00FF0000u) | (value << 24);
    }

    /// <summary>Reverses the byte order.</summary>
    public static short SwapBytes(short value)
    {
        return (short)SwapBytes((ushort)value);
    }

    /// <summary>Reverses the byte order.</summary>
    public static int SwapBytes(int value)
    {
        return (int)SwapBytes((uint)value);
    }
}
