/// <summary>
/// Compares values on their lowest eight bits only.
/// </summary>
internal static class ByteMask
{
    /// <summary>
    /// Returns true if both values have the same low byte.
    /// </summary>
    public static bool SameByte(int tch, int col)
    {
        // For example, 0x1A5 and 0x2A5 match because both have the low byte 0xA5.
        return (LowByte(tch) == LowByte(col));
    }

    /// <summary>
    /// Returns the low byte of the value.
    /// </summary>
    public static int LowByte(int ch)
    {
        return (ch & 0xff);
    }
}
