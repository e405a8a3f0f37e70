/// @x Extracts the alpha bits of a packed ARGB value.
internal static class AlphaMask
{
    public static int GetAlphaBits(int value)
    {
        // unchecked is needed because 0xFF000000 exceeds int.MaxValue. The result can be negative.
        return value & unchecked((int)0xFF000000);
    }
}
