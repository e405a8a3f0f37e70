/// <summary>
/// Masks a packed int colour to its top byte without shifting, e.g. 0x80FF0000 gives 0x80000000.
/// </summary>
internal static class ColorBits
{
    public static int ExtractAlpha(int color)
    {
        return color & unchecked((int) 0xFF000000);
    }
}
