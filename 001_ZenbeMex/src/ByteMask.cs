/// <summary>
/// Compares ints by their lowest eight bits only, so 511 and -1 both reduce to 255.
/// </summary>
internal static class ByteMask
{
    public static bool SameLowByte(int first, int second)
    {
        return LowByte(first) == LowByte(second);
    }

    public static int LowByte(int value)
    {
        return value & 255;
    }
}
