internal static class PixelConverter
{
    /// <summary>
    /// Converts the specified 32-bit ARGB value to a corresponding gray <see cref="ColorEntry"/> and returns the conversion.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The converted value.</returns>
    public static ColorEntry ToGrayComplex(int value)
    {
        // The grey level is the plain mean of red, green and blue, with alpha ignored. For
        // example, 0xFF102030 gives (16+32+48)/3, which is 32.
        return new ColorEntry((byte)(((value >> 16 & 0xFF) + (value >> 8 & 0xFF) + (value & 0xFF)) / 3), 0d);
    }

    /// <summary>
    /// Converts the specified 64-bit ARGB value to a corresponding gray <see cref="ColorEntry"/> and returns the conversion.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The converted value.</returns>
    public static ColorEntry ToGrayComplex(long value)
    {
        // This uses the same mean over 16-bit channels in bits 32 to 47, 16 to 31 and 0 to 15.
        return new ColorEntry((ushort)(((value >> 32 & 0xFFFF) + (value >> 16 & 0xFFFF) + (value & 0xFFFF)) / 3), 0d);
    }
}
