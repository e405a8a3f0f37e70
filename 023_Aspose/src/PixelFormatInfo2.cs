/*
 * Reads the fields packed into a PixelFormat value: bits 8 to 15 hold the bit depth, the low byte
 * holds an index, and flag bits mark indexed and alpha formats. Each method is a stateless bit
 * operation, and IsStandardIndex builds on FormatIndex.
 */
using System.Drawing.Imaging;

#nullable enable

/// <summary>
/// Static helper methods for working with System.Drawing.Imaging.PixelFormat values.
/// </summary>
internal static class PixelFormatInfo2
{
    /// <summary>
    /// Returns the number of bits per pixel encoded in the pixel format.
    /// </summary>
    public static int BitsPerPixel(PixelFormat format)
    {
        // The shift binds tighter than the mask, so the value is shifted first and then masked;
        // for example, 0x1801 becomes 0x18, which is 24.
        return (int)format >> 8 & 0xFF;
    }

    /// <summary>
    /// Checks whether the pixel format is indexed.
    /// </summary>
    public static bool IsIndexed(PixelFormat format)
    {
        return (format & PixelFormat.Indexed) != 0;
    }

    /// <summary>
    /// Returns the index encoded in the low byte of the pixel format.
    /// </summary>
    public static int FormatIndex(PixelFormat format)
    {
        return (int)format & 0xFF;
    }

    /// <summary>
    /// Checks whether the pixel format contains alpha information.
    /// </summary>
    public static bool HasAlpha(PixelFormat format)
    {
        return (format & PixelFormat.Alpha) != 0;
    }

    /// <summary>
    /// Checks whether the index of the pixel format lies within the standard range.
    /// </summary>
    public static bool IsStandardIndex(PixelFormat format)
    {
        var index = FormatIndex(format);
        // Only indexes 1 through 14 count; 0 and anything from 15 upward return false.
        return index > 0 && index < 0xF;
    }
}
