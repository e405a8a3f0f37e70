/// <summary>
/// Reads fields out of a PixelFormat3 value: the low byte is the bit depth, the next byte is an
/// index, and Indexed and Alpha are single flag tests.
/// </summary>
internal static class ColorFlags
{
    public static int GetIndex(PixelFormat3 format)
    {
        return (int)format >> 8 & 255;
    }

    public static bool IsIndexed(PixelFormat3 format)
    {
        return (format & PixelFormat3.Indexed) != 0;
    }

    public static int GetBitDepth(PixelFormat3 format)
    {
        return (int)format & 255;
    }

    public static bool HasAlpha(PixelFormat3 format)
    {
        return (format & PixelFormat3.Alpha) != 0;
    }

    public static bool IsValidBitDepth(PixelFormat3 format)
    {
        int num = GetBitDepth(format);
        // Accepts bit depths 1 through 14 only.
        return num > 0 && num < 15;
    }
}
